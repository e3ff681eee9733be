/*
 * A player missile. For its first 240 updates it homes: it turns toward Target, if one is set,
 * through Game1.TurnTowards at rate Agility, keeps its speed while changing direction, and speeds
 * up toward 6. After that, steering and acceleration stop. It leaves a smoke trail on every update
 * and explodes when destroyed.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class PlayerMissile : PlayerProjectile
    {
        private bool Homing;
        private int HomingTimer;

        /// <summary>
        /// Passed to CreateExplosion when the missile is destroyed.
        /// </summary>
        public bool Grounded;

        /// <summary>
        /// The turn rate handed to TurnTowards, one degree expressed in radians.
        /// </summary>
        public float Agility = MathHelper.ToRadians(1);
        public Enemy Target;
        
        public PlayerMissile()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(64, 224, 47, 16))
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            Homing = true;
            HomingTimer = 240;
        }

        public override void Destroy()
        {
            SoundManager.missileHits.Play(Position, Game1.RandomBetween(-0.2f, 0.2f), Game1.RandomBetween(0.8f, 1f));
            
            base.Destroy();

            CreateExplosion(Position, ExplosionRadius, Power, Power, Grounded);
        }

        public override void Update()
        {
            // Counts down from 240 and clears Homing on reaching 0, which ends steering for the
            // rest of the flight.
            if (HomingTimer > 0)
            {
                HomingTimer--;

                if (HomingTimer == 0)
                    Homing = false;
            }

            if (Homing)
            {
                if (Target != null)
                    Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Angle, Agility);

                // Velocity is rebuilt from the current Angle at the same speed, so a turn
                // redirects the motion. Below speed 6 the missile gains 0.05 per update; for
                // example, starting from 4 it reaches 6 after 40 updates.
                Velocity = Game1.AngleToVector(Velocity.Length(), Angle);

                if (Velocity.Length() < 6)
                    Velocity += Game1.AngleToVector(0.05f, Angle);
            }

            base.Update();

            // The smoke spawns at the missile and drifts backwards, opposite its Angle, at 0.5–1,
            // growing slowly over about 30 updates.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(29, 32), Color.White, Game1.ColorClear,
                Position, LayerDepth + 0.001f, Game1.AngleToVector(Game1.RandomBetween(0.5f, 1f), Angle + MathHelper.Pi), Vector2.Zero,
                0.0f, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-1, 1)), 0, 0, new Vector2(Game1.RandomBetween(0.16f, 0.185f)),
                new Vector2(0.005f));
        }
    }
}
