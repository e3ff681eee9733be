/*
 * When chosen, this menu entry prepares the shared notify-and-go popup for the choosing player. It
 * sets the popup up with the GameOver menu state and a warning that the game will quit and unsaved
 * progress is lost.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    /// <summary>
    /// This is a menu option to intentionally ends the game.
    /// </summary>
    class BankruptcyMenu : MenuObject
    {
        public BankruptcyMenu(Vector2 position): base(position, MenuType.Normal)
        {
            Name = "Declare Bankruptcy";
            Description = "Quits the Game";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
            MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.GameOver, true, null);
            MenuObjectManager.notifyAndGoPopupMenu.Description = "Declare bankruptcy? The\n" +
            "game will quit and all\n" +
            "unsaved progress will\n" +
            "be lost";
        }
    }
}
