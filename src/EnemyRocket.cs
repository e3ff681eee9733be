/*
 * This rocket is fired by enemies. It plays a launch sound unless Silent is set, trails a glow and
 * smoke every frame, and bursts into a small particle explosion when destroyed. Collide damages an
 * entry of the players array, and CollideVsPlayer damages an entry of vsPlayers, passing
 * VsPlayerIndex along. Both deal 200 damage. ShotSpeed and Silent are static, so they apply to
 * every rocket at once.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class EnemyRocket : EnemyProjectile
    {
        public static float ShotSpeed = 7.5f;
        /// <summary>
        /// Because this is static, any rocket initialized while it is true makes no launch sound.
        /// </summary>
        public static bool Silent;

        public EnemyRocket()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(416, 64, 35, 11))
        {
        }

        public override void InitializeEnd()
        {
            if (!Silent) SoundManager.enemyRockets.Play(Position, 0, 0.5f);
            base.InitializeEnd();
        }

        public override void Update()
        {
            base.Update();
            // This one-frame glow is spawned every Update at offset (-10, 0) relative to the
            // rocket's facing, so it keeps pace with the rocket.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient61, 1, new Color(16, 16, 16, 0),
                Position + Game1.RelativePosition(new Vector2(-10, 0), Angle), LayerDepth + 0.1f, Vector2.Zero, Vector2.Zero, 0, Vector2.One, Vector2.Zero);
            // Smoke lasts 15 to 23 frames. It moves at half the rocket's velocity plus 1 to 2
            // units along its facing, with a slight random spin.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(15, 24), Color.Gray, Game1.ColorClear,
                Position, LayerDepth + 0.001f, 0.5f * Velocity + Game1.AngleToVector(Game1.RandomBetween(1, 2), Angle),
                Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-1, 1)), 0, 0, new Vector2(Game1.RandomBetween(0.14f, 0.16f)), new Vector2(0.005f));
        }

        public override void Collide(int playerIndex)
        {
            // The hit sound and base.Collide run before the 200 damage is applied.
            SoundManager.enemyRocketHits.Play(Position, 0, 1f);
            base.Collide(playerIndex);
            GameObjectManager.players[playerIndex].Damage(200);
        }

        public override void CollideVsPlayer(int playerIndex)
        {
            SoundManager.enemyRocketHits.Play(Position, 0, 1f);
            // This path also calls base.Collide, then damages the versus player, passing
            // VsPlayerIndex.
            base.Collide(playerIndex);
            GameObjectManager.vsPlayers[playerIndex].Damage(200, VsPlayerIndex);
        }

        public override void Destroy()
        {
            // The explosion spawns before base.Destroy, at the rocket's current LayerDepth, with
            // scale 0.5 and a 20-frame lifetime.
            CreateExplosionEffect(Position, 0.5f, 20);
            base.Destroy();
        }

        /// <summary>
        /// Create explosion effect.
        /// </summary>
        /// <param name="position">effect position</param>
        /// <param name="scale">effect scale</param>
        /// <param name="lifeTime">effect lifetime</param>
        private void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            // These are the flash, glow, ring and smoke layers used in
            // DeadPlane.CreateExplosionEffect, but without shrapnel or sparks. Growth divides by
            // lifeTime; at scale 0.5 and lifetime 20, the first flash grows 0.025 per frame. The
            // third flash divides by lifeTime − 1, so lifeTime should be above 1.
            Vector2 localScale = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), localScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, (0.75f) * new Vector2(0.3f), (0.75f) * localScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
               0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, (0.5f) * new Vector2(0.3f), (0.5f) * localScale / (lifeTime - 1));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
               0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, (0.5f) * localScale, Vector2.Zero);

            // The first ring lives half as long but grows 4 × scale / lifeTime per frame. The
            // second ring's X growth is multiplied by a random 0.01 to 1, which gives an oval.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.01f), (4 * localScale) / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear,
                    position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.3f), (Game1.RandomBetween(1.5f, 1.85f)) * new Vector2(localScale.X * Game1.RandomBetween(0.01f, 1), localScale.Y) / lifeTime);

            // Smoke lasts 1.5 × lifeTime (30 frames at 20) and sits 0.2 deeper than the flashes.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear,
                0.5f, position, LayerDepth + 0.2f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(0.5f), (0.5f) * localScale / lifeTime);
        }
    }
}
