/*
 * Animates one burst of a flamethrower-style projectile. It starts at 0.1 scale, grows by a
 * ScaleRate set by its creator, fades from white toward dark once past scale 1, and deactivates
 * past 1.5. Launch also emits a fast puff of smoke along the firing angle. Draw builds its colour
 * from Whiteness and Opacity instead of using the base drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PlayerFlame : PlayerProjectile
    {
        /// <summary>
        /// Growth per frame, supplied by the code that fires the flame. Scale starts at 0.1 on each
        /// launch.
        /// </summary>
        public Vector2 ScaleRate;

        int Opacity = 255;
        int Whiteness = 255;

        public PlayerFlame()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(128, 224, 64, 32))
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            Scale = new Vector2(0.1f);

            Opacity = 255;
            Whiteness = 255;

            // A random vertical flip keeps consecutive flames from looking identical.
            if (Game1.random.Next(2) == 0)
                SpriteEffect = SpriteEffects.FlipVertically;

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, Game1.random.Next(36, 43),
                Color.White, Color.Gray, Game1.ColorClear,
                0.5f,
                Position,
                LayerDepth,
                Game1.AngleToVector(Game1.RandomBetween(15f, 17f), Angle + MathHelper.ToRadians(Game1.RandomBetween(-3, 3))), Vector2.Zero,
                0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-3, 3)), 0, 0,
                new Vector2(0.05f), new Vector2(0.01f));
        }

        public override void Update()
        {
            base.Update();

            Scale += ScaleRate;

            if (Scale.X > 1.5f)
            {
                //deactivate
                Active = false;
            }
            else if (Scale.X > 1)
            {
                if (Whiteness > 0)
                {
                    // Opacity tracks the darkening. At 255 to 243 it drops from 255 to 12 and then
                    // rises as Whiteness falls, up to 224 at 31. Below 31 (255/8 in integers) it
                    // becomes Whiteness*7: 27 gives 189, 15 gives 105, 3 gives 21 and 0 gives 0.
                    Whiteness -= 12;

                    if (Whiteness < 0)
                        Whiteness = 0;

                    if (Whiteness > 255 / 8)
                        Opacity = 255 - Whiteness;
                    else
                        Opacity = Whiteness * 7;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, SourceRectangle,
                new Color(Whiteness, Whiteness, Whiteness, Opacity),
                Angle, Origin, Scale, SpriteEffect, LayerDepth);
        }
    }
}
