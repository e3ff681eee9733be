/*
 * Animates the falling wreck of a versus-mode player's helicopter. It copies the live helicopter's
 * sprite, blade angle and origin, then spins, slows under drag and shrinks until its scale reaches
 * 0.75. At that point it explodes and stays hidden for 180 updates before destroying itself.
 * Destroy respawns the player if lives remain on a VsStage, then counts the helicopters still in
 * play; when one remains, it records the win and opens the versus summary. The player's
 * helicopterFalls sound instance follows the wreck's position and speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class DeadVsPlayer : GameObject
    {
        /// <summary>
        /// True when the live helicopter's Armor was zero or below at initialization. It starts the
        /// falling sound and picks which rotor sprite is drawn.
        /// </summary>
        public bool ShotDown;

        private int playerIndex;
        /// <summary>
        /// Zero while falling, and set to 180 at the explosion. Nothing is drawn while it is
        /// positive.
        /// </summary>
        private int EndTimer;
        private float BladeAngle;
        /// <summary>
        /// Subtracted from both scale axes each update, so a drop from 1 to the 0.75 threshold
        /// takes 100 updates.
        /// </summary>
        private Vector2 ScaleRate = new Vector2(-0.0025f);
        private float Drag = 0.015f;

        public DeadVsPlayer(int playerIndex)
            : base(GameObjectManager.PlayerSpriteSheet, null)
        {
            this.playerIndex = playerIndex;
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(4, 8));
            
            if (Game1.random.Next(2) == 0)
                AngularSpeed *= -1;

            LayerDepth = 0.7f;
            EndTimer = 0;
            AssignSprite(Sprite, GameObjectManager.vsPlayers[playerIndex].SourceRectangle, false);
            BladeAngle = GameObjectManager.vsPlayers[playerIndex].BladeAngle;
            Origin = GameObjectManager.vsPlayers[playerIndex].Origin;

            if (GameObjectManager.vsPlayers[playerIndex].Armor <= 0)
                ShotDown = true;
            else
                ShotDown = false;

            UpdateEngineSound();

            if (ShotDown == true)
                SoundManager.helicopterFalls.Instances[playerIndex].Play();
        }

        public override void Update()
        {
            base.Update();

            // Drag grows with the square of speed. With velocity (6, 8) and speed 10, X drops by
            // 0.015*6*10 = 0.9 to 5.1. Y then uses the new speed of about 9.49 and drops by about
            // 1.14.
            Velocity.X -= Drag * Velocity.X * Velocity.Length();
            Velocity.Y -= Drag * Velocity.Y * Velocity.Length();

            BladeAngle -= MathHelper.ToRadians(16);

            // The explosion sets Scale.X to 0, so this block and the explosion run only once per
            // fall.
            if (Scale.X > 0)
            {
                VibrationManager.Vibrate(playerIndex, 0, 0.03f, 0, -0.0025f, 0);
                Scale += ScaleRate;

                if (Scale.X <= 0.75f)
                {
                    LayerDepth = 0.5f;
                    CreateExplosion();
                    Scale.X = 0;
                    EndTimer = 180;
                    SoundManager.helicopterFalls.Instances[playerIndex].Stop();
                }
            }

            if (EndTimer > 0)
            {
                EndTimer--;

                if (EndTimer == 0)
                    Destroy();
            }

            UpdateEngineSound();
        }

        /// <summary>
        /// Pan is 0.75 times the horizontal distance from the camera divided by 1280, so a wreck
        /// 640 units right of the camera pans 0.375. Volume is 0.25 at rest and reaches 1 at speed
        /// 6.75.
        /// </summary>
        private void UpdateEngineSound()
        {
            // Pan is clamped to -1 to 1, so wrecks left of the camera pan left.
            SoundManager.helicopterFalls.Instances[playerIndex].Pan = MathHelper.Clamp(0.75f * (Position.X - Camera.Position.X) / 1280, -1, 1);

            SoundManager.helicopterFalls.Instances[playerIndex].Volume = MathHelper.Clamp(0.25f + Velocity.Length() / 9, 0, 1);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (EndTimer == 0)
            {
                // The shadow keeps scale 0.75 while its offset shrinks with Scale.X. At scale 1 it
                // sits at (-36, 36) from the wreck, and at 0.75 it closes in to (-6, 6).
                spriteBatch.Draw(Sprite, Position + new Vector2(-6, 6) + 4 * (Scale.X - 0.75f) * new Vector2(-30, 30), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f, SpriteEffect, LayerDepth + 0.011f);
                base.Draw(spriteBatch);

                if (ShotDown == true)
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position, new Rectangle(384, 208, 56, 48), Color.White, Angle + BladeAngle, new Vector2(34, 19), Scale, SpriteEffects.None, LayerDepth - 0.01f);
                else
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position, new Rectangle(448, 128, 59, 83), Color.White, Angle + BladeAngle, new Vector2(29, 40), Scale, SpriteEffects.None, LayerDepth - 0.01f);
            }
        }

        private void CreateExplosion()
        {
            Game1.CurrentStage.AddScorch(Position, 1.3f);
            VibrationManager.Vibrate(playerIndex, 0, 1, 1, -0.0075f, -0.0075f);
            SoundManager.playerExplodes.Play(Position, 0, 0.6f);

            // The blast is a player bomb placed at the wreck, moving with the live helicopter's
            // velocity, with radius 128 and power 40000.
            PlayerBomb playerBomb = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs, Position, Angle, GameObjectManager.vsPlayers[playerIndex].Velocity);
            playerBomb.ExplosionRadius = 128;
            playerBomb.SourceRectangle = new Rectangle(256, 224, 30, 11);
            playerBomb.Power = 40000;
            playerBomb.Scale.X = 0;
        }

        public override void Destroy()
        {
            base.Destroy();

            // Lives is checked before it is decremented, so a player with one life left respawns
            // once more and ends at zero.
            if (VsStage.Lives[playerIndex] > 0 && Game1.CurrentStage is VsStage)
            {
                // The respawn point is the camera position plus the player's start offset, clamped
                // to stay 100 units inside the room, and the helicopter faces the camera position.
                Position = Camera.Position + VsStage.StartPositions[playerIndex];
                Position.X = MathHelper.Clamp(Position.X, 100, Game1.CurrentStage.RoomWidth - 100);
                Position.Y = MathHelper.Clamp(Position.Y, 100, Game1.CurrentStage.RoomHeight - 100);
                Angle = Game1.VectorToAngle(Camera.Position - Position);

                SoundManager.playerRevives.Play(Position, 0, 1);

                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40, Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position, 0, Vector2.Zero, Vector2.Zero, 0, new Vector2(0.01f), new Vector2(0.025f));
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40, Color.White, Color.White, Game1.ColorClear, 0.5f, Position, 0, Vector2.Zero, Vector2.Zero, 0, new Vector2(0.01f), new Vector2(0.05f));
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40, Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position, 0, Vector2.Zero, Vector2.Zero, 0, new Vector2(0.01f), new Vector2(0.075f));
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40, Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position, 0, Vector2.Zero, Vector2.Zero, 0, new Vector2(0.01f), new Vector2(0.75f));

                GameObjectManager.vsPlayers[playerIndex].Initialize(Position, Angle);
                VsStage.Lives[playerIndex]--;
            }

            // Counts the four slots whose live helicopter or wreck is still active. When the count
            // is 1, the last active index found is the only survivor.
            int playerCount = 0;
            int lastActivePlayerIndex = 0;

            for (int i = 0; i < 4; i++)
                if (GameObjectManager.vsPlayers[i].Active == true || GameObjectManager.deadVsPlayers[i].Active == true)
                {
                    playerCount++;
                    lastActivePlayerIndex = i;
                }

            // This player's place is one behind the count, so with two slots still active it gets
            // third.
            VsStage.Places[playerIndex] = playerCount + 1;

            // Exactly one active slot ends the match. That slot gets the win and first place,
            // pause and countdown state is reset, and sounds, objects, map objects, particles,
            // weapons and cash are cleared before the summary opens.
            if (playerCount == 1)
            {
                VsStage.Wins[lastActivePlayerIndex]++;
                VsStage.Places[lastActivePlayerIndex] = 1;
                VsStage.WinnerIndex = lastActivePlayerIndex;

                MusicManager.Play(MusicManager.MenuLoop, true);
                HUDManager.DisplayGoTimer = 0;
                Game1.Paused = false;
                Game1.PausedForGuide = false;
                Game1.UnpauseTimer = 0;
                Game1.StageCountDown = 0;

                SoundManager.StopSounds();
                PlayerWeaponManager.ClearAll();
                GameObjectManager.ClearAll();
                MapObjectManager.ClearAll();
                ParticleManager.ClearAll();
                AddedCashManager.ClearAll();

                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsSummary, PlayerHelicopterManager.SquadLeaderDOA);
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            SoundManager.helicopterFalls.Instances[playerIndex].Stop();
        }
    }
}
