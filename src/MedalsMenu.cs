/*
 * A menu entry labelled Medals. On selection it runs the base selection handling, then opens the
 * Medals menu with this entry's own playerIndex, so the menu belongs to the player who chose it.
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
    public class MedalsMenu : MenuObject
    {
        #region Initialization

        public MedalsMenu(Vector2 position)
            : base(position, MenuObject.MenuType.Normal)
        {
            Name = "Medals";
            Description = "View the Medals";
        }

        #endregion

        #region Methods

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Medals, playerIndex);
        }

        #endregion
    }
}
