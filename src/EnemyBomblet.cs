/*
 * Enemy projectile that shrinks on every update and blows up once it falls below half size.
 * Hitting a player plays a hit sound and deals 50 damage. Every destruction, from shrinking or
 * from any other cause, plays an explosion sound and layers flash, glow, ring and smoke particles
 * at its position. The constructor passes a 10x20 source rectangle, and InitializeEnd narrows it
 * to 10x10 each time the bomblet is reused.
 */
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class EnemyBomblet : EnemyProjectile
    {
        private bool Exploded;
        /// <summary>
        /// Subtracted from both scale axes on every update; starting from a scale of 1, it takes
        /// about 50 updates to drop below 0.5.
        /// </summary>
        private Vector2 ScaleRate = new Vector2(-0.01f);

        public EnemyBomblet()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(20, 20, 10, 20))
        {
        }

        public override void InitializeEnd()
        {
            SourceRectangle = new Rectangle(20, 20, 10, 10);
            Exploded = false;
            base.InitializeEnd();
            // Friction is set after the base call, so this value takes effect even if the base
            // assigns its own.
            Friction = 0.02f;
        }

        public override void Update()
        {
            base.Update();
            Scale += ScaleRate;
            // Only X is tested; both axes shrink by the same amount, so they cross 0.5 together.
            if (Scale.X < 0.5f) Destroy();
        }

        public override void Collide(int playerIndex)
        {
            SoundManager.bombletHits.Play(Position, 0, 0.5f);
            base.Collide(playerIndex);
            // Damage goes to the normal players array at the given index.
            GameObjectManager.players[playerIndex].Damage(50);
            
        }

        public override void Destroy()
        {
            SoundManager.bombletExplosions.Play(Position, 0, 0.5f);
            CreateExplosionEffect(Position, 0.25f, 30);
            base.Destroy();
        }

        /// <summary>
        /// Stacks three flashes at full, 0.75 and 0.5 of the size and growth, a glow placed 0.101
        /// behind in depth, two rings and a smoke puff placed 0.2 deeper. Each growth argument is
        /// the target growth divided by the lifetime; for scale 0.25 and lifeTime 30, the first
        /// flash gets 0.25/30, about 0.0083.
        /// </summary>
        private void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 xyScale = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), xyScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.75f * new Vector2(0.3f), 0.75f * xyScale / lifeTime);
            // The smallest flash lives one frame less and divides its growth by that shorter life.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, 0.5f * new Vector2(0.3f), 0.5f * xyScale / (lifeTime - 1));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, 0.5f * xyScale, Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.01f), 4 * xyScale / lifeTime);
            // The wide ring's X growth is scaled by a random 0.01 to 1, so it comes out as an
            // ellipse squashed horizontally, and the whole ring grows by a random 1.5 to 1.85
            // times.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), Game1.RandomBetween(1.5f, 1.85f) * new Vector2(xyScale.X * Game1.RandomBetween(0.01f, 1), xyScale.Y) / lifeTime);

            // Smoke outlasts the flash; the cast truncates, so lifeTime 30 gives 45 frames.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f, position, LayerDepth + 0.2f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.5f), 0.5f * xyScale / lifeTime);
        }
    }
}
