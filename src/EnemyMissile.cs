/*
 * Homing enemy missile. It steers a little each frame toward a normal-mode player or a versus-mode
 * player, and accelerates up to a speed cap while leaving a smoke trail. InitializeEnd plays the
 * launch sound and clears both targets. A hit deals 250 damage, and Destroy plays the impact sound
 * and spawns a layered particle explosion.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class EnemyMissile : EnemyProjectile
    {
        /// <summary>
        /// Homing target in normal play; TargetVs is the versus-mode alternative. InitializeEnd
        /// clears both, so they must be set after it or the missile flies straight.
        /// </summary>
        public Player Target;
        public PlayerVS TargetVs;
        public static float ShotSpeed = 5;
        /// <summary>
        /// 0.75 degrees in radians, passed to Game1.TurnTowards as the steering rate.
        /// </summary>
        float Agility = MathHelper.ToRadians(0.75f);
        public EnemyMissile()
            :
            base(GameObjectManager.EnemySpriteSheet, new Rectangle(416, 96, 43, 13))
        {

        }
        public override void InitializeEnd()
        {
            SoundManager.enemyMissiles.Play(Position, 0, 0.5f);
            base.InitializeEnd();
            Target = null;
            TargetVs = null;
        }
        public override void Update()
        {
            // Target wins over TargetVs when both are set.
            if (Target != null)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Angle, Agility);
            else if (TargetVs != null)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(TargetVs.Position - Position), Angle, Agility);
            // Rebuilds the velocity along the new angle at the old speed, so turning alone never
            // changes speed.
            Velocity = Game1.AngleToVector(Velocity.Length(), Angle);
            // Below speed 6 the missile gains 0.05 per frame: from 5 it reaches 6 after about 20
            // frames, and from rest after 120.
            if (Velocity.Length() < 6)
                Velocity += Game1.AngleToVector(0.05f, Angle);
            base.Update();
            // A dark glow 13 pixels behind the centre along the heading, plus smoke drifting
            // backward (Angle + Pi) at 0.5 to 1 pixels per frame.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Position + Game1.RelativePosition(new Vector2(-13, 0), Angle), LayerDepth + 0.1f, Vector2.Zero, Vector2.Zero, 0, Vector2.One, Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(29, 32), Color.White, Game1.ColorClear, Position, LayerDepth + 0.001f, Game1.AngleToVector(Game1.RandomBetween(0.5f, 1), Angle + MathHelper.Pi), Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-1, 1)), 0, 0, new Vector2(Game1.RandomBetween(0.16f, 0.185f)), new Vector2(0.005f));
        }
        public override void Collide(int playerIndex)
        {
            base.Collide(playerIndex);
            GameObjectManager.players[playerIndex].Damage(250);
        }
        public override void CollideVsPlayer(int playerIndex)
        {
            base.Collide(playerIndex);
            // The damage is credited to the versus player in VsPlayerIndex.
            GameObjectManager.vsPlayers[playerIndex].Damage(250, VsPlayerIndex);
        }
        public override void Destroy()
        {
            SoundManager.enemyMissileHits.Play(Position, 0, 1);
            CreateExplosionEffect(Position, 0.5f, 20);
            base.Destroy();
        }

        /// <summary>
        /// Layers red, yellow and white flashes at full, 0.75 and 0.5 size, a glow, two rings and
        /// lingering smoke. Growth rates are divided by lifeTime, so each layer grows by a fixed
        /// share of scale over its life. With scale 0.5 and lifeTime 20, the red flash adds 0.025
        /// per frame, going from 0.3 to 0.8. The white flash divides by lifeTime - 1, so lifeTime
        /// must be above 1.
        /// </summary>
        void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 scaleVector = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              new Vector2(0.3f), scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              0.75f * new Vector2(0.3f), 0.75f * scaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              0.5f * new Vector2(0.3f), 0.5f * scaleVector / (lifeTime - 1));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f, position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, 0.5f * scaleVector, Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              new Vector2(0.01f), 4 * scaleVector / lifeTime);
            // The outer ring stretches horizontally by a random factor from 0.01 to 1, so each
            // explosion's ring is a different ellipse.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              new Vector2(0.3f), Game1.RandomBetween(1.5f, 1.85f) * new Vector2(scaleVector.X * Game1.RandomBetween(0.01f, 1), scaleVector.Y) / lifeTime);
            // Smoke lasts 1.5 times lifeTime, which is 30 frames for the call in Destroy, and sits
            // 0.2 deeper than the missile.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f, position, LayerDepth + 0.2f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                                              new Vector2(0.5f), 0.5f * scaleVector / lifeTime);
        }
    }
}
