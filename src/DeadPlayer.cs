/*
 * Acts out a player helicopter's fall after it is lost. It copies the live player's frame, origin
 * and blade angle, then spins and drifts under quadratic drag while shrinking. At scale 0.75 it
 * scorches the ground, spawns a PlayerBomb and hides for 180 frames. When that countdown runs out,
 * Destroy revives the player at the room centre if the stage is an ArcadeStage with lives left for
 * that index. A per-player falling sound plays only when armor ran out; its pan and volume track
 * the wreck until impact or Deactivate stops it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class DeadPlayer : GameObject
    {
        //shot down
        public bool ShotDown = false;

        //helicopter blades related
        float BladeAngle;

        /// <summary>
        /// Index into GameObjectManager.players, the per-player sound instances, vibration and
        /// ArcadeStage.Lives.
        /// </summary>
        int playerIndex;

        /// <summary>
        /// Frames before Destroy after impact. While it is zero, the wreck is still falling and is
        /// drawn.
        /// </summary>
        int EndTimer;
       
        public DeadPlayer(int playerIndex)
            :base(GameObjectManager.PlayerSpriteSheet)
        {
            this.playerIndex = playerIndex;                        
        }

        /// <summary>
        /// If the wreck starts at scale 1, this rate reaches the 0.75 impact threshold after 100
        /// frames.
        /// </summary>
        Vector2 ScaleRate = new Vector2(-0.0025f);

        float Drag = 0.015f;
        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // Spin is 4 to 8 degrees per frame, with the sign chosen by a coin flip.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(4f, 8f));
            if (Game1.random.Next(2) == 0)
                AngularSpeed *= -1;

            LayerDepth = 0.7f;

            EndTimer = 0;

            AssignSprite(Sprite, GameObjectManager.players[playerIndex].SourceRectangle, false);

            BladeAngle = GameObjectManager.players[playerIndex].BladeAngle;

            Origin = GameObjectManager.players[playerIndex].Origin;

            // ShotDown is true only when armor is at or below zero. It picks the rotor sprite in
            // Draw and decides whether the falling sound plays.
            if (GameObjectManager.players[playerIndex].helicopter.Armor <= 0)
                ShotDown = true;
            else
                ShotDown = false;

            // Pan and volume are set before Play so the sound starts from the wreck's actual place
            // and speed.
            UpdateEngineSound();

            if (ShotDown)
                SoundManager.helicopterFalls.Instances[playerIndex].Play();
        }

        public override void Update()
        {
            base.Update();

            // Each component loses Drag times itself times the speed. At speed 10, that is about
            // 15 percent per frame, so fast wrecks slow sharply and slow ones hardly at all.
            Velocity.X -= Drag * Velocity.X * Velocity.Length();
            Velocity.Y -= Drag * Velocity.Y * Velocity.Length();

            //blades spin
            BladeAngle -= MathHelper.ToRadians(16);

            if (Scale.X > 0)
            {
                VibrationManager.Vibrate(playerIndex, 0, 0.03f, 0f, -0.0025f, 0);

                //shrink
                Scale += ScaleRate;

                // Impact happens at 0.75 scale. CreateExplosion runs before Scale.X is zeroed, and
                // zeroing X also stops this block from running again.
                if (Scale.X <= 0.75f)
                {
                    LayerDepth = 0.5f;

                    CreateExplosion();
                    Scale.X = 0;

                    //explode
                    EndTimer = 180;

                    // The falling sound is cut at impact. UpdateEngineSound keeps setting its pan
                    // and volume afterwards, but it stays stopped.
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

        private void UpdateEngineSound()
        {
            // Pan is clamped to -1 to 1, so wrecks left of the camera pan left.
            SoundManager.helicopterFalls.Instances[playerIndex].Pan = MathHelper.Clamp(0.75f * (Position.X - Camera.Position.X) / 1280f, -1f, 1f);
            // Volume goes from 0.25 at rest up to 1 at a speed of 6.75 or more. For pan, a wreck
            // 640 pixels right of the camera gets 0.75*640/1280 = 0.375.
            SoundManager.helicopterFalls.Instances[playerIndex].Volume = MathHelper.Clamp(0.25f + Velocity.Length() / 9f, 0f, 1f);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (EndTimer == 0)
            {
                //shadow
                spriteBatch.Draw(Sprite, Position + new Vector2(-6, 6) + 4*(Scale.X - 0.75f) * new Vector2(-30, 30), SourceRectangle,
                    Game1.ColorShadow, Angle, Origin, 0.75f, SpriteEffect, LayerDepth + 0.011f);

                base.Draw(spriteBatch);


                // A downed helicopter shows a different rotor sprite from one lost for any other
                // reason. Both rotors are drawn just in front of the body at LayerDepth - 0.01.
                if (ShotDown)
                {
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        Position,
                        new Rectangle(384, 208, 56, 48),
                        Color.White, Angle + BladeAngle,
                        new Vector2(34, 19), Scale, SpriteEffects.None, LayerDepth - 0.01f);
                }
                else
                {
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        Position,
                        new Rectangle(448, 128, 59, 83),
                        Color.White, Angle + BladeAngle,
                        new Vector2(29, 40), Scale, SpriteEffects.None, LayerDepth - 0.01f);
                }
            }
        }

        /// <summary>
        /// Scorches the ground, gives a strong vibration, plays the explosion sound and spawns a
        /// PlayerBomb. The bomb takes the live player's velocity, a 128 radius and 40000 power, and
        /// its X scale of zero flattens its sprite to nothing.
        /// </summary>
        private void CreateExplosion()
        {            
            Game1.CurrentStage.AddScorch(Position, 1.3f);

            VibrationManager.Vibrate(playerIndex, 0, 1f, 1f, -0.0075f, -0.0075f);
            
            //create sound
            SoundManager.playerExplodes.Play(Position, 0f, 0.6f);

            PlayerBomb playerBomb = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs,
                Position, Angle, GameObjectManager.players[playerIndex].Velocity);
            playerBomb.ExplosionRadius = 128;
            playerBomb.SourceRectangle = new Rectangle(256, 224, 30, 11);
            playerBomb.Power = 40000;

            playerBomb.Scale.X = 0;
        }

        public override void Destroy()
        {
 	        base.Destroy();

            // Revival happens only on an ArcadeStage with at least one life left for this player.
            // Otherwise the wreck is simply gone.
            if (ArcadeStage.Lives[playerIndex] > 0 && Game1.CurrentStage is ArcadeStage)
            {
                //revive if still has lives left
                Position = 0.5f*new Vector2(Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight);

                //play sound
                SoundManager.playerRevives.Play(Position, 0f, 1f);

                //create particles
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40,
                    Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position,
                    0, Vector2.Zero, Vector2.Zero, 0,
                    new Vector2(0.01f), new Vector2(0.025f));
                // The four rings all start at 0.01 but grow at different rates (0.025, 0.05, 0.075
                // and 0.75), so they spread out as nested pulses.
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40,
                    Color.White, Color.White, Game1.ColorClear, 0.5f, Position,
                    0, Vector2.Zero, Vector2.Zero, 0,
                    new Vector2(0.01f), new Vector2(0.05f));
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40,
                    Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position,
                    0, Vector2.Zero, Vector2.Zero, 0,
                    new Vector2(0.01f), new Vector2(0.075f));
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 40,
                   Color.Blue, Color.Blue, Game1.ColorClear, 0.5f, Position,
                   0, Vector2.Zero, Vector2.Zero, 0,
                   new Vector2(0.01f), new Vector2(0.75f));

                PlayerHelicopterManager.AddHelicopter(PlayerHelicopter.HelicopterType.Heli4);

                // One life is spent, armor and fuel are refilled, weapon 0 gets half its maximum
                // ammo, and weapons 1 and 2 are emptied. All of this happens before the live
                // player is reinitialized at the room centre with the wreck's angle and made
                // invincible.
                ArcadeStage.Lives[playerIndex]--;
                GameObjectManager.players[playerIndex].helicopter.Armor = GameObjectManager.players[playerIndex].helicopter.ArmorMax;
                GameObjectManager.players[playerIndex].helicopter.Fuel = GameObjectManager.players[playerIndex].helicopter.FuelMax;
                GameObjectManager.players[playerIndex].helicopter.Weapons[0].Ammo = GameObjectManager.players[playerIndex].helicopter.Weapons[0].AmmoMax / 2;
                GameObjectManager.players[playerIndex].helicopter.Weapons[1].Ammo = 0;
                GameObjectManager.players[playerIndex].helicopter.Weapons[2].Ammo = 0;

                GameObjectManager.players[playerIndex].Initialize(Position, Angle);
                GameObjectManager.players[playerIndex].EnableInvincibility();
            }
        }

        public override void Deactivate()
        {
            // The per-player falling sound is stopped here too, so it cannot keep playing after
            // the wreck is removed without reaching impact.
            base.Deactivate();

            SoundManager.helicopterFalls.Instances[playerIndex].Stop();
        }
    }
}
