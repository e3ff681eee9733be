/*
 * Moves the whole deployed squad as one marker on the campaign map. Each Update derives thrust and
 * turn limits from the slowest deployed helicopter, burns every member's fuel, turns empty ones
 * into crash markers, decides game over or retreat, then applies stick input from the lowest
 * deployed player and tests for reaching the carrier. Player state lives in
 * GameObjectManager.players, shared with the chopper selection menu that deploys the helicopters
 * and the carrier menu this code switches back to. Draw lays out the members in a formation chosen
 * by which slots are deployed.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class MapPlayers : GameObject
    {
        /// <summary>
        /// Recomputed at the end of each Update: true only when the marker overlaps the active
        /// carrier pixel by pixel and the game is not over. UpdateMovement runs before that, so it
        /// sees the previous frame's value.
        /// </summary>
        public bool CanReturnToBase = false;
        private float Thrust;
        private float MaxTurnRate;
        /// <summary>
        /// One blade angle per player slot, each started at random so the rotors do not spin in
        /// step.
        /// </summary>
        public float[] BladeAngle = new float[4]
        {
            Game1.RandomBetween(0, MathHelper.TwoPi),
            Game1.RandomBetween(0, MathHelper.TwoPi),
            Game1.RandomBetween(0, MathHelper.TwoPi),
            Game1.RandomBetween(0, MathHelper.TwoPi)
        };
        private float Drag = 0.05f;
        /// <summary>
        /// Per-slot limits gathered each Update; the squad moves at the pace of its weakest member.
        /// </summary>
        private float[] playerThrust = new float[4];
        private float[] playerTurnRate = new float[4];
        /// <summary>
        /// Formation spacing in pixels, used by Draw.
        /// </summary>
        private float VerticalOffset = 16;
        private float HorizontalOffset = 12;

        public MapPlayers()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(0, 0, 32, 32))
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            
            Friction = 0.001f;
            
            // Puts the pivot at the centre of the 32 by 32 frame.
            Origin = new Vector2(16);
        }

        public override void Update()
        {
            //Update blade animations
            for (int i = 0; i < 4; i++)
            {
                // Turns 32 degrees per Update; WrapAngle keeps the value within -π to π so it
                // never grows without bound.
                BladeAngle[i] -= MathHelper.ToRadians(32);
                BladeAngle[i] = MathHelper.WrapAngle(BladeAngle[i]);

                //Check for deployed players
                if (GameObjectManager.players[i].Deployed)
                {
                    playerThrust[i] = GameObjectManager.players[i].helicopter.ThrustMax;
                    playerTurnRate[i] = GameObjectManager.players[i].helicopter.AngularSpeedMax;
                }
                else
                {
                    // Undeployed slots use 100 so they lose the minimum unless every deployed
                    // value is 100 or more; with nobody deployed Thrust becomes 20.
                    playerThrust[i] = 100;
                    playerTurnRate[i] = 100;
                }
            }
            // E.g. deployed ThrustMax values 0.3 and 0.5 give Thrust = 0.2 × 0.3 = 0.06;
            // MaxTurnRate is the plain smallest AngularSpeedMax with no scaling.
            Thrust = 0.2f * MathHelper.Min(MathHelper.Min(playerThrust[0], playerThrust[1]),
                MathHelper.Min(playerThrust[2], playerThrust[3]));
            MaxTurnRate = MathHelper.Min(MathHelper.Min(playerTurnRate[0], playerTurnRate[1]),
                MathHelper.Min(playerTurnRate[2], playerTurnRate[3]));

            //Update motion
            base.Update();

            //Burn Fuel
            for (int i = 0; i < GameObjectManager.players.Length; i++)
            {
                if (GameObjectManager.players[i].Deployed)
                {
                    // When a helicopter runs dry its player is destroyed and the matching
                    // deadMapPlayers entry starts from the squad's current position, angle and
                    // velocity.
                    GameObjectManager.players[i].helicopter.BurnFuel();
                    if (GameObjectManager.players[i].helicopter.Fuel <= 0)
                    {
                        GameObjectManager.players[i].Destroy();
                        MapObjectManager.deadMapPlayers[i].Initialize(Position, Angle, Velocity);
                    }
                }
            }

            //Check for game over
            bool gameOver = true;
            for (int i = 0; i < GameObjectManager.players.Length; i++)
            {
                if (GameObjectManager.players[i].Deployed)
                    gameOver = false;
            }

            // The squad is lost once no player is deployed, but the menu change waits until all
            // four deadMapPlayers entries are inactive.
            if (gameOver)
            {
                if (!(MapObjectManager.deadMapPlayers[0].Active || MapObjectManager.deadMapPlayers[1].Active ||
                    MapObjectManager.deadMapPlayers[2].Active || MapObjectManager.deadMapPlayers[3].Active))
                {
                    //Return to the carrier if it has armor left
                    if (PlayerCarrier.Armor > 0)
                    {
                        // With carrier armor left the player is sent to the carrier menu with a
                        // loss notice; with none, the GameOver menu opens.
                        MusicManager.Stop();
                        MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, 0);
                        MenuObjectManager.notificationPopupMenu.Initialize(0);
                        MenuObjectManager.notificationPopupMenu.Description = "All squad members went down\nin enemy territory. All\nhelicopters and weapons in\nthe squad were lost.";
                    }
                    else //Carrier destroyed
                        MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.GameOver, 0);
                }
            }

            //Process controls
            UpdateMovement();

            //Check for return to base
            CanReturnToBase = false;
            // The cheap bounding-box test runs first, and the per-pixel test only when the boxes
            // overlap.
            if (MapObjectManager.mapCarrier.Active && !gameOver)
            {
                if (BoundingBox.Intersects(MapObjectManager.mapCarrier.BoundingBox))
                {
                    if(IntersectPixels(MapObjectManager.mapCarrier))
                        CanReturnToBase = true; 
                }
            }
        }

        private void UpdateMovement()
        {
            //Use control from the deployed player with the lowest player index
            int playerIndex = 0;
            // Counting down and overwriting leaves the lowest deployed index; if nobody is
            // deployed it stays 0.
            for (int i = 3; i >= 0; i--)
            {
                if (GameObjectManager.players[i].Deployed)
                    playerIndex = i;
            }

            // Stick Y is negated because screen Y grows downward; Thrust scales the stick
            // deflection into a velocity change.
            Velocity += Thrust *
                new Vector2(InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X,
                -InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y);

            //Drag force is Drag * Velocity.Length()^2
            float speed = Velocity.Length();
            // Subtracting Drag·|v|·v scales v by (1 − Drag·|v|); once fdrag exceeds the speed that
            // factor would be negative and flip the direction, so velocity is zeroed instead. With
            // Drag 0.05: speed 10 gives fdrag 5 and the speed halves to 5; above speed 20 the
            // velocity is zeroed.
            float fdrag = Drag * speed * speed;

            if (fdrag > Velocity.Length())
                Velocity = Vector2.Zero;
            else
                Velocity -= Drag * Velocity.Length() * Velocity;

            //Vehicle rotates to match velocity
            if (Velocity.Length() > 0)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Velocity), Angle, MaxTurnRate);

            //Process return to base
            if (CanReturnToBase && InputManager.CheckJustPressed(playerIndex, Buttons.A))
            {
                // Every slot is cleared, deployed or not, so the next launch starts with no
                // helicopter assigned to anyone.
                for (int i = 0; i < 4; i++)
                {
                    GameObjectManager.players[i].Deployed = false;
                    GameObjectManager.players[i].helicopter = null;
                }
                CanReturnToBase = false;
                InputManager.NeutralizeControlState();
                MusicManager.Stop();
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, 0);
            }
        }

        /// <summary>
        /// Pushes the marker in steps of (x, y) until its bounding box touches no active base,
        /// enemy squad or boss; each pass tests those in that order and stops at the first hit.
        /// E.g. with (0, -8) and a base overlapping by 20 pixels, three steps move it up 24 pixels.
        /// </summary>
        public void FreeFromCollisions(float x, float y)
        {
            Vector2 direction = new Vector2(x, y);
            bool hit = true;

            while (hit)
            {
                hit = false;

                //Check collision with bases
                for (int i = 0; i < MapObjectManager.mapBases.Length; i++)
                {
                    if (MapObjectManager.mapBases[i].Active &&
                        BoundingBox.Intersects(MapObjectManager.mapBases[i].BoundingBox))
                    {
                        hit = true;
                            break;
                    }
                }

                //Check collisions with enemy squads
                if (!hit)
                {
                    for (int i = 0; i < MapObjectManager.mapEnemySquads.Length; i++)
                    {
                        if (MapObjectManager.mapEnemySquads[i].Active &&
                            BoundingBox.Intersects(MapObjectManager.mapEnemySquads[i].BoundingBox))
                        {
                            hit = true;
                            break;
                        }
                    }
                }

                //Check collisions with boss
                if (!hit)
                {
                    if (MapObjectManager.mapBoss.Active &&
                        BoundingBox.Intersects(MapObjectManager.mapBoss.BoundingBox))
                    {
                        hit = true;
                    }
                }

                //If a collision exists, update position 
                if (hit)
                    SetPosition(Position + direction);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The return prompt appears only while CanReturnToBase is set, which Update clears
            // unless the carrier is touched.
            if (CanReturnToBase)
            {
                spriteBatch.DrawString(FontManager.HUDFont,
                    "Return to Base",
                    Position + new Vector2(47, 52), Color.Black,
                    0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);

                MenuObjectManager.DrawButton(spriteBatch, Buttons.A, Position + new Vector2(0, 50),
                    FontManager.HUDFont, "Return to Base");
            }

            //Draw each player in formation
            if (GameObjectManager.players[0].Deployed)
            {
                if (GameObjectManager.players[1].Deployed)
                {
                    if (GameObjectManager.players[2].Deployed)
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(2 * HorizontalOffset,0));
                            DrawMapPlayer(spriteBatch, 1, new Vector2(0, VerticalOffset));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(0,-VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(-2 * HorizontalOffset,0));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(HorizontalOffset,0));
                            DrawMapPlayer(spriteBatch, 1, new Vector2(-HorizontalOffset,VerticalOffset));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(-HorizontalOffset,-VerticalOffset));
                        }
                    }
                    else
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(HorizontalOffset, 0));
                            DrawMapPlayer(spriteBatch, 1, new Vector2(-HorizontalOffset,VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(-HorizontalOffset,-VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(0,0.75f*VerticalOffset));
                            DrawMapPlayer(spriteBatch, 1, new Vector2(0,-0.75f*VerticalOffset));
                        }
                    }
                }
                else
                {
                    if (GameObjectManager.players[2].Deployed)
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(HorizontalOffset, 0));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(-HorizontalOffset,VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(-HorizontalOffset, -VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(0, 0.75f * VerticalOffset));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(0,-0.75f*VerticalOffset));
                        }
                    }
                    else
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 0, new Vector2(0, 0.75f*VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(0,-0.75f*VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 0, Vector2.Zero);
                        }
                    }
                }
            }
            else
            {
                if (GameObjectManager.players[1].Deployed)
                {
                    if (GameObjectManager.players[2].Deployed)
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 1, new Vector2(HorizontalOffset, 0));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(-HorizontalOffset,VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(-HorizontalOffset, -VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 1, new Vector2(0, 0.75f * VerticalOffset));
                            DrawMapPlayer(spriteBatch, 2, new Vector2(0, -0.75f * VerticalOffset));
                        }
                    }
                    else
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 1, new Vector2(0,0.75f*VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(0,-0.75f*VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 1, Vector2.Zero);
                        }
                    }
                }
                else
                {
                    if (GameObjectManager.players[2].Deployed)
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 2, new Vector2(0,0.75f*VerticalOffset));
                            DrawMapPlayer(spriteBatch, 3, new Vector2(0, -0.75f * VerticalOffset));
                        }
                        else
                        {
                            DrawMapPlayer(spriteBatch, 2, Vector2.Zero);
                        }
                    }
                    else
                    {
                        if (GameObjectManager.players[3].Deployed)
                        {
                            DrawMapPlayer(spriteBatch, 3, Vector2.Zero);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one member at half scale using its helicopter's source rectangle and origin, at
        /// the formation offset passed with Angle to Game1.RelativePosition, then its blades spun
        /// by that slot's BladeAngle on top of the squad angle. The slot's helicopter is
        /// dereferenced, so it must be set.
        /// </summary>
        private void DrawMapPlayer(SpriteBatch spriteBatch, int playerIndex, Vector2 relativePosition)
        {
            //Draw helicopter
            spriteBatch.Draw(Sprite, Position
                    + Game1.RelativePosition(relativePosition, Angle),
                    GameObjectManager.players[playerIndex].helicopter.SourceRectangle, BlendColor,
                    Angle, GameObjectManager.players[playerIndex].helicopter.Origin, 0.5f, SpriteEffect, LayerDepth);

            //Draw blades
            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position + Game1.RelativePosition(relativePosition, Angle),
                new Rectangle(448, 128, 59, 83), Color.White, Angle + BladeAngle[playerIndex],
                new Vector2(29, 40), 0.5f, SpriteEffects.None, 0);
        }
    }
}
