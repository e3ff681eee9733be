using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Base of every pooled world object: a sprite that moves by Velocity, Acceleration and
    /// Friction, turns by AngularSpeed and keeps a world-space, axis-aligned BoundingBox. Pools
    /// reuse an object through Initialize, so per-spawn state is reset there and InitializeEnd
    /// runs last for the subclass.
    /// </summary>
    class GameObject
    {
        public Texture2D Sprite;
        public Rectangle? SourceRectangle;

        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public Vector2 Origin;
        public Vector2 Scale = Vector2.One;

        public float Angle;
        public float AngularSpeed;
        public float LayerDepth;
        /// <summary>
        /// A fixed length taken off the velocity each frame along its direction, as for particles.
        /// </summary>
        public float Friction;

        public Color BlendColor = Color.White;
        public SpriteEffects SpriteEffect = SpriteEffects.None;

        public bool Active;

        public Rectangle BoundingBox;

        /// <summary>
        /// Pixel colours of each sprite sheet, read once and shared by every object that draws
        /// from it, for the per-pixel collision test.
        /// </summary>
        static Dictionary<Texture2D, Color[]> SpriteColors = new Dictionary<Texture2D, Color[]>();

        public GameObject(Texture2D sprite)
            : this(sprite, null) { }

        public GameObject(Texture2D sprite, Rectangle? sourceRectangle)
        {
            AssignSprite(sprite, sourceRectangle, false);
            UpdateBoundingBox();
        }

        #region Initialize

        public void Initialize(Vector2 position)
        {
            Active = true;
            Position = position;
            Velocity = Vector2.Zero;
            Angle = 0f;
            ResetSpawnState();
        }
        public void Initialize(Vector2 position, float angle)
        {
            Active = true;
            Position = position;
            Velocity = Vector2.Zero;
            Angle = angle;
            ResetSpawnState();
        }
        public void Initialize(Vector2 position, float angle, float speed)
        {
            Active = true;
            Position = position;
            Velocity = Game1.AngleToVector(speed, angle);
            Angle = angle;
            ResetSpawnState();
        }
        public void Initialize(Vector2 position, float angle, Vector2 velocity)
        {
            Active = true;
            Position = position;
            Velocity = velocity;
            Angle = angle;
            ResetSpawnState();
        }

        /// <summary>
        /// Origin, Sprite and SourceRectangle are kept: constructors and Player.Deploy set them.
        /// </summary>
        void ResetSpawnState()
        {
            Acceleration = Vector2.Zero;
            Scale = Vector2.One;
            Friction = 0f;
            AngularSpeed = 0f;
            BlendColor = Color.White;
            SpriteEffect = SpriteEffects.None;
            UpdateBoundingBox();
            InitializeEnd();
        }

        public virtual void InitializeEnd() { }

        #endregion

        public virtual void Update()
        {
            Position += Velocity;

            Velocity += Acceleration;

            if (Friction != 0 && Velocity.Length() > 0)
            {
                Vector2 v = Velocity;
                Velocity -= Friction * Velocity / Velocity.Length();
                // Friction stops the object rather than reversing it.
                if (v.X * Velocity.X < 0 || v.Y * Velocity.Y < 0) Velocity = Vector2.Zero;
            }

            Angle += AngularSpeed;

            UpdateBoundingBox();
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, SourceRectangle, BlendColor, Angle, Origin, Scale, SpriteEffect, LayerDepth);
        }

        public virtual void Destroy()
        {
            Deactivate();
        }

        public virtual void Deactivate()
        {
            Active = false;
        }

        /// <summary>
        /// Centres the origin on the new sprite rectangle. colorData reads the sheet's pixels now
        /// for objects that collide per pixel.
        /// </summary>
        public void AssignSprite(Texture2D sprite, Rectangle? sourceRectangle, bool colorData)
        {
            Sprite = sprite;
            SourceRectangle = sourceRectangle;
            Rectangle source = SpriteRectangle();
            Origin = new Vector2(source.Width / 2f, source.Height / 2f);
            if (colorData)
                GetColors(sprite);
        }

        public void SetPosition(Vector2 position)
        {
            Position = position;
            UpdateBoundingBox();
        }

        Rectangle SpriteRectangle()
        {
            if (SourceRectangle.HasValue)
                return SourceRectangle.Value;
            return new Rectangle(0, 0, Sprite.Width, Sprite.Height);
        }

        /// <summary>
        /// Maps the sprite rectangle (in its own pixels, 0,0 at its corner) into the world.
        /// </summary>
        Matrix Transform()
        {
            return Matrix.CreateTranslation(-Origin.X, -Origin.Y, 0f) *
                   Matrix.CreateScale(Scale.X, Scale.Y, 1f) *
                   Matrix.CreateRotationZ(Angle) *
                   Matrix.CreateTranslation(Position.X, Position.Y, 0f);
        }

        Vector2[] Corners()
        {
            Rectangle source = SpriteRectangle();
            Matrix transform = Transform();
            return new Vector2[]
            {
                Vector2.Transform(Vector2.Zero, transform),
                Vector2.Transform(new Vector2(source.Width, 0), transform),
                Vector2.Transform(new Vector2(source.Width, source.Height), transform),
                Vector2.Transform(new Vector2(0, source.Height), transform)
            };
        }

        public virtual void UpdateBoundingBox()
        {
            Vector2[] corners = Corners();
            Vector2 min = corners[0], max = corners[0];
            for (int i = 1; i < 4; i++)
            {
                min = Vector2.Min(min, corners[i]);
                max = Vector2.Max(max, corners[i]);
            }
            BoundingBox = new Rectangle((int)Math.Floor(min.X), (int)Math.Floor(min.Y), (int)Math.Ceiling(max.X - Math.Floor(min.X)), (int)Math.Ceiling(max.Y - Math.Floor(min.Y)));
        }

        #region Outside Room / View

        /// <summary>
        /// True when the box lies wholly outside the room grown by margin on each side; a negative
        /// margin shrinks the room instead.
        /// </summary>
        public bool OutsideRoom(float margin)
        {
            return OutsideArea(0, 0, Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight, margin);
        }
        public bool OutsideRoom(bool border)
        {
            return OutsideRoom(border ? Stage.RoomBorderWidth : 0f);
        }

        /// <summary>
        /// The same test against the camera's view.
        /// </summary>
        public bool OutsideView(float margin)
        {
            return OutsideArea(Camera.Position.X - Camera.HalfViewWidth, Camera.Position.Y - Camera.HalfViewHeight,
                               Camera.Position.X + Camera.HalfViewWidth, Camera.Position.Y + Camera.HalfViewHeight, margin);
        }
        public bool OutsideView(bool border)
        {
            return OutsideView(border ? Camera.ViewBorderWidth : 0f);
        }

        bool OutsideArea(float left, float top, float right, float bottom, float margin)
        {
            return BoundingBox.Right < left - margin || BoundingBox.Left > right + margin ||
                   BoundingBox.Bottom < top - margin || BoundingBox.Top > bottom + margin;
        }

        #endregion

        #region Collision

        static Color[] GetColors(Texture2D sprite)
        {
            Color[] colors;
            if (!SpriteColors.TryGetValue(sprite, out colors))
            {
                colors = new Color[sprite.Width * sprite.Height];
                sprite.GetData(colors);
                SpriteColors[sprite] = colors;
            }
            return colors;
        }

        /// <summary>
        /// True when an opaque pixel of this sprite covers an opaque pixel of the other, both drawn
        /// rotated and scaled as Draw shows them. Each pixel of the smaller sprite is mapped into
        /// the other's sprite rectangle.
        /// </summary>
        public bool IntersectPixels(GameObject other)
        {
            Rectangle sourceA = SpriteRectangle();
            Rectangle sourceB = other.SpriteRectangle();
            // The test is the same either way round; walking the smaller sprite is cheaper.
            if (sourceA.Width * sourceA.Height > sourceB.Width * sourceB.Height)
                return other.IntersectPixels(this);
            Color[] colorsA = GetColors(Sprite);
            Color[] colorsB = GetColors(other.Sprite);
            int widthA = Sprite.Width, widthB = other.Sprite.Width;

            Matrix aToB = Transform() * Matrix.Invert(other.Transform());
            Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, aToB);
            Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, aToB);
            Vector2 rowStart = Vector2.Transform(new Vector2(0.5f), aToB);

            for (int y = 0; y < sourceA.Height; y++)
            {
                Vector2 pos = rowStart;
                for (int x = 0; x < sourceA.Width; x++)
                {
                    int xB = (int)Math.Floor(pos.X);
                    int yB = (int)Math.Floor(pos.Y);
                    if (xB >= 0 && xB < sourceB.Width && yB >= 0 && yB < sourceB.Height)
                    {
                        if (colorsA[(sourceA.X + x) + (sourceA.Y + y) * widthA].A != 0 &&
                            colorsB[(sourceB.X + xB) + (sourceB.Y + yB) * widthB].A != 0)
                            return true;
                    }
                    pos += stepX;
                }
                rowStart += stepY;
            }
            return false;
        }

        /// <summary>
        /// Overlap of the two rotated, scaled sprite rectangles, by separating axes: the boxes
        /// miss only when some edge direction of either one separates their corners.
        /// </summary>
        public bool IntersectTransformedBBoxes(GameObject other)
        {
            Vector2[] a = Corners();
            Vector2[] b = other.Corners();
            Vector2[] axes = { a[1] - a[0], a[3] - a[0], b[1] - b[0], b[3] - b[0] };

            foreach (Vector2 axis in axes)
            {
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                for (int i = 0; i < 4; i++)
                {
                    float pA = Vector2.Dot(a[i], axis);
                    float pB = Vector2.Dot(b[i], axis);
                    minA = Math.Min(minA, pA); maxA = Math.Max(maxA, pA);
                    minB = Math.Min(minB, pB); maxB = Math.Max(maxB, pB);
                }
                if (maxA < minB || maxB < minA)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
