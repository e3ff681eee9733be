/*
 * Menu entry for Versus mode: after the base selection behaviour runs, trial mode shows a
 * limitation message, and the full version moves the selecting player to squad selection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    public class VsMenu : MenuObject
    {
        public VsMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Versus";
            Description = "Fight against local opponents";
        }

        public override void Select1()
        {
            base.Select1();
            if (MarketplaceManager.IsTrialMode)
            {
                MarketplaceManager.ShowTrialLimitationMessage("Versus mode is only available in the full version of the game!");
            }
            else
            {
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsSquadSelect, playerIndex);
            }
        }
    }
}
