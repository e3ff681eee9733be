/*
 * A player-controlled helicopter that reads one gamepad, chosen by playerIndex, each frame to
 * move, aim a turret, pick weapons and fire, and then draws itself with its lasers and target
 * markers. Deploy must run before Update, because it supplies the helicopter and fills
 * weaponIsNull, which movement, selection and shooting all read. Update runs in a fixed order:
 * targeting sets TargetEnemy, the turret then turns toward it, and shooting uses the resulting
 * GunAngle. Destroy clears the helicopter and Deployed unless an arcade stage still has lives left
 * for this player.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class Player : GameObject
    {
        /// <summary>
        /// Indexes this player's gamepad state and its entries in the shared sound-instance, bomb,
        /// wreck and arcade-lives arrays.
        /// </summary>
        public int playerIndex;
        /// <summary>
        /// Null until Deploy, and set back to null by Destroy once no arcade lives remain.
        /// </summary>
        public PlayerHelicopter helicopter;

        /// <summary>
        /// Turret direction in radians, separate from the hull's Angle. InitializeEnd starts it
        /// equal to Angle, and UpdateGunAngle turns it by at most GunAngleSpeed per frame.
        /// </summary>
        float GunAngle;
        public Enemy TargetEnemy;
        /// <summary>
        /// The turret turns no faster than the hull can.
        /// </summary>
        private float GunAngleSpeed { get { return helicopter.AngularSpeedMax; } }
        private float Drag = 0.015f; // Speed as a fraction that is lost every frame.
        private bool AutoAim = true; // Can aim towards enemies in range
       
        public bool Deployed = false;
        /// <summary>
        /// True makes the right trigger fire slot 1 and false makes it fire slot 2;
        /// UpdateWeaponSelection forces it when only one of those slots holds a weapon.
        /// </summary>
        public bool SpecialWeapon1Selected = true;
        /// <summary>
        /// True makes the left trigger fire slot 0 and false makes it fire slot 3.
        /// </summary>
        public bool PrimaryWeapon0Selected = true;
        //for selecting weapons
        private bool[] weaponIsNull = new bool[4];

        // Invincibility
        public bool Invincible;
        /// <summary>
        /// Flips every 3 frames during invincibility; the hull, shadow and rotor are hidden only
        /// while both this and Invincible are true.
        /// </summary>
        private bool Invisible;
        /// <summary>
        /// Frames of invincibility left; EnableInvincibility sets it to 120 and UpdateInvincibility
        /// counts it down.
        /// </summary>
        public int InvincibilityTimer;
        /// <summary>
        /// Arcade bombs left, reset to 3 by InitializeEnd.
        /// </summary>
        public int ArcadeBombAmmo;
        private int InvincibilityBlinkTimer;
       
        // Targeting
        private float AngleTargetingWeight = 238.7324f; /// How important is enemy angle from current angle for determining which is targeted.
        /// <summary>
        /// Together with the angle weight this sets the target score: an enemy dead ahead earns
        /// about 750 from angle, while distance adds at most 0.5 × 760 = 380, so aim direction
        /// outweighs closeness.
        /// </summary>
        private float DistanceTargetingWeight = 0.5f; /// How important is enemy distance from player for determining which is targeted.
        private float MaxTargetingDistance = 760f; /// Enemies further away than this will not be targeted unless they are the only enemies on screen.
        Color TargetingLaserColorA = new Color(0, 0, 255, 255); /// Color of targeting laser if gun(Turret) is aimed at enemy.
        Color TargetingLaserColorB = new Color(0, 0, 0, 0); /// Color of targeting laser if gun is not aimed at enemy.
        /// A and B represent the two ends of the laser's color gradient.

        // Aiming
        Color AimingLaserColorA = new Color(255, 0, 0, 255); /// Color of aiming laser
        Color AimingLaserColorB = new Color(0, 0, 0, 0); /// Same for B
        /// <summary>
        /// UpdateMovement subtracts 32 degrees from this every frame and wraps it into -Pi..Pi.
        /// </summary>
        public float BladeAngle = Game1.RandomBetween(0, MathHelper.TwoPi); // So the blades start in random positions.

        public Player(int index)
            : base(GameObjectManager.PlayerSpriteSheet)
        {
            playerIndex = index;
        }

        /// <summary>
        /// Starts this player's engine loop, with pan and volume set first, and lines the turret up
        /// with the hull.
        /// </summary>
        public override void InitializeEnd()
        {
            base.InitializeEnd();
            LayerDepth = 0.05f;
            UpdateEngineSound();
            SoundManager.helicopterLoops.Instances[playerIndex].Play();
            ArcadeBombAmmo = 3;
            GunAngle = Angle;
        }

        /// <summary>
        /// Takes the sprite rectangle and origin from the chosen helicopter, then records which of
        /// its four weapon slots are empty so later code can skip them instead of dereferencing
        /// null.
        /// </summary>
        public void Deploy(PlayerHelicopter helicopter)
        {
            Deployed = true;
            //forced sprite uses helicopter selected from class selection instead
            this.helicopter = helicopter;
            //sprite forced to use helicopter index
            AssignSprite(Sprite, helicopter.SourceRectangle, true);
            Origin = helicopter.Origin;
            //stops null errors for selecting null player weapons
            
            for (int i = 0; i < 4; i++)
            {
                // Slots 0 and 3 belong to the left trigger and slots 1 and 2 to the right trigger
                // in UpdateShooting.
                if (helicopter.Weapons[i] == null)
                    weaponIsNull[i] = true;
                else
                    weaponIsNull[i] = false;
            }
        }

        /// <summary>
        /// After UpdateFuel the helicopter may have been destroyed and set to null; the two steps
        /// after it do not use it.
        /// </summary>
        public override void Update()
        {
            UpdateMovement();
            UpdateWeaponSelection();
            UpdateTargeting();
            UpdateGunAngle();
            UpdateShooting();
            base.Update();
            UpdateFuel();
            UpdateInvincibility();
            // Sound
            UpdateEngineSound();
        }

        private void UpdateMovement()
        {
            #region Angular & Translational Motion
            // Only the drawn rotor uses this angle; it spins by a fixed step each frame whatever
            // the speed.
            BladeAngle -= MathHelper.ToRadians(32f);
            BladeAngle = MathHelper.WrapAngle(BladeAngle);
            if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length() > 0)
            {
                float MovementAngle = -Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Left);
                // Thrust scales with stick deflection, so a stick pushed halfway adds half of
                // ThrustMax to the velocity this frame.
                Velocity.X += helicopter.ThrustMax * (float)Math.Cos(MovementAngle) * InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length();
                Velocity.Y += helicopter.ThrustMax * (float)Math.Sin(MovementAngle) * InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Length();

                // Turn helicopter to face direction moving
                float VelocityAngle = (float)Math.Atan2(Velocity.Y, Velocity.X);
                // The hull turns toward its travel direction only while the right stick is idle;
                // otherwise the right stick controls facing.
                if(InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() == 0)
                    Angle += Game1.TurnTowards(VelocityAngle, Angle, helicopter.AngularSpeedMax);


            }
            if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() > 0)
                Angle += Game1.TurnTowards(-Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Right), Angle, helicopter.AngularSpeedMax);

            // Space-like drag
            Velocity.X -= Drag * Velocity.X * Velocity.Length();
            Velocity.Y -= Drag * Velocity.Y * Velocity.Length();

            // On a leavable stage each screen edge is enforced only while the camera is away from
            // that side of the room. With the camera at X = HalfViewWidth the left test is
            // skipped, so the player can fly out past the room edge and is deactivated by
            // OutsideRoom.
            if (Game1.CurrentStage.Leavable)
            {
                // Keep player in the camera view
                if (Camera.Position.X > Camera.HalfViewWidth)
                {
                    if (Position.X < Camera.Position.X - Camera.HalfViewWidth) Position.X = Camera.Position.X - Camera.HalfViewWidth;
                }
                if (Camera.Position.X < Game1.CurrentStage.RoomWidth - Camera.HalfViewWidth)
                {
                    if (Position.X > Camera.Position.X + Camera.HalfViewWidth) Position.X = Camera.Position.X + Camera.HalfViewWidth;
                }
                if (Camera.Position.Y > Camera.HalfViewHeight)
                {
                    if (Position.Y < Camera.Position.Y - Camera.HalfViewHeight) Position.Y = Camera.Position.Y - Camera.HalfViewHeight;
                }
                if (Camera.Position.Y < Game1.CurrentStage.RoomHeight - Camera.HalfViewHeight)
                {
                    if (Position.Y > Camera.Position.Y + Camera.HalfViewHeight) Position.Y = Camera.Position.Y + Camera.HalfViewHeight;
                }
                
                if (OutsideRoom(true))
                    Deactivate();
            }
            else // If cannot leave stage, player will be stopped at edge of screen
            {
                // Otherwise the position is clamped to the visible area on every side; the
                // velocity itself is left unchanged.
                Position.X = MathHelper.Clamp(Position.X, Camera.Position.X - Camera.HalfViewWidth, Camera.Position.X + Camera.HalfViewWidth);
                Position.Y = MathHelper.Clamp(Position.Y, Camera.Position.Y - Camera.HalfViewHeight, Camera.Position.Y+Camera.HalfViewHeight);
            }

            #endregion
        }

        /// <summary>
        /// When only one of slots 1 and 2 holds a weapon, the selection is forced onto it. When
        /// both are empty the flag is set to true, and shooting skips null slots anyway. Only when
        /// both are present do the shoulder buttons toggle it.
        /// </summary>
        public void UpdateWeaponSelection()
        {
            //this first section determines whether or not all weapons are available
            //the inner if-statements stops the chance for a null exception error to appear
            if (weaponIsNull[1])
            {
                if (!weaponIsNull[2])
                    SpecialWeapon1Selected = false;
                else
                    SpecialWeapon1Selected = true;
            }

            else if(weaponIsNull[2])
            {
                SpecialWeapon1Selected = true;
            }

            else if (InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder) || InputManager.CheckJustPressed(playerIndex, Buttons.LeftShoulder))
            {
                if (SpecialWeapon1Selected == true)
                    SpecialWeapon1Selected = false;
                else
                    SpecialWeapon1Selected = true;
            }
        }

        /// <summary>
        /// Scores every active enemy and keeps the highest. The angle is measured from the
        /// right-stick direction if that stick is pushed, else from the hull. Since the best score
        /// starts at 0, an enemy scoring exactly 0 (directly behind and at least 760 away) is never
        /// picked, and TargetEnemy stays null when no enemy qualifies.
        /// </summary>
        private void UpdateTargeting()
        {
            float BestTargetValue = 0;
            TargetEnemy = null;
            for(int i = 0; i < GameObjectManager.enemies.Length; i++)
                for (int j = 0; j < GameObjectManager.enemies[i].Length; j++)
                {
                    if (GameObjectManager.enemies[i][j].Active)
                    {
                        float TargetAngle = Game1.VectorToAngle(GameObjectManager.enemies[i][j].Position - Position);
                        float AngleDifferenceFromTarget;
                        if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Length() > 0)
                            AngleDifferenceFromTarget = Game1.AngleDifference(TargetAngle, Game1.VectorToAngle(InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.X, -InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y));
                        else AngleDifferenceFromTarget = Game1.AngleDifference(TargetAngle, Angle);
                        float Distance = Game1.GetDistance(GameObjectManager.enemies[i][j].Position, Position);
                        // Example: an enemy 90 degrees off the aim at distance 360 scores 238.73 ×
                        // Pi/2 + 0.5 × 400 ≈ 375 + 200 = 575.
                        float TargetValue = AngleTargetingWeight * (MathHelper.Pi - Math.Abs(AngleDifferenceFromTarget)) + DistanceTargetingWeight * MathHelper.Clamp(MaxTargetingDistance - Distance, 0, MaxTargetingDistance);
                        // Outside arcade stages, enemies beyond MaxTargetingDistance are excluded;
                        // in an arcade stage they stay eligible, but their distance term is
                        // clamped to 0.
                        if (TargetValue > BestTargetValue && (Distance <= MaxTargetingDistance || Game1.CurrentStage is ArcadeStage))
                        {
                            TargetEnemy = GameObjectManager.enemies[i][j];
                            BestTargetValue = TargetValue;
                        }
                    }
                }
            
        }

        /// <summary>
        /// DPadUp toggles auto-aim and recolours the laser starts, green in manual mode and red and
        /// blue in auto. The turret then turns toward TargetEnemy when auto-aiming, or back toward
        /// the hull's Angle.
        /// </summary>
        private void UpdateGunAngle()
        {
            // Auto-aim toggle
            if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp))
            {
                if (AutoAim)
                {
                    AutoAim = false;
                    AimingLaserColorA = new Color(0, 255, 0, 255);
                    TargetingLaserColorA = new Color(0, 255, 0, 255);
                }
                else
                {
                    AutoAim = true;
                    AimingLaserColorA = new Color(255, 0, 0, 255);
                    TargetingLaserColorA = new Color(0, 0, 255, 255);
                }
            }
            // Turn towards target or to match the helicopter
            if (AutoAim && TargetEnemy != null)
                GunAngle += Game1.TurnTowards(Game1.VectorToAngle(TargetEnemy.Position - Position), GunAngle, GunAngleSpeed);
            else GunAngle += Game1.TurnTowards(Angle, GunAngle, GunAngleSpeed);
        }

        /// <summary>
        /// Reload timers count down by one each frame for every non-null slot, whether it is
        /// selected or not, and a weapon fires only once its timer reaches exactly 0 while its
        /// trigger is held. Left-trigger weapons fire along GunAngle and right-trigger weapons
        /// along the hull's Angle.
        /// </summary>
        private void UpdateShooting()
        {
            // Deploy arcade bomb
            if (ArcadeBombAmmo > 0 && Game1.CurrentStage is ArcadeStage)
            {
                // A new bomb can be thrown, using any face button, only while this player's
                // previous bomb is inactive.
                if (!GameObjectManager.playerArcadeBombs[playerIndex].Active)
                    if (InputManager.CheckJustPressed(playerIndex, Buttons.A) || InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.X) || InputManager.CheckJustPressed(playerIndex, Buttons.Y))
                    {
                        ArcadeBombAmmo--;
                        GameObjectManager.playerArcadeBombs[playerIndex].Initialize(Position);
                    }
            }

            // MACHINE_GUN AND FLAMETHROWER
            if (InputManager.currentGamePadState[playerIndex].Triggers.Left == 0) SoundManager.flameThrowerLoops.Instances[playerIndex].Stop();

            // Stepping by 3 visits only slots 0 and 3.
            for (int i = 0; i < 4; i += 3)
            {
                
                //if not a null weapon
                if (!weaponIsNull[i])
                {
                    if (helicopter.Weapons[i].ReloadTimer > 0)
                        helicopter.Weapons[i].ReloadTimer -= 1;
                    if (PrimaryWeapon0Selected == (i == 0))
                    {
                        if(helicopter.Weapons[i].ReloadTimer == 0 && InputManager.currentGamePadState[playerIndex].Triggers.Left > 0) 
                            helicopter.Weapons[i].Shoot(playerIndex, Position, GunAngle);
                        // Along with the trigger-release check above, this silences the flame loop
                        // once the selected weapon is out of ammo.
                        if (helicopter.Weapons[i].Ammo == 0)
                            SoundManager.flameThrowerLoops.Instances[playerIndex].Stop();
                    }
                }
            }

            // MISSILE AND LASER CANNON
            for (int i = 1; i < 3; i++)
            {
                //if not a null weapon
                if (!weaponIsNull[i])
                {
                    if (helicopter.Weapons[i].ReloadTimer > 0)
                        helicopter.Weapons[i].ReloadTimer -= 1;

                    if (SpecialWeapon1Selected == (i == 1))
                    {
                        if (helicopter.Weapons[i].ReloadTimer == 0 && InputManager.currentGamePadState[playerIndex].Triggers.Right > 0)
                            helicopter.Weapons[i].Shoot(playerIndex, Position, Angle);
                    }
                }
            }
        }

        private void UpdateFuel()
        {
            // Fuel burns every frame, and running out destroys the player just as lost armor does.
            helicopter.BurnFuel();
            if (helicopter.Fuel <= 0)
                Destroy();
        }

        private void UpdateInvincibility()
        {
            // While invincible, the blink timer reloads to 3 each time it expires, so Invisible
            // flips every 3 frames, about 40 times across a 120-frame window.
            if(InvincibilityBlinkTimer > 0)
            {
                InvincibilityBlinkTimer--;
                if(InvincibilityBlinkTimer == 0)
                {
                    InvincibilityBlinkTimer = 3;
                    if (Invisible) Invisible = false;
                    else Invisible = true;
                }
            }
            if(InvincibilityTimer > 0)
            {
                InvincibilityTimer--;
                // Ending invincibility also clears Invisible, so the player is never left hidden.
                if (InvincibilityTimer == 0)
                {
                    Invincible = false;
                    Invisible = false;
                }
            }
        }

        private void UpdateEngineSound()
        {
            // Pan is clamped to -1..1, so a player left of the camera centre is panned to the
            // left. At 640 units right of the camera the pan is 0.375.
            SoundManager.helicopterLoops.Instances[playerIndex].Pan = MathHelper.Clamp(0.75f * (Position.X - Camera.Position.X) / 1280f, -1, 1);
            // Volume is 0.25 at rest and reaches full once speed is 6.75, since 0.25 + 6.75 / 9 =
            // 1.
            SoundManager.helicopterLoops.Instances[playerIndex].Volume = MathHelper.Clamp(0.25f + Velocity.Length() / 9f, 0, 1);
        }

        /// <summary>
        /// Starts visible, with the first blink flip 3 frames later.
        /// </summary>
        public void EnableInvincibility() // Called when respawn/power-up
        {
            Invincible = true;
            Invisible = false;
            InvincibilityTimer = 120;
            InvincibilityBlinkTimer = 3;
        }

        /// <summary>
        /// The targeting brackets and player names are drawn even during the invisible blink phase;
        /// only the hull, shadow and rotor are hidden.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if(!Invincible || !Invisible)
                base.Draw(spriteBatch);
            DrawLasers(spriteBatch);
            // Helicopter shadow
            if (!Invincible || !Invisible)
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position + new Vector2(-36, 36), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f * Scale, SpriteEffects.None, 0.49f);
            // Targeted enemy 'brackets'
            if (TargetEnemy != null && TargetEnemy.Armor > 0) // if targeting an enemy that still has armor...
            {
                // The border sits 2 pixels outside the enemy's bounding box, and the 50-wide armor
                // bar is centred under the enemy, 48 units below its position.
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle(TargetEnemy.BoundingBox.X - 2, TargetEnemy.BoundingBox.Y - 2, TargetEnemy.BoundingBox.Width + 4, TargetEnemy.BoundingBox.Height + 4), 1, TargetingLaserColorA);
                HUDManager.DrawStatusBar(spriteBatch, (int)(TargetEnemy.Armor), (int)(TargetEnemy.InitialArmor), false, false, (int)(TargetEnemy.Position.X - 25), (int)(TargetEnemy.Position.Y) + 48, 50, 6, HUDManager.StatusBarSprite, Color.Red, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.White, 0, HUDManager.StatusBarSprite, Color.DarkRed, true);
            }

            // Rotor blades
            if (!Invincible || !Invisible)
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position, new Rectangle(448, 128, 59, 83), Color.White, Angle + BladeAngle, new Vector2(29, 40), 1f, SpriteEffects.None, LayerDepth-0.01f);

            // Player names
            if(Game1.StageCountDown > 0)
            {
                // The name is drawn twice, 2 pixels apart, white and then black, only while the
                // stage countdown runs.
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(playerIndex), Position + new Vector2(-50, 50), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(playerIndex), Position + new Vector2(-48, 52), Color.Black);
            }
        }

        /// <summary>
        /// When the turret is within 1 degree of the hull, a single hull-direction line is drawn
        /// with its gradient reversed. Otherwise a hull line and a turret line are both drawn; the
        /// turret line stops at the target's distance when auto-aiming at an enemy and is 1469 long
        /// in every other case.
        /// </summary>
        private void DrawLasers(SpriteBatch spriteBatch)
        {
            float LaserSize = 1f;

            // Aiming Laser
            if (Math.Abs(Game1.AngleDifference(GunAngle, Angle)) < MathHelper.ToRadians(1f))
                Game1.DrawLine(spriteBatch, Game1.WhitePixel, Position, Position + Game1.RelativePosition(1469, 0, Angle), LaserSize, Game1.ColorBetween(Game1.ColorClear, AimingLaserColorA), 0.1f);
            else
            {
                Game1.DrawLine(spriteBatch, Game1.WhitePixel, Position, Position + Game1.RelativePosition(1469, 0, Angle), LaserSize, Game1.ColorBetween(AimingLaserColorA, AimingLaserColorB), 0.1f);
                // Targeting Laser
                if (!AutoAim || TargetEnemy == null) Game1.DrawLine(spriteBatch, Game1.WhitePixel, Position, Position + Game1.RelativePosition(1469, 0, GunAngle), LaserSize, Game1.ColorBetween(TargetingLaserColorA, TargetingLaserColorB), 0.1f);
                else Game1.DrawLine(spriteBatch, Game1.WhitePixel, Position, Position + Game1.RelativePosition(Game1.GetDistance(TargetEnemy.Position, Position), 0, GunAngle), LaserSize, Game1.ColorBetween(TargetingLaserColorA, TargetingLaserColorB), 0.1f);
            }
        }

        /// <summary>
        /// Vibration grows with the damage amount, so 100 damage drives both motors at 0.6. In the
        /// listed stage types the damage is scaled by difficulty: Lerp(0.5, 1.5, Difficulty / 2)
        /// gives 0.5× at 0, 1× at 1 and 1.5× at 2.
        /// </summary>
        public void Damage(float amount)
        {
            // Damage
            VibrationManager.Vibrate(playerIndex, 0,0.5f + 0.001f * amount, 0.5f + 0.001f * amount, -0.02f, -0.02f);
            if (Game1.CurrentStage is StageBases || Game1.CurrentStage is StageSquad || Game1.CurrentStage is StageCampaignBoss || Game1.CurrentStage is MapStage)  // If fighting against other players, damage dealt takes into account difficulty
                helicopter.Damage(MathHelper.Lerp(0.5f, 1.5f, SaveManager.savedGameData.Difficulty / 2f) * amount);
            else helicopter.Damage(amount);
            // Check if Destroyed
            if (helicopter.Armor <= 0)
                Destroy();
        }

        /// <summary>
        /// A wreck is spawned only during InGame. In an arcade stage with lives left, the
        /// helicopter, its weapons and Deployed are kept; base.Destroy runs in every case.
        /// </summary>
        public override void Destroy()
        {
            if (Game1.gameState == Game1.GameState.InGame)
                GameObjectManager.deadPlayers[playerIndex].Initialize(Position, Angle, Velocity);
            if (!(Game1.CurrentStage is ArcadeStage) || ArcadeStage.Lives[playerIndex] <= 0)
            {
                helicopter.Destroy();
                helicopter = null;
                Deployed = false;
            }
            base.Destroy();
        }

        public override void Deactivate()
        {
            // Both this player's engine and flamethrower loops are stopped, so no sound keeps
            // playing after deactivation.
            base.Deactivate();
            SoundManager.helicopterLoops.Instances[playerIndex].Stop();
            SoundManager.flameThrowerLoops.Instances[playerIndex].Stop();
        }
    }
}
