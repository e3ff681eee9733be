/*
 * Menu entry that, when selected, hands the helicopter at MenuObjectManager.CurrentChopperIndex to
 * the equipper menu and then switches the selecting player to the Equip menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class EquipMenu : MenuObject
    {
        public EquipMenu(Vector2 position)
            : base(position, MenuObject.MenuType.Normal)
        {
            Name = "Equip";
            Description = "Equip this helicopter.";
        }
        public override void Select1()
        {
            base.Select1();
            // The helicopter is assigned before the menu switch, so the equip screen already holds
            // it when the switch happens.
            MenuObjectManager.equipperMenu.helicopter = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Equip, playerIndex);
        }
    }
}
