/*
 * Entry that, on confirm, closes all menus before opening the helicopter refuel popup for the
 * selecting player, so only that popup stays active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    public class RefuelMenu : MenuObject
    {
        public RefuelMenu(Vector2 position)
            :
            base(position, MenuType.Normal)
        {
            Name = "Refuel";
            Description = "Refuel this helicopter.";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.DeactivateAllMenus();
            MenuObjectManager.helicopterRefuelMenu.Initialize(playerIndex);
        }
    }
}
