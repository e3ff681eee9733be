/*
 * An enemy projectile. On initialization it plays a firing sound and two one-update flash
 * particles. When it hits a player it plays a hit sound and deals 50 damage, and when it is
 * destroyed it bursts into sparks and streaks. Ordinary hits arrive through Collide and are
 * applied to GameObjectManager.players. Versus hits arrive through CollideVsPlayer and are applied
 * to vsPlayers, with VsPlayerIndex passed along with the damage.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class EnemyBullet : EnemyProjectile
    {
        /// <summary>
        /// Declared static, so a single value is shared by every bullet rather than stored per
        /// instance.
        /// </summary>
        public static float ShotSpeed = 8;

        public EnemyBullet()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(416, 0, 19, 19))
        {
        }

        public override void InitializeEnd()
        {
            SoundManager.enemyBullets.Play(Position, 0, 0.5f);
            
            base.InitializeEnd();

            // Both flash particles last one update at the spawn point. The parabola is rotated to
            // the bullet's Angle so the flash points along the shot, and the wide dark gradient
            // sits underneath it.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.GradientParabola61, 1, new Color(255, 255, 196, 0),
                Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Angle, 0, 0, 0, new Vector2(0.75f, 0.5f), new Vector2(0.25f));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Game1.ColorClear,
                Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, new Vector2(2f), Vector2.Zero);
        }

        public override void Collide(int playerIndex)
        {
            SoundManager.enemyBulletHits.Play(Position, 0, 0.5f);
            
            base.Collide(playerIndex);

            // The target is looked up by index in the shared players array, and it takes a fixed
            // 50 damage per bullet.
            GameObjectManager.players[playerIndex].Damage(50);
        }

        public override void CollideVsPlayer(int playerIndex)
        {
            SoundManager.enemyBulletHits.Play(Position, 0, 0.5f);
            
            base.Collide(playerIndex);

            // The target comes from the versus player array instead, and VsPlayerIndex is handed
            // to Damage together with the amount.
            GameObjectManager.vsPlayers[playerIndex].Damage(50, VsPlayerIndex);
        }

        public override void Destroy()
        {
            // The burst is spawned at the bullet's Position before base.Destroy runs. It is made
            // of two spark flashes at random rotations, one grey and one orange-brown, followed by
            // five pale streaks.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 5, new Color(96, 96, 96, 0), new Color(96, 96, 96, 0), Game1.ColorClear, 0.5f,
                Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(1.2f), Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 6, new Color(96, 64, 32, 0), new Color(96, 64, 32, 0), Game1.ColorClear, 0.5f,
                Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(1.2f), new Vector2(0.15f));
            for (int j = 0; j < 5; j++)
            {
                Color color = Game1.ColorBetween(Game1.ColorWhiteClear, new Color(255, 255, 127, 0));
                // Each streak flies outward at speed 2–6 in a random direction, lasts 12–21
                // updates and starts at a random scale of 0.2–0.8.
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next(12, 22), color, color, Game1.ColorClear, 0.5f,
                Position, LayerDepth, Game1.AngleToVector(Game1.RandomBetween(2, 6), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero,
                0, new Vector2(Game1.RandomBetween(0.2f, 0.8f)), Vector2.Zero);
            }
            
            base.Destroy();
        }
    }
}
