/*
 * Main-menu entry whose confirm action runs the base selection behavior and then switches the
 * selecting player to the Options menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    public class OptionsMenu : MenuObject
    {
        public OptionsMenu(Vector2 position)
            :
            base(position, MenuType.Normal)
        {
            Name = "Options";
            Description = "Change Game Settings";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Options, playerIndex);
        }
    }
}
