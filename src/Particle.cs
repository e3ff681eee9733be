/*
 * Holds one particle's motion, rotation, scale and colour fade, advanced once per Update and drawn
 * from a texture sheet shared by all particles. A StartParticle overload sets it up: those taking
 * two or three colours go through ColorStarter for per-tick colour rates, and every overload ends
 * in BaseStarter for position, motion and scale. Overloads without angle arguments point the
 * sprite along its velocity each tick, while those with them spin it freely. Update ends the
 * particle through ParticleManager.EndParticle with its PartIndex when LifeTimer reaches zero or a
 * scale component drops to zero or below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class Particle
    {
        public Texture2D ParticleSheet;

        public Rectangle SourceRectangle;

        /// <summary>
        /// Per-tick RGBA change applied while LifeTimer is above ColorNode; a value of zero means
        /// no colour change.
        /// </summary>
        public Vector4 ColorRate0;
        /// <summary>
        /// Per-tick RGBA change applied once LifeTimer is at or below ColorNode.
        /// </summary>
        public Vector4 ColorRate1;
        /// <summary>
        /// Float copy of the colour, so fractional per-tick steps add up; DrawColor takes its
        /// truncated byte values.
        /// </summary>
        public Vector4 DrawColorVector;

        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public Vector2 Origin;
        public Vector2 Scale;
        public Vector2 ScaleRate;

        public Color DrawColor;

        public float Angle;
        public float LayerDepth;
        /// <summary>
        /// Speed removed each tick along the direction of motion.
        /// </summary>
        public float Friction;

        public float AngularSpeed;
        public float AngularAcceleration;
        public float AngularFriction;

        /// <summary>
        /// Updates left; the particle ends on the update that brings this to 0. It starts at -1
        /// before any StartParticle call.
        /// </summary>
        public int LifeTimer;
        public int PartIndex;
        /// <summary>
        /// LifeTimer value at which a three-colour fade switches from ColorRate0 to ColorRate1; it
        /// is -1 for two-colour fades, a value LifeTimer never reaches while alive.
        /// </summary>
        public int ColorNode;

        public bool RelativeAngle;

        #region Constructor

        public Particle(int partIndex)
        {
            this.PartIndex = partIndex;
            this.LifeTimer = -1;
            this.Scale = new Vector2(1.0f);
            // Every particle draws from the single texture in ParticleManager.ParticleTextures.
            this.ParticleSheet = ParticleManager.ParticleTextures;
        }

        #endregion


        #region Start Methods

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            // A single colour sets both rates to zero, so Update never changes DrawColor and
            // ColorNode plays no part.
            DrawColor = color;

            ColorRate0 = Vector4.Zero;
            ColorRate1 = Vector4.Zero;

            RelativeAngle = true;

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
        }

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color0, Color color1, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            RelativeAngle = true;

            ColorStarter(color0, color1, lifeTime);

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
        }

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color0, Color color1, Color color2, float colorNode, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            RelativeAngle = true;

            ColorStarter(color0, color1, color2, colorNode, lifeTime);

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);
        }

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            RelativeAngle = false;

            DrawColor = color;

            ColorRate0 = Vector4.Zero;
            ColorRate1 = Vector4.Zero;

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
        }

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color0, Color color1, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            RelativeAngle = false;

            ColorStarter(color0, color1, lifeTime);

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
        }

        public void StartParticle(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Color color0, Color color1, Color color2, float colorNode, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            RelativeAngle = false;

            ColorStarter(color0, color1, color2, colorNode, lifeTime);

            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, angle, angularSpeed, angularAcceleration, angularFriction, scale, scaleRate);
        }

        private void BaseStarter(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, Vector2 scale, Vector2 scaleRate)
        {
            SourceRectangle = sourceRectangle;

            Origin = origin;

            LifeTimer = lifeTime;

            Position = position;

            LayerDepth = layerDepth;

            Velocity = velocity;

            Acceleration = acceleration;

            Friction = friction;

            Scale = scale;

            ScaleRate = scaleRate;

            // The default heading follows the velocity; the angular overload overwrites it
            // afterwards.
            Angle = Game1.VectorToAngle(Velocity);
        }

        private void BaseStarter(Rectangle sourceRectangle, Vector2 origin, int lifeTime, Vector2 position, float layerDepth, Vector2 velocity, Vector2 acceleration, float friction, float angle, float angularSpeed, float angularAcceleration, float angularFriction, Vector2 scale, Vector2 scaleRate)
        {
            // Runs the basic setup first because it sets Angle from velocity, and the explicit
            // angle below must overwrite that.
            BaseStarter(sourceRectangle, origin, lifeTime, position, layerDepth, velocity, acceleration, friction, scale, scaleRate);

            Angle = angle;

            AngularSpeed = angularSpeed;

            AngularAcceleration = angularAcceleration;

            AngularFriction = angularFriction;
        }

        private void ColorStarter(Color color0, Color color1, int lifeTime)
        {
            DrawColor = color0;
            DrawColorVector.W = color0.A;
            DrawColorVector.X = color0.R;
            DrawColorVector.Y = color0.G;
            DrawColorVector.Z = color0.B;

            ColorNode = -1;

            // The change is spread over the whole life; for example, alpha 255 to 0 over 100 ticks
            // gives -2.55 per tick.
            ColorRate0.W = (float)(color1.A - color0.A) / lifeTime;
            ColorRate0.X = (float)(color1.R - color0.R) / lifeTime;
            ColorRate0.Y = (float)(color1.G - color0.G) / lifeTime;
            ColorRate0.Z = (float)(color1.B - color0.B) / lifeTime;

            ColorRate1 = Vector4.Zero;
        }

        private void ColorStarter(Color color0, Color color1, Color color2, float colorNode, int lifeTime)
        {
            DrawColor = color0;
            DrawColorVector.W = color0.A;
            DrawColorVector.X = color0.R;
            DrawColorVector.Y = color0.G;
            DrawColorVector.Z = color0.B;

            // Length of the first segment in ticks; for example, lifeTime 100 and colorNode 0.25
            // give 25.
            ColorNode = (int)(colorNode * lifeTime);

            ColorRate0.W = (float)(color1.A - color0.A) / ColorNode;
            ColorRate0.X = (float)(color1.R - color0.R) / ColorNode;
            ColorRate0.Y = (float)(color1.G - color0.G) / ColorNode;
            ColorRate0.Z = (float)(color1.B - color0.B) / ColorNode;

            // Reused as the switch point: 100 - 25 = 75, so LifeTimer 100 to 76 (25 updates) uses
            // ColorRate0 and 75 to 1 (75 updates) uses ColorRate1. Both segment lengths are
            // divisors, so each must be nonzero for the rates to be finite.
            ColorNode = lifeTime - ColorNode;

            ColorRate1.W = (float)(color2.A - color1.A) / ColorNode;
            ColorRate1.X = (float)(color2.R - color1.R) / ColorNode;
            ColorRate1.Y = (float)(color2.G - color1.G) / ColorNode;
            ColorRate1.Z = (float)(color2.B - color1.B) / ColorNode;
        }

        #endregion

        #region Update

        public void Update()
        {
            //Alpha stuff
            if (LifeTimer <= ColorNode)
            {
                if (ColorRate1 != Vector4.Zero)
                {
                    DrawColorVector += ColorRate1;
                    DrawColor.R = (byte)DrawColorVector.X;
                    DrawColor.G = (byte)DrawColorVector.Y;
                    DrawColor.B = (byte)DrawColorVector.Z;
                    DrawColor.A = (byte)DrawColorVector.W;
                }
            }
            else
            {
                if (ColorRate0 != Vector4.Zero)
                {
                    DrawColorVector += ColorRate0;
                    DrawColor.R = (byte)DrawColorVector.X;
                    DrawColor.G = (byte)DrawColorVector.Y;
                    DrawColor.B = (byte)DrawColorVector.Z;
                    DrawColor.A = (byte)DrawColorVector.W;
                }
            }

            #region No Shear Forces


            #region Position

            // Moves with the velocity from before this tick's acceleration and friction.
            Position += Velocity;

            #endregion

            #region Velocity + Acceleration

            Velocity += Acceleration;

            #endregion

            #region Friction

            // Friction removes a fixed amount along the direction of motion. If that flips the
            // sign of either component, as when (0.5, 0) with friction 1 becomes (-0.5, 0), the
            // velocity is set to zero instead of reversing.
            if (Velocity.Length() > 0)
            {
                Vector2 v = Velocity;
                Velocity -= Friction * Velocity / Velocity.Length();
                if (v.X * Velocity.X < 0 || v.Y * Velocity.Y < 0) Velocity = Vector2.Zero;
            }

            #endregion

            #endregion

            #region Angle

            if (RelativeAngle) Angle = Game1.VectorToAngle(Velocity);
            else
            {
                Angle += AngularSpeed;
                AngularSpeed += AngularAcceleration;

                // Angular friction pulls the spin toward zero from either side and stops at zero
                // rather than crossing it.
                if (AngularSpeed > 0)
                {
                    AngularSpeed -= AngularFriction;
                    if (AngularSpeed < 0) AngularSpeed = 0;
                }
                else if (AngularSpeed < 0)
                {
                    AngularSpeed += AngularFriction;
                    if (AngularSpeed > 0) AngularSpeed = 0;
                }
            }

            #endregion


            #region Life + Change Scale

            // A particle started with lifeTime n gets n updates before it ends.
            LifeTimer--;

            if (LifeTimer == 0)
            {
                ParticleManager.EndParticle(PartIndex);
                // Returns so that an ended particle's scale is left unchanged.
                return;
            }
            else
            {
                Scale += ScaleRate;
                // A shrinking scale can end the particle before its lifetime runs out.
                if (Scale.X <= 0 || Scale.Y <= 0)
                    ParticleManager.EndParticle(PartIndex);
            }

            #endregion
        }


        #endregion


        #region Draw

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.ParticleSheet, this.Position, this.SourceRectangle, this.DrawColor, this.Angle, this.Origin, this.Scale, SpriteEffects.None, this.LayerDepth);
        }

        #endregion


    }
}
