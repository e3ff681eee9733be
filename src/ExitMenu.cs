/*
 * A menu entry that sends the player to the advertisement menu in trial mode and otherwise exits
 * the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    class ExitMenu : MenuObject
    {
        /// <summary>
        /// Static and never set in this class; it must hold the running game before Exit is called.
        /// </summary>
        public static Game1 game;
        public ExitMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Exit";
            Description = "Return to the Arcade";
        }
        public override void Select1()
        {
            if(MarketplaceManager.IsTrialMode)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Advertisement, playerIndex);
            else
                Exit();
        }
        public void Exit()
        {
            game.Exit();
        }
    }
}
