/*
 * Keeps one static set of terrain textures and scattered decoration sprites for four environments,
 * and draws them beneath the play area. Load must run first: it loads every texture and cuts each
 * decoration sheet into source rectangles. SetEnvironment then picks the current background,
 * decoration sheet and rectangle set. RandomizeBackgroundElements reads that environment and the
 * size of Game1.CurrentStage to fill a shared element array. Draw tiles the background across the
 * camera view and, once elements exist, draws them over it. All state is static, so every caller
 * shares one environment at a time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;


namespace ChopperStormV1_5
{
    class BackgroundManager
    {
        /// <summary>
        /// Starts as Arctic, but CurrentBackground and CurrentElementTexture stay unset until
        /// SetEnvironment runs, so that call must come before Draw.
        /// </summary>
        public static BackgroundManager.Environment environment = BackgroundManager.Environment.Arctic;
        public static Texture2D CurrentBackground, CurrentElementTexture;
        public static Texture2D DesertBackground, GrasslandBackground, GrasslandBackgroundElements, DesertBackgroundElements,
                                 JungleBackground, JungleBackgroundElements, JungleMapBackground,
                                 VictoryScreen,
                                 ArcticBackground, ArcticBackgroundElements;
        /// <summary>
        /// Array lengths set how many decoration variants each environment picks from.
        /// LegitimateElementRectangles is never allocated; SetEnvironment or
        /// RandomizeBackgroundElements points it at one of the four arrays.
        /// </summary>
        static Rectangle[] DesertElementRectangles = new Rectangle[22], GrasslandElementRectangles = new Rectangle[6], JungleElementRectangles = new Rectangle[1], ArcticElementRectangles = new Rectangle[21], LegitimateElementRectangles;
        /// <summary>
        /// One scattered decoration, randomized once per stage and reused every frame.
        /// </summary>
        struct BackgroundElement
        {
            public Vector2 Position;
            public Rectangle SourceRectangle;
            public float Angle;
            public Vector2 Scale;
            public SpriteEffects SpriteEffect;
            /// <summary>
            /// Pixel offset of the drop shadow, applied this far left and the same distance down.
            /// </summary>
            public float ShadowHeight;
            public float LayerDepth;
        }
        /// <summary>
        /// Fixed pool reused across stages, of which only the first ElementsToUse slots are
        /// meaningful. The computed count must stay at or below 15000 or the fill loop runs past
        /// the end. Its length also sets the depth step between elements.
        /// </summary>
        static BackgroundElement[] backgroundElements = new BackgroundElement[15000];
        /// <summary>
        /// Stays false until RandomizeBackgroundElements first runs, so before then Draw shows only
        /// the tiled background; nothing here sets it back to false.
        /// </summary>
        public static bool BackgroundElementsOn;
        static int ElementsToUse;

        public static void Load(ContentManager content)
        {
            DesertBackground = content.Load<Texture2D>("Backgrounds/DesertBackground");
            GrasslandBackground = content.Load<Texture2D>("Backgrounds/GrasslandBackground");
            GrasslandBackgroundElements = content.Load<Texture2D>("Backgrounds/GrasslandBackgroundElements");
            DesertBackgroundElements = content.Load<Texture2D>("Backgrounds/DesertBackgroundElements");
            JungleBackground = content.Load<Texture2D>("Backgrounds/JungleBackground");
            JungleBackgroundElements = content.Load<Texture2D>("Backgrounds/JungleBackgroundElements");
            JungleMapBackground = content.Load<Texture2D>("Backgrounds/JungleMapBackground");
            ArcticBackground = content.Load<Texture2D>("Backgrounds/ArcticBackground");
            ArcticBackgroundElements = content.Load<Texture2D>("Backgrounds/ArcticBackgroundElements");
            VictoryScreen = content.Load<Texture2D>("Backgrounds/VictoryScreen");

            // Sheets are read as a grid of 32-pixel cells, eight per row. Desert index 9 gives
            // column 9 % 8 = 1 and row 9 / 8 = 1, so rectangle (32, 32, 32, 32); the 22 cells fill
            // rows 0 to 2.
            for (int i = 0; i < DesertElementRectangles.Length; i++)
                DesertElementRectangles[i] = new Rectangle(32 * (i % 8), 32 * (i / 8), 32, 32);
            // Grassland cells all come from the third row (y = 64), so index 5 gives (160, 64, 32,
            // 32).
            for (int i = 0; i < GrasslandElementRectangles.Length; i++)
                GrasslandElementRectangles[i] = new Rectangle(32 * (i % 8), 64, 32, 32);
            // The jungle sheet uses 64-pixel cells four per row; with one entry only (0, 0, 64,
            // 64) is built.
            for (int i = 0; i < JungleElementRectangles.Length; i++)
                JungleElementRectangles[i] = new Rectangle(64 * (i % 4), 64 * (i / 4), 64, 64);
            for (int i = 0; i < ArcticElementRectangles.Length; i++)
                ArcticElementRectangles[i] = new Rectangle(32 * (i % 8), 32 * (i / 8), 32, 32);
        }
        public static void SetEnvironment(BackgroundManager.Environment climate)
        {
            environment = climate;
            // A value with no case falls to default and keeps whatever textures and rectangles
            // were set before.
            switch (environment)
            {
                case Environment.Desert:
                    CurrentBackground = DesertBackground;
                    CurrentElementTexture = DesertBackgroundElements;
                    LegitimateElementRectangles = DesertElementRectangles;
                    break;
                case Environment.Jungle:
                    CurrentBackground = JungleBackground;
                    CurrentElementTexture = JungleBackgroundElements;
                    LegitimateElementRectangles = JungleElementRectangles;
                    break;
                case Environment.Grassland:
                    CurrentBackground = GrasslandBackground;
                    CurrentElementTexture = GrasslandBackgroundElements;
                    LegitimateElementRectangles = GrasslandElementRectangles;
                    break;
                case Environment.Arctic:
                    CurrentBackground = ArcticBackground;
                    CurrentElementTexture = ArcticBackgroundElements;
                    LegitimateElementRectangles = ArcticElementRectangles;
                    break;
                default:
                    break;
            }
        }
        public static void RandomizeBackgroundElements()
        {
            BackgroundElementsOn = true;
            float Area = Game1.CurrentStage.RoomWidth * Game1.CurrentStage.RoomHeight;
            switch (environment)
            {
                case Environment.Desert:
                    // Example: a 4096 by 4096 room has area 16,777,216, which divided by 65,536 is
                    // 256, doubled to 512 desert elements. Arctic allows one element per 512 by
                    // 512, so the same room gets 64.
                    ElementsToUse = (int)(2 * Area / (256 * 256));
                    LegitimateElementRectangles = DesertElementRectangles;
                    break;
                case Environment.Grassland:
                    ElementsToUse = (int)(2 * Area / (256 * 256));
                    LegitimateElementRectangles = GrasslandElementRectangles;
                    break;
                case Environment.Jungle:
                    ElementsToUse = (int)(Area / (256 * 256));
                    LegitimateElementRectangles = JungleElementRectangles;
                    break;
                case Environment.Arctic:
                    ElementsToUse = (int)(Area / (512 * 512));
                    LegitimateElementRectangles = ArcticElementRectangles;
                    break;
                default:
                    break;
            }
            // Each slot gets a random position anywhere in the room, a random variant and
            // rotation, and a separate scale between 0.8 and 1.2 on each axis.
            for (int i = 0; i < ElementsToUse; i++)
            {
                backgroundElements[i].Position = new Vector2(Game1.RandomBetween(0, Game1.CurrentStage.RoomWidth), Game1.RandomBetween(0, Game1.CurrentStage.RoomHeight));
                backgroundElements[i].SourceRectangle = LegitimateElementRectangles[Game1.random.Next(LegitimateElementRectangles.Length)];
                backgroundElements[i].Angle = Game1.RandomBetween(0, MathHelper.TwoPi);
                backgroundElements[i].Scale = new Vector2(Game1.RandomBetween(0.8f, 1.2f), Game1.RandomBetween(0.8f, 1.2f));
                // Depth rises by 0.05 / 15000 per slot, so each element gets its own depth within
                // a 0.05 band: slot 1000 gets 0.9449 + 0.00333 = 0.94823. Jungle uses a band 0.1
                // lower, from 0.8449 to below 0.8949.
                if (environment == Environment.Jungle)
                    backgroundElements[i].LayerDepth = 0.8449f + 0.05f * ((float)i / backgroundElements.Length);
                else
                    backgroundElements[i].LayerDepth = 0.9449f + 0.05f * ((float)i / backgroundElements.Length);
                // Next(2) returns 0 or 1, so about half the elements are mirrored.
                if (Game1.random.Next(2) == 0)
                    backgroundElements[i].SpriteEffect = SpriteEffects.FlipHorizontally;
                else
                    backgroundElements[i].SpriteEffect = SpriteEffects.None;

                // Jungle decorations cast shadows offset by 16 pixels; the other environments use
                // 3.
                switch (environment)
                {
                    case Environment.Desert:
                        backgroundElements[i].ShadowHeight = 3;
                        break;
                    case Environment.Grassland:
                        backgroundElements[i].ShadowHeight = 3;
                        break;
                    case Environment.Jungle:
                        backgroundElements[i].ShadowHeight = 16;
                        break;
                    case Environment.Arctic:
                        backgroundElements[i].ShadowHeight = 3;
                        break;
                    default:
                        break;
                }
            }
        }
        public static void Draw(SpriteBatch spriteBatch)
        {
            // While the game is in the Map state the jungle swaps to its map texture. This check
            // runs every frame, so the texture follows state changes.
            if (environment == Environment.Jungle)
            {
                if (Game1.gameState == Game1.GameState.Map)
                    CurrentBackground = JungleMapBackground;
                else
                    CurrentBackground = JungleBackground;
            }
            // Starts one partial tile left of the view, so tiles line up on world multiples of the
            // texture width. Example: a view left edge at world x 1000 with a 512-wide texture
            // gives 1000 % 512 = 488. x starts at -488, and tiles land at world 512, 1024 and
            // onward until x passes the view width.
            for (float x = -((Camera.Position.X - Camera.HalfViewWidth) % CurrentBackground.Width);
                   x < Camera.ViewWidth;
                   x += CurrentBackground.Width)
            {
                // Same alignment vertically, using the view's top edge and the texture height.
                for (float y = -((Camera.Position.Y - Camera.HalfViewHeight) % CurrentBackground.Height);
                    y < Camera.ViewHeight;
                    y += CurrentBackground.Height)
                {

                    // The screen offset x, y is turned back into a world position from the
                    // camera's top-left corner. Depth 1 is the end of the range; every element
                    // depth is smaller.
                    spriteBatch.Draw(
                        CurrentBackground,
                        Camera.Position - new Vector2(Camera.HalfViewWidth, Camera.HalfViewHeight) + new Vector2(x, y),
                        null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                }
            }
            if (BackgroundElementsOn)
                DrawBackgroundElements(spriteBatch, CurrentElementTexture);
        }
        public static void DrawBackgroundElements(SpriteBatch spriteBatch, Texture2D backgroundElementTexture)
        {
            for (int i = 0; i < ElementsToUse; i++)
            {
                // Grassland elements get no shadow. Elsewhere the shadow copy is drawn first,
                // offset left and down by ShadowHeight in Game1.ColorShadow, at a depth half a
                // step (0.5 / 15000) past its element.
                if (environment != Environment.Grassland)
                    spriteBatch.Draw(backgroundElementTexture, backgroundElements[i].Position + new Vector2(-backgroundElements[i].ShadowHeight, backgroundElements[i].ShadowHeight), backgroundElements[i].SourceRectangle, Game1.ColorShadow, backgroundElements[i].Angle, Vector2.Zero, backgroundElements[i].Scale, backgroundElements[i].SpriteEffect, (backgroundElements[i].LayerDepth + 0.5f / backgroundElements.Length));
                // Origin is Vector2.Zero, so rotation and scale pivot on the sprite's top-left
                // corner.
                spriteBatch.Draw(backgroundElementTexture, backgroundElements[i].Position, backgroundElements[i].SourceRectangle, Color.White, backgroundElements[i].Angle, Vector2.Zero, backgroundElements[i].Scale, backgroundElements[i].SpriteEffect, backgroundElements[i].LayerDepth);
            }
        }
        public enum Environment
        {
            Desert,
            Jungle,
            Grassland,
            Arctic
        }
    }
}
