/*
 * This menu entry refills weapon ammo. Confirming it deactivates all menus and initializes the
 * reloader menu for the same player. Pressing B or Back returns that player to the Armory menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// These menu options are about restoring weapons' ammos.
    /// </summary>
    public class ReloadMenu : MenuObject
    {
        public ReloadMenu(Vector2 position) : base(position, MenuType.Normal)
        {
            Name = "Reload";
            Description = "Restore this weapon's ammo.";
        }

        public override void Update()
        {
            base.Update();
            // Checked on each Update after base.Update; either button leads to Select2.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) ||
                InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.DeactivateAllMenus();
            MenuObjectManager.reloaderMenu.Initialize(playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Armory, playerIndex);
        }
    }
}
