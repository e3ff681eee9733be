/*
 * Drives a player's gun round: muzzle flash, shadow and ejected shell on launch, with either an
 * explosive or a plain impact when it ends. Rounds with an ExplosionRadius measure how far they
 * have flown. Without a Target they detonate at 550 pixels; with one they detonate once they pass
 * it, after at least 200 pixels. Destroy then picks the effect from ExplosionRadius, and Grounded
 * is handed to CreateExplosion.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PlayerBullet : PlayerProjectile
    {
        /// <summary>
        /// For explosive rounds, the Target decides when the round bursts and supplies the Grounded
        /// value it bursts with.
        /// </summary>
        public Enemy Target = null;

        float DistanceTravelled;

        /// <summary>
        /// Reset to true on every launch; it changes only when a targeted round reaches its Target.
        /// </summary>
        public bool Grounded;

        public PlayerBullet()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(0, 256, 28, 7))
        {

        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            DistanceTravelled = 0;
            Grounded = true;

            //parabola effect
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.GradientParabola61, 1, new Color(255, 255, 196, 0), Position, LayerDepth,
                Vector2.Zero, Vector2.Zero, 0, Angle, 0, 0, 0, new Vector2(0.75f, 0.5f), new Vector2(0.25f));

            //shadow after
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Game1.ColorClear, Position, LayerDepth,
                Vector2.Zero, Vector2.Zero, 0, new Vector2(2f), Vector2.Zero);

            // The shell casing is ejected sideways at 90 degrees to the firing angle at speed 2 to
            // 4, from 13 pixels along the local offset. It is pulled by a constant (0, 0.5) vector
            // and lasts 8 frames.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Shell, 8, Color.White, Color.Gold, Game1.ColorClear,
                0.5f,
                Position + Game1.RelativePosition(new Vector2(0, 13), Angle),
                LayerDepth,
                Game1.AngleToVector(Game1.RandomBetween(2, 4), Angle + MathHelper.PiOver2), new Vector2(0, 0.5f),
                0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-3, 3)), 0, 0,
                new Vector2(0.35f), Vector2.Zero);
        }

        public override void Update()
        {
            base.Update();

            // Only explosive rounds count distance here. Plain rounds end through whatever else
            // calls Destroy.
            if (ExplosionRadius > 0)
            {               
                DistanceTravelled += Velocity.Length();

                if (Target == null)
                {
                    // An untargeted explosive round bursts in the air after 550 pixels of travel.
                    if (DistanceTravelled >= 550f)
                        Destroy();
                }
                else
                { 
                    if (DistanceTravelled > 200)
                    {
                        // The dot product falls to zero or below once the target is beside or
                        // behind the round. For example, with velocity (10, 0), a target 30 pixels
                        // ahead gives 300 and the round flies on; once it is past, the result is
                        // negative and it bursts with the target's Grounded value.
                        if  (Vector2.Dot(Velocity, Target.Position - Position) <= 0f)
                        {
                            Grounded = Target.Grounded;
                            Destroy();
                        }
                    }
                }
            }
        }

        public override void Destroy()
        { 
            base.Destroy();

            // The same ExplosionRadius test as in Update chooses between a rocket-style blast and
            // a small spark impact.
            if (ExplosionRadius > 0)
            {
                //create sound
                SoundManager.rocketHits.Play(Position, Game1.RandomBetween(0.2f, 0.4f), Game1.RandomBetween(0.3f, 0.5f));

                //explode
                CreateExplosion(Position, ExplosionRadius, Power, Power, Grounded);
            }
            else
            {
                //create sound
                SoundManager.bulletHits.Play(Position, Game1.RandomBetween(-0.2f, 0.2f), Game1.RandomBetween(0.3f, 0.5f));

                ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 5,
                    new Color(96, 96, 96, 0), new Color(96, 96, 96, 0), Game1.ColorClear,
                    0.5f,
                    Position,
                    LayerDepth,
                    Vector2.Zero, Vector2.Zero,
                    0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                    new Vector2(0.6f), Vector2.Zero);

                ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 6,
                    new Color(96, 96, 32, 0), new Color(96, 96, 32, 0), Game1.ColorClear,
                    0.5f,
                    Position,
                    LayerDepth,
                    Vector2.Zero, Vector2.Zero,
                    0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                    new Vector2(0.6f), new Vector2(0.15f));

                for (int i = 0; i < 5; i++)
                {
                    Color startColor = Game1.ColorBetween(Game1.ColorWhiteClear, new Color(255, 255, 127, 0));

                    // Five thin streaks fly off in random directions at speed 2 to 6. Each lives 6
                    // to 10 frames, because the upper bound of Next is exclusive.
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next(6, 11), startColor, startColor, Game1.ColorClear,
                        0.5f,
                        Position,
                        LayerDepth,
                        Game1.AngleToVector(Game1.RandomBetween(2f, 6f), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero,
                        0, new Vector2(Game1.RandomBetween(0.2f, 0.8f)), Vector2.Zero);
                }
            }
        }
    }
}
