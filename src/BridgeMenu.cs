/*
 * A normal menu entry that, when chosen, runs the base selection step and then switches the
 * selecting player to the Bridge menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    public class BridgeMenu : MenuObject
    {
        public BridgeMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Bridge";
            Description = "Take Command of the Aerial Fortress";
        }
        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Bridge, playerIndex);
        }
    }
}
