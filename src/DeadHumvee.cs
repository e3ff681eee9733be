/*
 * Plays out a destroyed vehicle. On start it gets a random spin and a short random lifespan, and
 * each Update counts down and emits grey smoke. When the count hits zero, Destroy plays an
 * explosion sound and builds a layered burst of flash, ring, smoke, shrapnel and spark particles.
 * It also leaves a scorch mark on the current stage. Draw puts a tinted shadow copy under the
 * sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class DeadHumvee : GameObject
    {
        /// <summary>
        /// Updates left before the wreck explodes.
        /// </summary>
        private int Timer;
        public DeadHumvee()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(64, 0, 58, 29))
        {
        }
        public override void InitializeEnd()
        {
            base.InitializeEnd();
            // Spin of 2 to 8 degrees per step, given a random sign on the next line.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(2, 8));
            if (Game1.random.Next(2) == 0)
                AngularSpeed *= -1;
            // Next excludes its upper bound, so the wreck lasts 40 to 69 updates.
            Timer = Game1.random.Next(40, 70);
            LayerDepth = 0.9f;
        }
        public override void Update()
        {
            base.Update();
            Timer--;
            // Only the step that lands exactly on 0 destroys it; smoke is still emitted on that
            // same step.
            if (Timer == 0)
                Destroy();
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(45, 60), new Color((float)64 / 255, (float)64 / 255, (float)64 / 255, (float)128 / 255), Game1.ColorClear, Position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), new Vector2(0.01f));
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The shadow is offset 6 left and 6 down, at a slightly larger layer depth than the
            // body, and is drawn before the base draw.
            spriteBatch.Draw(Sprite, Position + new Vector2( -6, 6 ), SourceRectangle, Game1.ColorShadow, Angle, Origin, Scale, SpriteEffect, LayerDepth + 0.011f);
            base.Draw(spriteBatch);
        }
        public override void Destroy()
        {
            SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-0.8f, 0.0f), Game1.RandomBetween(0.75f, 0.9f));
            base.Destroy();
            // Scale 2 and life 40 give 20 shrapnel pieces and sparks living 16 to 39 updates.
            CreateExplosionEffect(Position, 2.0f, 40);
            Game1.CurrentStage.AddScorch(Position);
        }
        public void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 scaleVector = new Vector2(scale);
            // Three flashes nest at full, 0.75 and 0.5 size, each growth vector divided by its own
            // lifetime; the innermost uses lifeTime - 1.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.75f * new Vector2(0.3f), 0.75f * scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.5f * new Vector2(0.3f), 0.5f * scaleVector / (lifeTime - 1));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, 0.5f * scaleVector, Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color((float)64 / 255, (float)64 / 255, (float)64 / 255, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.01f), 4f * scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color((float)127 / 255, (float)127 / 255, (float)127 / 255, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), Game1.RandomBetween(1.5f, 1.85f) * new Vector2(scaleVector.X * Game1.RandomBetween(0.01f, 1), scaleVector.Y) / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f, position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.5f), 0.5f * scaleVector / lifeTime);
            // One dark shrapnel piece per 0.1 of scale, truncated: 2.0 gives 20, 0.35 gives 3.
            int shrapnelCount = (int)(scale * 10);
            for (int i = 0; i < shrapnelCount; i++)
            {
                // Grey between 0.15 and 0.35 at full opacity, with one of two shrapnel shapes
                // picked 50/50.
                float grey = Game1.RandomBetween(0.15f, 0.35f);
                Color color = new Color(grey, grey, grey, 1f);
                ParticleManager.ParticleShape shape = ParticleManager.particleShapes.Shrapnel1;
                if (Game1.random.Next(2) == 0)
                    shape = ParticleManager.particleShapes.Shrapnel2;
                ParticleManager.InitializeParticle(shape, Game1.random.Next(lifeTime / 2, 20 + lifeTime / 2), Color.Black, color, Game1.ColorClear, 0.75f, position, LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(1, 9), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0.05f, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-7, 7)), 0, 0, new Vector2(Game1.RandomBetween(0.25f, 0.65f), Game1.RandomBetween(0.25f, 0.65f)), Vector2.Zero);
            }
            // 20 to 39 sparks whatever the scale; only their lifetimes depend on it.
            shrapnelCount = Game1.random.Next(20, 40);
            // From scale 0.4 up, sparks live from lifeTime / 2.5 up to lifeTime; below it the
            // upper bound halves, so at life 40 the range is 16 to 19 instead of 16 to 39.
            if (scale >= 0.4f)
            {
                for (int i = 0; i < shrapnelCount; i++)
                {
                    Color color = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), lifeTime), Game1.ColorWhiteClear, color, Game1.ColorClear, 0.5f, position, LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(4f, 8f), Game1.RandomBetween(0f, MathHelper.TwoPi)), Vector2.Zero, 0f, new Vector2(Game1.RandomBetween(0.75f, 1f), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            else
            {
                for (int i = 0; i < shrapnelCount; i++)
                {
                    Color color = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), lifeTime / 2), Game1.ColorWhiteClear, color, Game1.ColorClear, 0.5f, position, LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(4f, 8f), Game1.RandomBetween(0f, MathHelper.TwoPi)), Vector2.Zero, 0f, new Vector2(Game1.RandomBetween(0.75f, 1f), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
        }
    }
}
