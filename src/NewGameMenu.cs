/*
 * Main-menu entry that starts a new game, going through the new-game warning popup only when the
 * save already shows progress.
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
    class NewGameMenu : MenuObject
    {
        public NewGameMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "New Game";
            Description = "Start a New Game";
        }

        public override void Update()
        {
            base.Update();

            // Cancel from this entry's controller returns to the main menu.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) ||
                InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }

        public override void Select1()
        {
            base.Select1();
            // A Level above 0 means there is progress to lose, so the warning popup opens for this
            // player; otherwise the warning's Select1 runs at once, skipping the prompt.
            if (SaveManager.savedGameData.Level > 0)
            {
                MenuObjectManager.newGameWarning.Initialize(playerIndex);
            }
            else
            {
                MenuObjectManager.newGameWarning.Select1();
            }
        }

        public override void Select2()
        {
            base.Select2();
            // Goes back to the main menu, keeping the same controller in charge.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, playerIndex);
        }
    }
}
