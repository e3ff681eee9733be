/*
 * Keeps a fixed pool of 2000 sprite particles, with all live ones packed at the front of the
 * array. The count of live particles also marks the next free slot. Load must run first: it loads
 * the sprite sheet, fills the pool and sets up the named shape table. The InitializeParticle
 * overloads claim the next free slot. EndParticle removes a particle by moving the last live one
 * into its place. Update and Draw visit only the live range, and ClearAll empties it in one step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class ParticleManager
    {
        /// <summary>
        /// The sprite sheet loaded from "Sprites/particleSheet"; every ParticleShape rectangle
        /// below is a region of this texture.
        /// </summary>
        public static Texture2D ParticleTextures;
        /// <summary>
        /// Slots below SpriteParticleCount are live; slots at or above it are idle and get
        /// overwritten by the next spawn.
        /// </summary>
        static Particle[] particles;
        /// <summary>
        /// Number of live particles, and also the index the next InitializeParticle call writes
        /// into. It ranges from 0 to particles.Length.
        /// </summary>
        static int SpriteParticleCount;
        /// <summary>
        /// One region of the sprite sheet plus its pivot. Origin is in pixels from the rectangle's
        /// top-left, so Dot (3x3, origin 1,1) pivots on its centre pixel.
        /// </summary>
        public struct ParticleShape
        {
            public Rectangle SourceRectangle;
            public Vector2 Origin;
        }
        /// <summary>
        /// Named table of sheet regions whose fields are all assigned once in Load; before that,
        /// every shape is a zero-sized rectangle.
        /// </summary>
        public struct ParticleShapes
        {
            public ParticleShape Pixel;
            public ParticleShape Dot;
            public ParticleShape LineThin;
            public ParticleShape LineThick;
            public ParticleShape SquareSharp;
            public ParticleShape SquareSoft;
            public ParticleShape Spark;
            public ParticleShape Gradient29;
            public ParticleShape Shrapnel1;
            public ParticleShape Shrapnel2;
            public ParticleShape Shell;
            public ParticleShape Triangle;
            public ParticleShape Gradient61;
            public ParticleShape SmokeSmall;
            public ParticleShape GradientParabola61;
            public ParticleShape Fireball;
            public ParticleShape RingFlat;
            public ParticleShape RingThick;
            public ParticleShape PlayerBulletHit;
            public ParticleShape RingThin;
            public ParticleShape Gradient125;
            public ParticleShape ExplosionFlash;
            public ParticleShape SmokeBig;            
        }
        /// <summary>
        /// Shared shape table that callers pick from when passing a ParticleShape to
        /// InitializeParticle.
        /// </summary>
        public static ParticleShapes particleShapes;

        public static void Load(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            ParticleTextures = content.Load<Texture2D>("Sprites/particleSheet");
            // Capacity is fixed here at 2000; once all slots are live, further spawn requests are
            // ignored rather than growing the array.
            particles = new Particle[2000];
            // Every slot is created up front, so spawning later only refills an existing slot.
            for (int i = 0; i < particles.Length; i++) particles[i] = new Particle(i);

            particleShapes = new ParticleShapes();
            // A 1x1 region with origin 0.5 pivots on the middle of that single pixel.
            particleShapes.Pixel.SourceRectangle = new Rectangle(1, 1, 1, 1);
            particleShapes.Pixel.Origin = new Vector2(0.5f, 0.5f);

            particleShapes.Dot.SourceRectangle = new Rectangle(0, 8, 3, 3);
            particleShapes.Dot.Origin = new Vector2(1f);

            particleShapes.LineThin.SourceRectangle = new Rectangle(0, 4, 15, 3);
            particleShapes.LineThin.Origin = new Vector2(7f, 1f);

            particleShapes.LineThick.SourceRectangle = new Rectangle(0, 0, 15, 3);
            particleShapes.LineThick.Origin = new Vector2(7f, 1f);

            particleShapes.SquareSharp.SourceRectangle = new Rectangle(16, 0, 15, 15);
            particleShapes.SquareSharp.Origin = new Vector2(7f);

            particleShapes.SquareSoft.SourceRectangle = new Rectangle(32, 0, 15, 15);
            particleShapes.SquareSoft.Origin = new Vector2(7f);

            particleShapes.Spark.SourceRectangle = new Rectangle(48, 0, 29, 28);
            particleShapes.Spark.Origin = new Vector2(15f);

            particleShapes.Gradient29.SourceRectangle = new Rectangle(80, 0, 29, 29);
            // For odd sizes, (size - 1) / 2 gives the centre pixel: (29 - 1) / 2 = 14.
            particleShapes.Gradient29.Origin = new Vector2(14f);

            particleShapes.Shrapnel1.SourceRectangle = new Rectangle(112, 0, 28, 26);
            particleShapes.Shrapnel1.Origin = new Vector2(15f, 12f);

            particleShapes.Shrapnel2.SourceRectangle = new Rectangle(143, 0, 24, 23);
            particleShapes.Shrapnel2.Origin = new Vector2(13f, 11f);

            particleShapes.Shell.SourceRectangle = new Rectangle(176, 0, 16, 9);
            particleShapes.Shell.Origin = new Vector2(8f, 4.5f);

            particleShapes.Triangle.SourceRectangle = new Rectangle(192, 0, 16, 16);
            particleShapes.Triangle.Origin = new Vector2(5.333f, 5.333f);

            particleShapes.Gradient61.SourceRectangle = new Rectangle(0, 32, 61, 61);
            particleShapes.Gradient61.Origin = new Vector2(30f);

            particleShapes.SmokeSmall.SourceRectangle = new Rectangle(64, 32, 73, 73);
            particleShapes.SmokeSmall.Origin = new Vector2(36.5f, 36.5f);

            particleShapes.GradientParabola61.SourceRectangle = new Rectangle(144, 32, 89, 61);
            // The region is 89 wide and 61 tall, so origin 30 is centred vertically but sits 30
            // pixels in from the left edge, not at the horizontal centre.
            particleShapes.GradientParabola61.Origin = new Vector2(30f);

            particleShapes.Fireball.SourceRectangle = new Rectangle(288, 32, 64, 67);
            particleShapes.Fireball.Origin = new Vector2(32, 33f);

            particleShapes.RingFlat.SourceRectangle = new Rectangle(0, 96, 35, 107);
            particleShapes.RingFlat.Origin = new Vector2(17, 53f);

            particleShapes.RingThick.SourceRectangle = new Rectangle(48, 112, 107, 107);
            particleShapes.RingThick.Origin = new Vector2(53.5f, 53.5f);

            particleShapes.PlayerBulletHit.SourceRectangle = new Rectangle(159, 96, 128, 128);
            particleShapes.PlayerBulletHit.Origin = new Vector2(67f, 61f);

            particleShapes.RingThin.SourceRectangle = new Rectangle(0, 224, 140, 140);
            particleShapes.RingThin.Origin = new Vector2(70f, 70f);

            particleShapes.Gradient125.SourceRectangle = new Rectangle(144, 224, 125, 125);
            particleShapes.Gradient125.Origin = new Vector2(62.5f, 62.5f);

            particleShapes.ExplosionFlash.SourceRectangle = new Rectangle(272, 224, 122, 129);
            particleShapes.ExplosionFlash.Origin = new Vector2(59f, 64f);

            particleShapes.SmokeBig.SourceRectangle = new Rectangle(0, 368, 144, 143);
            particleShapes.SmokeBig.Origin = new Vector2(72f, 72f);
        }

        /// <summary>
        /// Only the live range is visited. If EndParticle runs while this loop is at index i, the
        /// loop moves on to i + 1. The particle moved into slot i is not skipped, because
        /// EndParticle updates it itself.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < SpriteParticleCount; i++) particles[i].Update();
        }

        /// <summary>
        /// Draws live particles in array order. Because EndParticle swaps the last particle into
        /// freed slots, this order is not the order they were spawned in.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < SpriteParticleCount; i++)
            {
                particles[i].Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Every overload follows the same pattern: if a slot is free, it starts the particle at
        /// index SpriteParticleCount and then grows the count. The overloads differ only in colours
        /// and rotation arguments. This one takes a single colour and no rotation.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            // When the pool is full (count 2000), the request is dropped without any signal to the
            // caller.
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }
        /// <summary>
        /// Two-colour variant without rotation.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color0, Color color1, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color0, color1, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }
        /// <summary>
        /// Three-colour variant without rotation; colorNode is passed straight through with the
        /// three colours.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color0, Color color1, Color color2, float colorNode, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color0, color1, color2, colorNode, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }
        /// <summary>
        /// Single-colour variant that adds angle, angular speed, angular acceleration and angular
        /// friction.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }
        /// <summary>
        /// Two-colour variant with the rotation arguments.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color0, Color color1, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color0, color1, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }
        /// <summary>
        /// Three-colour variant with colorNode and the rotation arguments.
        /// </summary>
        public static void InitializeParticle(ParticleShape particleShape, int lifeTime, Color color0, Color color1, Color color2, float colorNode, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            if (SpriteParticleCount < particles.Length)
            {
                particles[SpriteParticleCount].StartParticle(particleShape.SourceRectangle, particleShape.Origin, lifeTime, color0, color1, color2, colorNode, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
                SpriteParticleCount++;
            }
        }

        /// <summary>
        /// Removes the live particle at index by copying the last live particle's fields over it
        /// and shrinking the count, so removal costs the same wherever the particle sits. Example:
        /// with 5 live, ending index 1 copies slot 4 into slot 1 and leaves 4 live. Ending index 4
        /// copies slot 4 onto itself and just drops the count. The index must be live and the count
        /// above 0; with a count of 0 the read at SpriteParticleCount - 1 falls outside the array.
        /// </summary>
        public static void EndParticle(int index)
        {            
            // The copy goes field by field into the existing slot object. Any field left off this
            // list would keep the removed particle's value.
            particles[index].Acceleration = particles[SpriteParticleCount - 1].Acceleration;
            particles[index].AngularAcceleration = particles[SpriteParticleCount - 1].AngularAcceleration;
            particles[index].Angle = particles[SpriteParticleCount - 1].Angle;
            particles[index].AngularFriction = particles[SpriteParticleCount - 1].AngularFriction;
            particles[index].ColorNode = particles[SpriteParticleCount - 1].ColorNode;
            particles[index].ColorRate0 = particles[SpriteParticleCount - 1].ColorRate0;
            particles[index].ColorRate1 = particles[SpriteParticleCount - 1].ColorRate1;
            particles[index].DrawColor = particles[SpriteParticleCount - 1].DrawColor;
            particles[index].DrawColorVector = particles[SpriteParticleCount - 1].DrawColorVector;
            particles[index].Friction = particles[SpriteParticleCount - 1].Friction;
            particles[index].LayerDepth = particles[SpriteParticleCount - 1].LayerDepth;
            particles[index].LifeTimer = particles[SpriteParticleCount - 1].LifeTimer;
            particles[index].AngularSpeed = particles[SpriteParticleCount - 1].AngularSpeed;
            particles[index].Origin = particles[SpriteParticleCount - 1].Origin;
            particles[index].Position = particles[SpriteParticleCount - 1].Position;
            particles[index].RelativeAngle = particles[SpriteParticleCount - 1].RelativeAngle;
            particles[index].Scale = particles[SpriteParticleCount - 1].Scale;
            particles[index].ScaleRate = particles[SpriteParticleCount - 1].ScaleRate;
            particles[index].SourceRectangle = particles[SpriteParticleCount - 1].SourceRectangle;
            particles[index].Velocity = particles[SpriteParticleCount - 1].Velocity;
            
            // The former last slot now lies outside the live range and becomes the next slot
            // InitializeParticle fills.
            SpriteParticleCount--;
            
            // When index was the last live slot, it is now outside the range and is left alone.
            // Otherwise the particle just moved in gets its update for this frame, since an Update
            // loop in progress has already passed this index.
            if (index < SpriteParticleCount)
            {
                particles[index].Update();
            }
        }

        /// <summary>
        /// Copies the same field list as EndParticle from one slot to another. Unlike EndParticle,
        /// it leaves the live count unchanged and does not call Update.
        /// </summary>
        static void ReplaceParticle(int replaceeIndex, int replacerIndex)
        {
            particles[replaceeIndex].Acceleration = particles[replacerIndex].Acceleration;
            particles[replaceeIndex].AngularAcceleration = particles[replacerIndex].AngularAcceleration;
            particles[replaceeIndex].Angle = particles[replacerIndex].Angle;
            particles[replaceeIndex].AngularFriction = particles[replacerIndex].AngularFriction;
            particles[replaceeIndex].ColorNode = particles[replacerIndex].ColorNode;
            particles[replaceeIndex].ColorRate0 = particles[replacerIndex].ColorRate0;
            particles[replaceeIndex].ColorRate1 = particles[replacerIndex].ColorRate1;
            particles[replaceeIndex].DrawColor = particles[replacerIndex].DrawColor;
            particles[replaceeIndex].DrawColorVector = particles[replacerIndex].DrawColorVector;
            particles[replaceeIndex].Friction = particles[replacerIndex].Friction;
            particles[replaceeIndex].LayerDepth = particles[replacerIndex].LayerDepth;
            particles[replaceeIndex].LifeTimer = particles[replacerIndex].LifeTimer;
            particles[replaceeIndex].AngularSpeed = particles[replacerIndex].AngularSpeed;
            particles[replaceeIndex].Origin = particles[replacerIndex].Origin;
            particles[replaceeIndex].Position = particles[replacerIndex].Position;
            particles[replaceeIndex].RelativeAngle = particles[replacerIndex].RelativeAngle;
            particles[replaceeIndex].Scale = particles[replacerIndex].Scale;
            particles[replaceeIndex].ScaleRate = particles[replacerIndex].ScaleRate;
            particles[replaceeIndex].SourceRectangle = particles[replacerIndex].SourceRectangle;
            particles[replaceeIndex].Velocity = particles[replacerIndex].Velocity;
        }

        /// <summary>
        /// Only the count is reset. Old particle data stays in the slots until the next
        /// StartParticle overwrites it, and Update and Draw ignore it meanwhile.
        /// </summary>
        public static void ClearAll()
        {
            SpriteParticleCount = 0;
        }
    }
}
