/*
 * Holds the game's sprite fonts in shared static fields so any drawing code can reach them once
 * Load has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class FontManager
    {
        public static SpriteFont HUDFont;
        public static SpriteFont MenuNormalFont;
        public static SpriteFont MenuPopupFont;
        public static SpriteFont ChopperSelectionFont;
        public static SpriteFont MedalFont;

        public static void Initialize()
        {
        }

        /// <summary>
        /// Every field stays null until this runs; asset names are resolved by the ContentManager
        /// relative to its root directory, and a missing asset makes Load throw.
        /// </summary>
        public static void Load(ContentManager content)
        {
            HUDFont = content.Load<SpriteFont>("Fonts/HUDFont");
            MenuNormalFont = content.Load<SpriteFont>("Fonts/menuNormal");
            MenuPopupFont = content.Load<SpriteFont>("Fonts/menuPopup");
            ChopperSelectionFont = content.Load<SpriteFont>("Fonts/chopperSelect");
            MedalFont = content.Load<SpriteFont>("Fonts/medalFont");
        }
    }
}
