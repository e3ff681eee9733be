/*
 * A help menu entry whose selection does nothing; its description text is drawn only while the
 * entry is highlighted.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    class CampaignHelp : MenuObject
    {
        public CampaignHelp(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Campaign";
            Description = "Destroy all the enemy bases on the\nmap to reveal the boss. Destroy the\nboss to proceed to the next map.\n\nReturn to your mobile base to repair,\nrefuel, and equip your squad.\n\nYour base will protect you from\nenemy squads but will be damaged\nif it gets close to enemy bases.\n\nGame saves at start of each map.\nAdjust difficulty in options.";
        }
        /// <summary>
        /// Empty and without a base call, so choosing this entry has no effect of its own.
        /// </summary>
        public override void Select1()
        {
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Drawn with the popup font at the shared MenuObjectManager.HelpPosition, after the
            // base entry is drawn.
            if (Highlighted)
                spriteBatch.DrawString(FontManager.MenuPopupFont, Description, MenuObjectManager.HelpPosition, Color.White);
        }
    }
}
