/*
 * A menu item whose selection opens the quit confirmation for the selecting player instead of
 * quitting directly.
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
    class QuitMenu : MenuObject
    {
        public QuitMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Quit";
            Description = "Quit the game.";
        }
        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.quitConfirmMenu.Initialize(playerIndex);
        }
    }
}
