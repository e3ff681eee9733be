/*
 * Menu entry for versus mode that prints its description at MenuObjectManager.HelpPosition only
 * while highlighted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class VersusHelp : MenuObject
    {
        public VersusHelp(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Versus";
            Description = "Challenge local players.\nLast one standing wins.\n\nPlayers have infinite gun ammo,\nbut can only pick up ammo for\none special weapon at a time.\n\nAuto-aim disabled.";
        }
        /// <summary>
        /// Left empty without calling base.Select1, so choosing this entry does nothing.
        /// </summary>
        public override void Select1()
        {
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (Highlighted)
            spriteBatch.DrawString(FontManager.MenuPopupFont,
                Description,
                MenuObjectManager.HelpPosition,
                Color.White);
        }
    }
}
