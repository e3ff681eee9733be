/*
 * A menu entry labelled Launch Pad. On selection it runs the base selection handling, then opens
 * the launch pad squad selection menu, passing 0 as the player index rather than this entry's own
 * playerIndex.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class LaunchPadMenu : MenuObject
    {
        #region Initialization

        public LaunchPadMenu(Vector2 position)
            : base(position, MenuObject.MenuType.Normal)
        {
            Name = "Launch Pad";
            Description = "Return to the Fray";
        }

        #endregion

        #region Methods

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.LaunchPadSquadSelect, 0);
        }

        #endregion
    }
}
