/*
 * Runs one player's helicopter in versus play. It reads that player's gamepad to fly, aim and
 * fire, picks an opposing craft as its lock-on target, burns fuel, and handles ramming damage
 * between craft. Update runs the steps in a fixed order each frame, with targeting before
 * shooting, so a missile takes the target chosen on that same frame. InitializeEnd reads heliType
 * to fill fuel and armor, so StartUp sets the type before it calls Initialize. Kills are credited
 * through static counters on VsStage, and a destroyed craft passes its position, angle and
 * velocity to the matching dead-player object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PlayerVS : GameObject
    {
        /// <summary>
        /// This index selects the gamepad state, sound instances, vibrator and dead-player slot,
        /// and it is the index other craft credit with kills. It must therefore be in the range 0
        /// to 3.
        /// </summary>
        public int playerIndex = 0;

        public float Fuel = 0;
        public float Armor = 0;
        /// <summary>
        /// UpdateTargeting rebuilds this every frame. It is null when no opposing craft qualifies.
        /// </summary>
        public PlayerVS Target = null;
        public bool Invincible = false;
        bool Invisible = false;
        int InvincibilityTimer = 0;
        int InvincibilityBlinkTimer = 0;
        /// <summary>
        /// Which higher-indexed craft this one overlapped on the last check.
        /// </summary>
        bool[] Touching = new bool[4];

        /// <summary>
        /// Start angle for the rotor overlay drawn in Draw. UpdateMovement advances it by 32
        /// degrees a frame.
        /// </summary>
        public float BladeAngle = Game1.RandomBetween(0, MathHelper.Pi * 2);

        /// <summary>
        /// Cooldowns are counted in frames. The gun fires at most once every 15 frames, missiles
        /// once every 60 and rockets once every 30.
        /// </summary>
        int MainWeaponTimer = 0;
        int MainWeaponTime = 15;
        int SpecialWeaponTimer = 0;
        int MissileTime = 60;
        int RocketTime = 30;
        /// <summary>
        /// Only firing spends this ammo, and InitializeEnd sets it to zero, so a freshly started
        /// craft has no special shots.
        /// </summary>
        public int SpecialWeaponAmmo = 0;
        public bool SpecialIsRockets = false;

        /// <summary>
        /// Drag is quadratic. Each frame a velocity component loses 0.015 times itself times the
        /// speed, so at speed 10 it shrinks by 15 percent.
        /// </summary>
        float Drag = 0.015f;

        /// <summary>
        /// With these weights a craft dead ahead scores 15000 from angle alone, while distance adds
        /// at most 0.5 * 760 = 380. Direction therefore dominates the choice of target.
        /// </summary>
        float AngleTargetingWeight = 15000 / MathHelper.Pi;
        float DistanceTargetingWeight = 0.5f;
        float MaxTargetingDistance = 760;

        Color AimingLaserColorA = new Color(255, 0, 0, 255);
        Color AimingLaserColorB = new Color(0, 0, 0, 0);

        public PlayerHelicopter.HelicopterType heliType = PlayerHelicopter.HelicopterType.Heli4;

        /// <summary>
        /// The Heli0 sprite set here is only a placeholder until StartUp assigns the real type and
        /// colour.
        /// </summary>
        public PlayerVS(int index) :
            base(GameObjectManager.PlayerSpriteSheet, PlayerHelicopter.GetSourceRectangle(PlayerHelicopter.HelicopterType.Heli0, 0))
        {
            playerIndex = index;
        }

        public void StartUp(Vector2 position, float angle, PlayerHelicopter.HelicopterType helicopterType, int colorVariation)
        {
            heliType = helicopterType;
            AssignSprite(Sprite, PlayerHelicopter.GetSourceRectangle(helicopterType, colorVariation), true);
            Origin = PlayerHelicopter.GetOrigin(helicopterType);
            Initialize(position, angle);
        }
        /// <summary>
        /// Refills fuel and armor for the current type, clears special ammo, both cooldowns and the
        /// contact flags, and then grants 120 frames of invincibility.
        /// </summary>
        public override void InitializeEnd()
        {
            Fuel = PlayerHelicopter.GetFuelMax(heliType);
            Armor = PlayerHelicopter.GetArmorMax(heliType);
            base.InitializeEnd();
            SpecialWeaponAmmo = 0;
            SpecialWeaponTimer = 0;
            MainWeaponTimer = 0;
            LayerDepth = 0.05f;
            Touching = new bool[4];
            EnableInvincibility();
        }

        public override void Update()
        {
            UpdateMovement();
            UpdateTargeting();
            UpdateShooting();
            base.Update();
            UpdateFuel();
            UpdateInvincibility();
            UpdateEngineSound();
            UpdateCollisionsWithOtherPlayers();
        }
        void UpdateMovement()
        {
            // WrapAngle keeps the rotor angle within -pi to pi, so it never grows without bound.
            BladeAngle -= MathHelper.ToRadians(32);
            BladeAngle = MathHelper.WrapAngle(BladeAngle);

            if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length() > 0)
            {
                float thrustAngle = -Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Left);
                // Thrust scales with stick deflection, so a half-tilted stick gives half of the
                // type's maximum thrust.
                Velocity.X += PlayerHelicopter.GetThrustMax(heliType) * (float)Math.Cos(thrustAngle) * InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length();
                Velocity.Y += PlayerHelicopter.GetThrustMax(heliType) * (float)Math.Sin(thrustAngle) * InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length();
                float velocityAngle = (float)Math.Atan2(Velocity.Y, Velocity.X);
                // While the right stick is idle, the craft turns toward its direction of travel,
                // limited to the type's angular speed per frame. When the right stick is held, the
                // check below sets the facing instead.
                if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() == 0)
                    Angle += Game1.TurnTowards(velocityAngle, Angle, PlayerHelicopter.GetAngularSpeedMax(heliType));
            }
            if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() > 0)
                Angle += Game1.TurnTowards(-Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Right), Angle, PlayerHelicopter.GetAngularSpeedMax(heliType));

            Velocity.X -= Drag * Velocity.X * Velocity.Length();
            Velocity.Y -= Drag * Velocity.Y * Velocity.Length();

            // On a leavable stage, the craft is held inside the camera view except on sides where
            // the camera already rests against the room edge. On those sides it can fly past the
            // view, and it is deactivated once it is fully outside the room.
            if (Game1.CurrentStage.Leavable)
            {
                if (Camera.Position.X > Camera.HalfViewWidth)
                {
                    if (Position.X < Camera.Position.X - Camera.HalfViewWidth)
                        Position.X = Camera.Position.X - Camera.HalfViewWidth;
                }
                if (Camera.Position.X < Game1.CurrentStage.RoomWidth - Camera.HalfViewWidth)
                {
                    if (Position.X > Camera.Position.X + Camera.HalfViewWidth)
                        Position.X = Camera.Position.X + Camera.HalfViewWidth;
                }
                if (Camera.Position.Y > Camera.HalfViewHeight)
                {
                    if (Position.Y < Camera.Position.Y - Camera.HalfViewHeight)
                        Position.Y = Camera.Position.Y - Camera.HalfViewHeight;
                }
                if (Camera.Position.Y < Game1.CurrentStage.RoomHeight - Camera.HalfViewHeight)
                {
                    if (Position.Y > Camera.Position.Y + Camera.HalfViewHeight)
                        Position.Y = Camera.Position.Y + Camera.HalfViewHeight;
                }
                if (OutsideRoom(true))
                    Deactivate();
            }
            else
            {
                // On a stage that can't be left, the craft is always clamped to the visible area.
                Position.X = MathHelper.Clamp(Position.X, Camera.Position.X - Camera.HalfViewWidth, Camera.Position.X + Camera.HalfViewWidth);
                Position.Y = MathHelper.Clamp(Position.Y, Camera.Position.Y - Camera.HalfViewHeight, Camera.Position.Y + Camera.HalfViewHeight);
            }
        }
        /// <summary>
        /// Scores every other active craft by how close its bearing is to the aim direction plus
        /// how near it is, and keeps the highest. The aim direction is the right stick when held,
        /// otherwise the facing. Past 760 px a craft only qualifies on an ArcadeStage. Example: a
        /// craft 30 degrees off aim at 400 px scores 15000/pi * (5pi/6) + 0.5 * 360 = 12500 + 180 =
        /// 12680.
        /// </summary>
        void UpdateTargeting()
        {
            // Starting at zero means a candidate needs a positive score. A craft directly behind
            // at 760 px or more scores zero and is never picked.
            float targetWeight = 0;
            Target = null;
            for (int index = 0; index < GameObjectManager.vsPlayers.Length; index++)
            {
                if (GameObjectManager.vsPlayers[index].Active && GameObjectManager.vsPlayers[index].playerIndex != playerIndex)
                {
                    float angleToPlayer = Game1.VectorToAngle(GameObjectManager.vsPlayers[index].Position - Position);
                    float angleDifference;
                    if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() > 0)
                        angleDifference = Game1.AngleDifference(angleToPlayer, Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.X, -InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y));
                    else angleDifference = Game1.AngleDifference(angleToPlayer, Angle);
                    float distanceToPlayer = Game1.GetDistance(GameObjectManager.vsPlayers[index].Position, Position);
                    float playerWeight = AngleTargetingWeight * (MathHelper.Pi - Math.Abs(angleDifference)) + DistanceTargetingWeight * MathHelper.Clamp(MaxTargetingDistance - distanceToPlayer, 0, MaxTargetingDistance);
                    if (playerWeight > targetWeight && (distanceToPlayer <= MaxTargetingDistance || Game1.CurrentStage is ArcadeStage))
                    {
                        Target = GameObjectManager.vsPlayers[index];
                        targetWeight = playerWeight;
                    }
                }
            }
        }
        void UpdateShooting()
        {
            if (MainWeaponTimer > 0)
                MainWeaponTimer--;
            // Any pressure on the left trigger fires. The bullet comes from the shared enemy
            // bullet pool and is tagged with this player's index.
            if (MainWeaponTimer == 0 && InputManager.currentGamePadState[playerIndex].Triggers.Left > 0)
            {
                EnemyBullet bullet = (EnemyBullet)GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position, Angle, 9);
                MainWeaponTimer = MainWeaponTime;
                bullet.VsPlayerIndex = playerIndex;
                VibrationManager.Vibrate(playerIndex, 0, 0.5f, 0, -0.05f, 0);
            }

            if (SpecialWeaponTimer > 0)
                SpecialWeaponTimer--;
            // Special fire needs ammo and a finished cooldown. Missiles home on the current
            // Target, which may be null, while rockets are given no target.
            if (SpecialWeaponTimer == 0 && SpecialWeaponAmmo > 0 && InputManager.currentGamePadState[playerIndex].Triggers.Right > 0)
            {
                SpecialWeaponAmmo--;
                if (!SpecialIsRockets)
                {
                    EnemyMissile missile = (EnemyMissile)GameObjectManager.InitializeGameObject(GameObjectManager.enemyMissiles, Position, Angle, 8);
                    SpecialWeaponTimer = MissileTime;
                    missile.VsPlayerIndex = playerIndex;
                    missile.TargetVs = Target;
                    VibrationManager.Vibrate(playerIndex, 0, 0, 0.5f, 0, -0.05f);
                }
                else
                {
                    EnemyRocket rocket = (EnemyRocket)GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, Angle, 8);
                    SpecialWeaponTimer = RocketTime;
                    rocket.VsPlayerIndex = playerIndex;
                    VibrationManager.Vibrate(playerIndex, 0, 0, 0.5f, 0, -0.05f);
                }
            }
        }
        void UpdateFuel()
        {
            // Fuel drains at four times the type's rate each frame. Running dry destroys the
            // craft, which also spawns its wreck.
            Fuel -= 4 * PlayerHelicopter.GetFuelConsumptionRate(heliType);
            if (Fuel <= 0)
                Destroy();
        }
        /// <summary>
        /// During invincibility the Invisible flag flips every 3 frames to make the craft blink.
        /// When the 120-frame timer runs out, both flags clear, and Draw then shows the craft
        /// solidly even though the blink timer keeps running.
        /// </summary>
        void UpdateInvincibility()
        {
            if (InvincibilityBlinkTimer > 0)
            {
                InvincibilityBlinkTimer--;
                if (InvincibilityBlinkTimer == 0)
                {
                    InvincibilityBlinkTimer = 3;
                    if (Invisible)
                        Invisible = false;
                    else Invisible = true;
                }
            }
            if (InvincibilityTimer > 0)
            {
                InvincibilityTimer--;
                if (InvincibilityTimer == 0)
                {
                    Invincible = false;
                    Invisible = false;
                }
            }
        }
        void UpdateEngineSound()
        {
            // Pan reaches full right 1280/0.75, about 1707 px, right of the camera, and full left
            // as far to its left.
            SoundManager.helicopterLoops.Instances[playerIndex].Pan = MathHelper.Clamp(0.75f * ((Position.X - Camera.Position.X) / 1280f), -1, 1);
            // Volume rises with speed, from 0.25 at rest to full volume at speed 6.75 and above.
            SoundManager.helicopterLoops.Instances[playerIndex].Volume = MathHelper.Clamp(0.25f + Velocity.Length() / 9, 0, 1);
        }
        void UpdateCollisionsWithOtherPlayers()
        {
            // An invincible craft skips this whole check. Pairs where it is the lower index go
            // untested, and its Touching flags keep their last values until invincibility ends.
            if (!Invincible)
            {
                // Each pair is checked only once, by the lower index, and a contact that lasts
                // several frames counts only on its first, so a collision deals 20 damage to each
                // craft a single time. The upper bound of 4 assumes vsPlayers has four entries.
                for (int index = playerIndex + 1; index < 4; index++)
                {
                    bool wasTouching = Touching[index];
                    Touching[index] = false;
                    if (GameObjectManager.vsPlayers[index].Active && !GameObjectManager.vsPlayers[index].Invincible)
                    {
                        // The cheap bounding-box test rejects distant craft before the per-pixel
                        // test runs.
                        if (BoundingBox.Intersects(GameObjectManager.vsPlayers[index].BoundingBox))
                        {
                            if (IntersectPixels(GameObjectManager.vsPlayers[index]))
                            {
                                if (!wasTouching)
                                {
                                    Damage(20, index);
                                    GameObjectManager.vsPlayers[index].Damage(20, playerIndex);
                                    SoundManager.cannonHits.Play(Position, 0, 0.5f);
                                }
                                Touching[index] = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The craft is visible on the first frame and starts blinking 3 frames later.
        /// InitializeEnd calls this on every start.
        /// </summary>
        public void EnableInvincibility()
        {
            Invincible = true;
            Invisible = false;
            InvincibilityTimer = 120;
            InvincibilityBlinkTimer = 3;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Hull, shadow and rotor are hidden only on the invisible blink frames during
            // invincibility. The aiming laser is drawn regardless.
            if (!Invincible || !Invisible)
                base.Draw(spriteBatch);
            DrawLasers(spriteBatch);

            if (!Invincible || !Invisible)
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position + new Vector2(-36, 36),
                    SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f * Scale, SpriteEffects.None, 0.49f);
            if (!Invincible || !Invisible)
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position, new Rectangle(448, 128, 59, 83),
                    Color.White, Angle + BladeAngle, new Vector2(29, 40), 1, SpriteEffects.None, LayerDepth - 0.01f);

            // Player names appear beside each craft only while the stage countdown runs. The
            // second copy is drawn 2 px away in black.
            if (Game1.StageCountDown > 0)
            {

                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(playerIndex),
               Position + new Vector2(-50, 50), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(playerIndex),
                    Position + new Vector2(-48, 52), Color.Black);
            }
        }

        void DrawLasers(SpriteBatch spriteBatch)
        {
            float laserWidth = 1;
            // The laser is a fixed 1469 px line, one pixel wide, drawn straight ahead of the
            // craft's facing.
            Game1.DrawLine(spriteBatch, Game1.WhitePixel, Position, Position + Game1.RelativePosition(1469, 0, Angle), laserWidth, Game1.ColorBetween(Game1.ColorClear, AimingLaserColorA), 0.1f);
        }

        public void Damage(float amount, int hitByIndex)
        {
            // Rumble grows with damage, so 20 damage sets both motors to 0.52.
            VibrationManager.Vibrate(playerIndex, 0, 0.5f + 0.001f * amount, 0.5f + 0.001f * amount, -0.02f, -0.02f);
            Armor -= amount;
            // At zero armor the armor value is floored at 0, and the hitByIndex player gets the
            // kill in both the current and total counts. In a ramming collision each craft passes
            // the other's index, so a kill by ramming is credited to the other craft in the
            // collision.
            if (Armor <= 0)
            {
                Armor = 0;
                VsStage.CurrentKills[hitByIndex]++;
                VsStage.TotalKills[hitByIndex]++;
                Destroy();
            }
        }
        public override void Destroy()
        {
            // The wreck starts from the craft's last position, angle and velocity.
            GameObjectManager.deadVsPlayers[playerIndex].Initialize(Position, Angle, Velocity);
            base.Destroy();
        }
        public override void Deactivate()
        {
            base.Deactivate();
            // Stops this slot's looping engine and flamethrower sounds so they don't keep playing
            // after the craft is removed.
            SoundManager.helicopterLoops.Instances[playerIndex].Stop();
            SoundManager.flameThrowerLoops.Instances[playerIndex].Stop();
        }
    }
}
