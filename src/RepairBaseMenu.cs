/*
 * Menu entry that runs the base selection behaviour and then initializes the shared base repair
 * menu for the selecting player, instead of switching the menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    public class RepairBaseMenu : MenuObject
    {
        public RepairBaseMenu(Vector2 position)
            : base(position, MenuObject.MenuType.Normal)
        {
            Name = "Repair Base";
            Description = "Restore the fortress' armor.";
        }

        public override void Select1()
        {
            base.Select1();

            MenuObjectManager.baseRepairMenu.Initialize(playerIndex);
        }
    }
}
