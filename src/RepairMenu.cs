/*
 * This menu entry restores helicopter armor. Confirming it deactivates all menus and initializes
 * the helicopter repair menu for the same player. Pressing B or Back returns that player to the
 * Hangar menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// These menu options are about repairing helicopter's systems.
    /// </summary>
    public class RepairMenu : MenuObject
    {
        public RepairMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Repair";
            Description = "Restore this helicopter's armor.";
        }

        public override void Update()
        {
            base.Update();
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) ||
                InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }

        public override void Select1()
        {
            base.Select1();
            // Menus are deactivated before the repair menu is initialized. Doing it afterwards
            // would also catch the repair menu if Initialize activates it.
            MenuObjectManager.DeactivateAllMenus();
            MenuObjectManager.helicopterRepairMenu.Initialize(playerIndex);
        }
        
        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Hangar, playerIndex);
        }
    }
}
