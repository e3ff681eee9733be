/*
 * A menu entry for arcade mode whose selection does nothing. While highlighted, it prints its
 * rules text at the menu system's shared help position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class ArcadeHelp : MenuObject
    {
        public ArcadeHelp(Vector2 position) :
            base(position, MenuType.Normal)
        {
            Name = "Arcade";
            Description = "Go for the highest score.\n3 lives/player, 3 bombs/life.\n\n" +
            "Build your score multiplier up to\nx5 by destroying the same type of\nenemy as was previously destroyed.\n\n" +
            "Keep your multiplier at x5 by not\ndestroying the same type of enemy\nas was previously destroyed.";
        }
        public override void Select1()
        {
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // The description is drawn only for the highlighted entry, so only one help text shows
            // at a time.
            if (this.Highlighted)
                spriteBatch.DrawString(FontManager.MenuPopupFont, this.Description, MenuObjectManager.HelpPosition, Color.White);
        }
    }

}
