/*
 * These two menu entries give instructions. HelpMenu switches the choosing player to the Help menu
 * state. BossRushHelp only shows its description at the shared help position while it is
 * highlighted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    /// <summary>
    /// These menu options are about getting some info/instruction about the game.
    /// </summary>
    public class HelpMenu : MenuObject
    {
        public HelpMenu(Vector2 position): base(position, MenuType.Normal)
        {
            Name = "Help";
            Description = "Instructions on how to play";
        }
        
        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Help, playerIndex);
        }
    }

    /// <summary>
    /// This entry is for information only. Select1 is overridden with an empty body, so
    /// base.Select1 never runs for it.
    /// </summary>
    class BossRushHelp : MenuObject
    {
        public BossRushHelp(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Boss Rush";
            Description = "Destroy all the bosses in a row.\n" +
                "Aim for the fastest time.\n\n" +
                "Armor, fuel and ammo are replenished\n" +
                "between boss battles.\n\n" +
                "Only available once the campaign\n" +
                "has been completed.";
        }

        public override void Select1()
        {
            //nothing happen if players choose this option
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // The text draws only while the entry is highlighted, so moving off it hides the
            // explanation.
            if (Highlighted)
                spriteBatch.DrawString(FontManager.MenuPopupFont, Description,
                    MenuObjectManager.HelpPosition, Color.White);
        }
    }
}
