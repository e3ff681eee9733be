using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Unguided rocket that flies straight, trailing smoke, and explodes on an enemy or, when fired
    /// at a target, on passing it.
    /// </summary>
    class PlayerRocket : PlayerProjectile
    {
        public Enemy Target;

        public bool Grounded;

        float DistanceTravelled;

        public PlayerRocket()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(400, 224, 35, 11))
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            DistanceTravelled = 0;
            Grounded = true;
        }

        public override void Update()
        {
            base.Update();

            DistanceTravelled += Velocity.Length();

            // As for targeted rounds: past the first 200 units, a rocket level with or beyond its
            // target bursts there, on the target's layer.
            if (Active && Target != null && DistanceTravelled > 200 && Vector2.Dot(Velocity, Target.Position - Position) <= 0f)
            {
                Grounded = Target.Grounded;
                Destroy();
                return;
            }

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, Game1.random.Next(15, 24), Color.Gray, Game1.ColorClear,
                Position, LayerDepth + 0.001f, Game1.AngleToVector(Game1.RandomBetween(0.5f, 1f), Angle + MathHelper.Pi), Vector2.Zero,
                0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-1, 1)), 0, 0, new Vector2(Game1.RandomBetween(0.14f, 0.16f)),
                new Vector2(0.005f));
        }

        public override void Destroy()
        {
            SoundManager.rocketHits.Play(Position, Game1.RandomBetween(-0.2f, 0.2f), Game1.RandomBetween(0.8f, 1f));

            base.Destroy();

            CreateExplosion(Position, ExplosionRadius, Power, Power, Grounded);
        }
    }
}
