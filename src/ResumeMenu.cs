/*
 * Pause-menu entry whose confirm action runs the base selection behavior and then unpauses the
 * game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class ResumeMenu : MenuObject
    {
        public ResumeMenu(Vector2 position)
            :
            base(position, MenuType.Normal)
        {
            Name = "Resume";
            Description = "Return to the game.";
        }

        public override void Select1()
        {
            base.Select1();
            Game1.Unpause();
        }
    }
}
