/*
 * A centred popup that asks before leaving a game in progress. Confirming ends the game and
 * highlights the first entry of the menu for the mode that was being played. Cancelling only
 * closes the popup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    public class QuitConfirmMenu : MenuObject
    {
        public QuitConfirmMenu() : 
            base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Confirm Quit";
            Description = "Quit the game? Unsaved\nprogress will be lost.";
        }

        public override void Select1()
        {
            base.Select1();

            // The mode is recorded before QuitGame runs, so the type checks below see the stage
            // being left. Any stage type not listed keeps 0, and no menu entry is highlighted for
            // it.
            int state = 0;

            if (Game1.CurrentStage is ArcadeStage)
                state = 1;
            else if (Game1.CurrentStage is BossRushStage)
                state = 2;
            else if (Game1.CurrentStage is VsStage)
                state = 3;

            Game1.QuitGame(0, false, true);

            switch (state)
            {
                case 1:
                    // Index 0 highlights the first entry of the matching mode's menu.
                    MenuObjectManager.Highlight(MenuObjectManager.arcadeMenu, 0);
                    break;
                case 2:
                    MenuObjectManager.Highlight(MenuObjectManager.bossRushMenu, 0);
                    break;
                case 3:
                    MenuObjectManager.Highlight(MenuObjectManager.vsMenu, 0);
                    break;
            }
        }

        public override void Select2()
        {
            base.Select2();

            Deactivate();
        }

    }
}
