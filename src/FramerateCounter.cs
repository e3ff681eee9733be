/*
 * Measures frames per second by counting Draw calls against game time added up in Update, then
 * draws the last full second's count as a shadowed number. All state is static, so the constructor
 * only sets the shared position and font, and any new instance replaces them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    public class FramerateCounter
    {
        static SpriteFont spriteFont;
        static Vector2 Position;

        static int frameRate = 0;
        static int frameCounter = 0;
        static TimeSpan elapsedTime = TimeSpan.Zero;

        public FramerateCounter(Vector2 position, SpriteFont font)
        {
            Position = position;
            spriteFont = font;
        }

        public static void Update(GameTime gameTime)
        {

            elapsedTime += gameTime.ElapsedGameTime;

            // Uses a strict greater-than and subtracts exactly one second, so the leftover time
            // carries into the next measuring window.
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public static void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Counts draws, not updates, so the figure shows rendered frames per second.
            frameCounter++;

            // Caps the shown value at four digits.
            if (frameRate > 9999)
                frameRate = 9999;

            // Black copy one pixel right and down, drawn first as a shadow under the white.
            Game1.DrawInteger(spriteBatch, spriteFont, frameRate, Position + Vector2.One, Game1.FontAlignment.Center, Color.Black);
            Game1.DrawInteger(spriteBatch, spriteFont, frameRate, Position, Game1.FontAlignment.Center, Color.White);
        }
    }
}
