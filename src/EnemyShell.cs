/*
 * A cannon shell: it plays the firing sound and a muzzle flash when set up, deals 500 damage to a
 * co-op player it hits, and spawns an impact burst whenever it is destroyed. A hit on a versus
 * player only destroys the shell, with no damage, since CollideVsPlayer is not overridden here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class EnemyShell : EnemyProjectile
    {
        public static float ShotSpeed = 10;

        public EnemyShell() : base(GameObjectManager.EnemySpriteSheet, new Rectangle(416, 32, 41, 15)) { }

        public override void InitializeEnd()
        {
            SoundManager.cannons.Play(Position, 0, 0.5f);

            // The flash particles are created after the base call so they use the depth of 0 that
            // EnemyProjectile sets.
            base.InitializeEnd();

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.GradientParabola61, 1, new Color(255, 255, 196, 0), Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Angle, 0, 0, 0, new Vector2(1.5f, 1), new Vector2(0.25f));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(48, 48, 48, 0), Game1.ColorClear, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, new Vector2(2), Vector2.Zero);
        }

        public override void Collide(int playerIndex)
        {
            SoundManager.cannonHits.Play(Position, 0.0f, 0.75f);

            // The base call destroys the shell, spawning its impact burst, before the 500 damage
            // is applied to the player.
            base.Collide(playerIndex);

            GameObjectManager.players[playerIndex].Damage(500);
        }

        public override void Destroy()
        {
            // Impact burst: a ring, two sparks and eight streaks at the shell's position, all
            // created before base.Destroy runs.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, 15, new Color(127, 127, 127, 0), new Color(96, 96, 96, 0), Game1.ColorClear, 0.5f, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(0.05f), new Vector2(0.1f));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 11, new Color(255, 255, 255, 0), new Color(255, 255, 255, 0), Game1.ColorClear, 0.5f, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(1.2f), new Vector2(0.1f));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 12, new Color(255, 127, 127, 0), new Color(255, 127, 127, 0), Game1.ColorClear, 0.5f, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(1.2f), new Vector2(0.2f));
            for (int i = 0; i < 8; i++)
            {
                Color color = Game1.ColorBetween(Game1.ColorWhiteClear, new Color(255, 255, 127, 0));
                // Streak lifetimes are 18 to 21 because Next excludes its upper bound.
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next(18, 22), color, color, Game1.ColorClear, 0.5f, Position, LayerDepth, Game1.AngleToVector(Game1.RandomBetween(5, 9), Game1.RandomBetween(0, 2 * MathHelper.Pi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.2f, 0.8f)), Vector2.Zero);
            }

            base.Destroy();
        }
    }
}
