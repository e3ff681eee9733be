#region File Description
//-----------------------------------------------
// ChopperStorm
//-----------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ChopperStormV1_5
{
    /// <summary>
    /// A downed enemy helicopter that spins down and explodes.
    /// </summary>
    
    class DeadEnemyHelicopter : GameObject
    {
        /// <summary>
        /// Rotor angle kept apart from the body's Angle so the blades can spin faster than the
        /// hull: 16 degrees less per update.
        /// </summary>
        float BladeAngle;
        /// <summary>
        /// Applied to Scale every update; Destroy is called once Scale.X drops below 0.75, so
        /// starting from a Scale of 1 the wreck falls for about 50 updates.
        /// </summary>
        Vector2 ScaleRate = new Vector2(-0.005f);
        Rectangle BladesSourceRectangle = new Rectangle(192, 32, 64, 21);
        /// <summary>
        /// Origin sits near the middle of the 64 by 21 blade image, so the blades turn about their
        /// hub rather than a corner.
        /// </summary>
        Vector2 BladesOrigin = new Vector2(31, 10);
        
        public DeadEnemyHelicopter() : 
            base(GameObjectManager.EnemySpriteSheet, new Rectangle(192, 0, 59, 29))
        {
            
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // The shadow, smoke and blades are drawn at small offsets from this depth.
            LayerDepth = 0.5f;

            // Random spin of 6 to 10 degrees per update; a coin toss picks clockwise or
            // anticlockwise.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(6f, 10f));
            if (Game1.random.Next(2) == 0) AngularSpeed *= -1;
            // A drift of up to 0.2 in a random direction is fed to the base class as acceleration.
            Acceleration = Game1.AngleToVector(Game1.RandomBetween(0f, 0.2f), Game1.RandomBetween(0, MathHelper.TwoPi));
            BladeAngle = Game1.RandomBetween(0, MathHelper.TwoPi);
        }
        
        public override void Update()
        {
            BladeAngle -= MathHelper.ToRadians(16f);
            // Shrinking before base.Update means the scale check below sees this update's value.
            Scale += ScaleRate;
            base.Update();

            if (Scale.X < 0.75) Destroy();

            // One small smoke puff per update leaves a trail; Next's upper bound is exclusive, so
            // lifetimes run 45 to 59.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(45, 60), new Color(64, 64, 64, 128), Game1.ColorClear, Position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.3f * Vector2.One, 0.01f * Vector2.One);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The shadow keeps a fixed 0.75 scale and its offset shrinks with Scale: at Scale.X 1
            // it is (-6,6) + 4 * 0.25 * (-30,30) = (-36,36), and at 0.75 it reaches (-6,6), so the
            // shadow closes in on the wreck as it falls.
            spriteBatch.Draw(Sprite, Position + new Vector2(-6,6) + 4*(Scale.X - 0.75f)*new Vector2(-30,30), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f, SpriteEffect, LayerDepth + 0.011f);
            base.Draw(spriteBatch);

            // Blades use the current Scale, so they shrink along with the hull.
            spriteBatch.Draw(Sprite, Position, BladesSourceRectangle, Color.White, BladeAngle, BladesOrigin, Scale, SpriteEffects.None, LayerDepth - 0.01f);
        }

        public override void Destroy()
        {
            SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-0.8f, 0), Game1.RandomBetween(0.75f, 0.9f));
            // LayerDepth is set after base.Destroy and before CreateExplosionEffect because every
            // explosion particle takes its depth from LayerDepth.
            base.Destroy();

            LayerDepth = 0.9f;
            CreateExplosionEffect(Position, 2f, 40);


            // Leaves a lasting scorch mark on the stage where the wreck hit.
            Game1.CurrentStage.AddScorch(Position, 1.2f);

        }
        

        /// <summary>
        /// Builds an explosion from particles at position: three flash layers, a glow, two
        /// expanding rings, a smoke cloud, then shrapnel and tracer lines. Scale sets how far the
        /// effects grow and how much shrapnel there is; lifeTime sets how long most effects last.
        /// </summary>
        public void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 scaleVector = new Vector2(scale);

            // Growth per update is scaleVector / lifeTime, so a flash reaches its full added size
            // by the end of its life: with scale 2 and lifeTime 40 it grows by 0.05 per update,
            // from 0.3 to 2.3.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.3f * Vector2.One, scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.75f * 0.3f * Vector2.One, 0.75f * scaleVector / lifeTime);
            // This layer lives one update less and divides by lifeTime - 1, so it still reaches
            // its full size before it ends.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.5f * 0.3f * Vector2.One, 0.5f * scaleVector / (lifeTime - 1));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, 0.5f * scaleVector, Vector2.Zero);

            // The dark ring lasts half as long but grows four times as fast; its horizontal
            // stretch is the random factor on the second ring.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.01f * Vector2.One, 4 * scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.3f * Vector2.One, Game1.RandomBetween(1.5f, 1.85f) * new Vector2(scaleVector.X * Game1.RandomBetween(0.01f, 1), scaleVector.Y) / lifeTime);
            // Smoke lasts 1.5 times lifeTime, so it outlives the flash, 60 updates for a lifeTime
            // of 40.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f*lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f, position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.5f * Vector2.One, 0.5f*scaleVector / lifeTime);

            // Shrapnel count grows with scale: a scale of 2 gives 20 pieces.
            int numParticles = (int)(scale*10);
            for (int n = 0; n < numParticles; n++)
            {
                float lightness = Game1.RandomBetween(0.15f, 0.35f);

                Color ImpactColor = new Color(lightness,lightness,lightness, 1);

                ParticleManager.ParticleShape shape = ParticleManager.particleShapes.Shrapnel1;
                if (Game1.random.Next(2) == 0) shape = ParticleManager.particleShapes.Shrapnel2;

                // Lifetime runs from lifeTime / 2 to 19 past it, so 20 to 39 for a lifeTime of 40;
                // each piece flies out at speed 1 to 9 in a random direction and spins up to 7
                // degrees per update.
                ParticleManager.InitializeParticle(shape, Game1.random.Next(lifeTime / 2, 20 + lifeTime / 2), Color.Black, ImpactColor, Game1.ColorClear, 0.75f, position, LayerDepth - 0.01f,
                    Game1.AngleToVector(Game1.RandomBetween(1f, 9), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0.05f, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-7, 7)), 0, 0, new Vector2(Game1.RandomBetween(0.25f, 0.65f), Game1.RandomBetween(0.25f, 0.65f)), Vector2.Zero);
            }

            numParticles = Game1.random.Next(20, 40);
            // The 20 to 39 tracers live longer from blasts of scale 0.4 or more: for a lifeTime of
            // 40 that is 16 to 39 updates, against 16 to 19 for smaller blasts.
            if (scale >= 0.4f)
            {
                for (int n = 0; n < numParticles; n++)
                {
                    Color tracerColor = Game1.ColorBetween(new Color(255,255,0,0), new Color(255,0,0,0));
                    // Tracer length grows with scale on top of a base of 0.75 to 1, so bigger
                    // explosions throw longer streaks.
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), lifeTime), Game1.ColorWhiteClear, tracerColor, Game1.ColorClear, 0.5f, position, LayerDepth - 0.01f,
                        Game1.AngleToVector(Game1.RandomBetween(4, 8), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            else
            {
                for (int n = 0; n < numParticles; n++)
                {
                    Color tracerColor = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), (int)(lifeTime / 2f)), Game1.ColorWhiteClear, tracerColor, Game1.ColorClear, 0.5f, position, LayerDepth - 0.01f,
                        Game1.AngleToVector(Game1.RandomBetween(4, 8), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            
        }

    }
}
