/*
 * This is the wreck of a shot-down plane. It spins at a random rate, shrinks every frame while
 * trailing smoke, and is destroyed once it shrinks below two-thirds scale. Destroy plays a sound,
 * spawns a layered particle explosion through CreateExplosionEffect and adds a scorch mark to the
 * current stage. Draw adds a shadow whose offset shrinks along with the wreck.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class DeadPlane : GameObject
    {
        /// <summary>
        /// Added to Scale every frame. If Scale starts at 1, it crosses the 0.667 cut-off after
        /// about 67 frames (0.333 / 0.005).
        /// </summary>
        Vector2 ScaleRate = new Vector2(-0.005f);

        public DeadPlane()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(256, 0, 123, 91))
        {
            
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            LayerDepth = 0.5f;
            // Spin rate is 2 to 4 degrees per frame, and it is negated at even odds so wrecks spin
            // either way.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(2, 4));
            if (Game1.random.Next(2) == 0) AngularSpeed *= -1;
        }

        public override void Update()
        {
            // The shrink is applied before the threshold check below, so Destroy runs on the first
            // frame Scale.X falls under 0.667.
            Scale += ScaleRate;
            base.Update();
            if (Scale.X < 0.667f) Destroy();

            // One smoke puff is spawned per frame at a depth 0.01 above the wreck's, lasting 45 to
            // 59 frames with a random rotation.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(45, 60), new Color(64, 64, 64, 128), Game1.ColorClear,
                Position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), new Vector2(0.01f));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The shadow offset is a fixed (-6, 6) plus 3 × (Scale.X − 0.667) × (−36, 36). At
            // scale 1 the extra part is about (−36, 36), and at the 0.667 cut-off it is zero, so
            // the shadow closes in as the wreck shrinks. The shadow itself always draws at 0.75
            // scale.
            spriteBatch.Draw(Sprite, Position + new Vector2(-6, 6) + 3f * (Scale.X - 0.667f) * new Vector2(-36, 36), 
                SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f, SpriteEffect, LayerDepth + 0.011f);
            base.Draw(spriteBatch);
        }

        public override void Destroy()
        {
            SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-0.8f, 0), Game1.RandomBetween(0.75f, 0.9f));
            base.Destroy();
            // LayerDepth is changed after base.Destroy and before CreateExplosionEffect, which
            // bases every particle depth on it. So the explosion sits around 0.9 instead of the
            // wreck's 0.5.
            LayerDepth = 0.9f;
            // Scale 2.5 gives 25 shrapnel pieces and takes the longer-lived spark branch, with a
            // 45-frame lifetime.
            CreateExplosionEffect(Position, 2.5f, 45);
            Game1.CurrentStage.AddScorch(Position, 1.2f);
        }

        /// <summary>
        /// Spawns one explosion from layered particles: three flashes at full, three-quarter and
        /// half size, a glow, two rings, a big smoke cloud, shrapnel and sparks. Most growth rates
        /// divide by lifeTime, so each particle ends near the same size whatever its lifetime. The
        /// third flash divides by lifeTime − 1, so lifeTime should be above 1.
        /// </summary>
        public void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 localScale = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), localScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, (0.75f) * new Vector2(0.3f), (0.75f) * localScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, (0.5f) * new Vector2(0.3f), (0.5f) * localScale / (lifeTime - 1));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
               0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, (0.5f) * localScale, Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.01f), (4 * localScale) / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear,
                    position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), (Game1.RandomBetween(1.5f, 1.85f)) * new Vector2(localScale.X * Game1.RandomBetween(0.01f, 1), localScale.Y) / lifeTime);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear,
                0.5f, position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.5f), (0.5f) * localScale / lifeTime);

            // Shrapnel count is scale × 10, truncated; for example 2.5 gives 25.
            int number = (int)(scale * 10);
            for (int i = 0; i < number; i++)
            {
                // Each piece gets a grey shade of 0.15 to 0.35, one of two shrapnel images at even
                // odds, a speed of 1 to 9 in a random direction, and a spin of up to 7 degrees per
                // frame either way.
                float shade = Game1.RandomBetween(0.15f, 0.35f);
                Color color = new Color(shade, shade, shade, 1);
                ParticleManager.ParticleShape image = ParticleManager.particleShapes.Shrapnel1;
                if (Game1.random.Next(2) == 0) image = ParticleManager.particleShapes.Shrapnel2;
                ParticleManager.InitializeParticle(image, Game1.random.Next(lifeTime / 2, 20 + lifeTime / 2), 
                    Color.Black, color, Game1.ColorClear,
                    0.75f, position, LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(1, 9),
                    Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0.05f, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-7, 7)),
                    0, 0, new Vector2(Game1.RandomBetween(0.25f, 0.65f), Game1.RandomBetween(0.25f, 0.65f)), Vector2.Zero);
            }

            // There are 20 to 39 sparks. A scale of 0.4 or more gives them lifeTime/2.5 up to
            // lifeTime frames; a smaller scale caps them below lifeTime/2. For lifeTime 20 that is
            // 8 to 19 frames versus 8 to 9.
            number = Game1.random.Next(20, 40);
            if (scale >= 0.4f)
            {
                for (int i = 0; i < number; i++)
                {
                    Color color = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin,
                        Game1.random.Next((int)(lifeTime / 2.5f), lifeTime), Game1.ColorWhiteClear, color, Game1.ColorClear, 0.5f, position,
                        LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(4f, 8), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1f, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            else
            {
                for (int i = 0; i < number; i++)
                {
                    Color color = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin,
                        Game1.random.Next((int)(lifeTime / 2.5f), (int)(lifeTime / 2f)), Game1.ColorWhiteClear, color, Game1.ColorClear, 0.5f, position,
                        LayerDepth - 0.01f, Game1.AngleToVector(Game1.RandomBetween(4f, 8), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1f, 1.5f), 0.33f), Vector2.Zero);
                }
            }
        }
    }
}
