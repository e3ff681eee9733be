/*
 * Menu entry whose selection runs the base selection behaviour and then moves the selecting player
 * to the Hangar menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    public class HangarMenu : MenuObject
    {
        public HangarMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Hangar";
            Description = "Repair, Refuel, Equip, Buy, and Sell Helicopters";
        }

        public override void Select1()
        {
            base.Select1();

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Hangar, playerIndex);
        }
    }
}
