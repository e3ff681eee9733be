/*
 * Drives the carrier on the map from gamepad one while Piloting, using thrust, quadratic drag and
 * a capped turn toward the direction of travel. It burns fuel while piloting and handles the
 * B/Back exit to the bridge menu. Fuel and armor are static and clamped to their maximums, and
 * armor reaching zero destroys the carrier. That spawns a wreck and either keeps play going or
 * marks the wreck for game over, depending on whether helicopters remain.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ChopperStormV1_5
{
    class PlayerCarrier : GameObject
    {
        /// <summary>
        /// Thrust scales the stick input, Drag is multiplied by speed to give quadratic slowing,
        /// and MaxTurnRate caps rotation per update at 2 degrees.
        /// </summary>
        private static float Thrust = 0.025f;
        private static float Drag = 0.05f;
        private static float MaxTurnRate = MathHelper.ToRadians(2f);

        public static bool Piloting = false;
        public static bool Viewing = false;

        public static int maxFuel = 5000;
        /// <summary>
        /// Fuel and armor are static, so every instance shares them, and InitializeEnd does not
        /// reset them.
        /// </summary>
        private static float fuel;
        public static float Fuel { get { return fuel; } }
        public static float FuelConsumptionRate = 1.5f;

        public static int maxArmor = 5000;
        private static float armor;
        public static float Armor { get { return armor; } }

        /// <summary>
        /// Radius of the blue dotted ring drawn around the carrier.
        /// </summary>
        public int CounterSquadRadius = 150;

        public PlayerCarrier()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(0, 288, 51, 34))
        {
        }

        public override void InitializeEnd()
        {
            Piloting = false;
            base.InitializeEnd();
            Friction = 0.001f;
            LayerDepth = 0.11f;
        }

        public override void Update()
        {
            UpdateMovement();
            base.Update();

            if (Piloting)
            {
                // At 1.5 per update, a full 5000 tank empties after 3334 piloted updates.
                ChangeFuel(-FuelConsumptionRate);
            }

            if (Viewing || Piloting)
            {
                // Only gamepad index 0 can leave the Piloting or Viewing mode.
                if(InputManager.CheckJustPressed(0, Buttons.Back) || InputManager.CheckJustPressed(0, Buttons.B))
                {
                    Velocity = Vector2.Zero;
                    SoundManager.PlayDeselect();
                    MusicManager.Play(MusicManager.FunkBeat, true);
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Bridge, 0);
                    if (Viewing)
                        MenuObjectManager.Highlight(MenuObjectManager.viewMenu, 0);
                    else
                        MenuObjectManager.Highlight(MenuObjectManager.pilotMenu, 0);
                    InputManager.NeutralizeControlState();
                    Piloting = false;
                    Viewing = false;
                }
            }
        }

        private void UpdateMovement()
        {
            // The stick's Y is negated because it points up while screen Y grows downward.
            if (Piloting && Fuel > 0f)
                Velocity += Thrust * new Vector2(InputManager.currentGamePadState[(int)PlayerIndex.One].ThumbSticks.Left.X, -InputManager.currentGamePadState[(int)PlayerIndex.One].ThumbSticks.Left.Y);

            float s = Velocity.Length();
            // Drag removes Drag·s² of speed. At s = 2, that is 0.2, so velocity is scaled by 0.9
            // to speed 1.8. When that amount exceeds s, which happens above s = 20, velocity is
            // zeroed instead.
            float dragMagnitude = Drag * s * s;
            if (dragMagnitude > Velocity.Length())
                Velocity = Vector2.Zero;
            else
                Velocity -= Drag * s * Velocity;

            // Zero velocity has no direction, so the heading stays put.
            if(Velocity.Length() > 0f)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Velocity), Angle, MaxTurnRate);
        }
        
        

        public static void ChangeFuel(float amount)
        {
            // Keeps fuel within [0, maxFuel].
            fuel += amount;
            if (fuel > maxFuel)
                fuel = maxFuel;
            else if (fuel < 0f)
                fuel = 0f;
        }

        public void ChangeArmor(float amount)
        {
            // Keeps armor at or below maxArmor. Reaching zero or less clamps it to 0 and calls
            // Destroy.
            armor += amount;
            if (armor > maxArmor)
                armor = maxArmor;
            else if (armor <= 0f)
            {
                armor = 0f;
                Destroy();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (Piloting || Viewing)
                MenuObjectManager.DrawButton(spriteBatch, Buttons.B, Position + new Vector2(-60f, 50f), FontManager.HUDFont, "Return");
            if (Piloting)
                spriteBatch.DrawString(FontManager.HUDFont, "Piloting", Position + new Vector2(-60f, -50f), Color.White);
            else if (Viewing)
                spriteBatch.DrawString(FontManager.HUDFont, "Viewing", Position + new Vector2(-60f, -50f), Color.White);

            // Places a dot every 5 degrees around the ring.
            for (float a = 0f; a < MathHelper.TwoPi; a += MathHelper.ToRadians(5f))
            {
                spriteBatch.Draw(Game1.WhitePixel, Position + Game1.AngleToVector(CounterSquadRadius, a), null, Color.Blue, Angle,
                    Vector2.Zero, 4f, SpriteEffects.None, 0f);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            // The wreck starts at the carrier's pose, drifting at 0.4–0.6 in a random direction.
            MapObjectManager.deadCarrier.Initialize(Position, Angle, Game1.AngleToVector(Game1.RandomBetween(0.4f, 0.6f),
                Game1.RandomBetween(0f, MathHelper.TwoPi)));
            // With helicopters left, the wreck won't trigger game over, and a player on the
            // carrier view is sent to squad select with a popup.
            if (PlayerHelicopterManager.playerHelicopters.Count > 0)
            {
                MapObjectManager.deadCarrier.GotoGameOver = false;
                if (Piloting || Viewing)
                {
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.LaunchPadSquadSelect, 0);
                    MenuObjectManager.notificationPopupMenu.Initialize(0);
                    MenuObjectManager.notificationPopupMenu.Description = "The Fortress is Falling!\nScramble Take Off!";
                    Piloting = false;
                    Viewing = false;
                }
            }
            else
            {
                MapObjectManager.deadCarrier.GotoGameOver = true;
                Piloting = false;
                Viewing = false;
            }
        }
    }
}
