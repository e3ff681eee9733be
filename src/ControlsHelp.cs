/*
 * Help menu entry that, while highlighted, draws a gamepad legend of button icons with their
 * actions. B or Back leaves it through Select2. Select2 returns to the pause menu if the game is
 * paused, or to the main menu otherwise, and then re-highlights the help entry for the same
 * player. Select1 is empty, so confirming on this entry does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class ControlsHelp : MenuObject
    {
        public ControlsHelp(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Controls";
            Description = "";
        }
        public override void Update()
        {
            base.Update();
            // Both buttons route to Select2, so either one backs out.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }
        public override void Select1()
        {
        }
        public override void Select2()
        {
            base.Select2();
            if (Game1.Paused)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Paused, playerIndex);
            else
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, playerIndex);
            // Highlight runs after GotoMenu, so it targets the help entry of the menu just opened.
            MenuObjectManager.Highlight(MenuObjectManager.helpMenu, playerIndex);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (Highlighted)
            {
                // Rows are 70 pixels apart; labelOffset and fontOffset go to DrawButton to place
                // each label relative to its icon.
                float rowSpacing = 70.0f;
                float labelOffset = 96.0f;
                float fontOffset = 16.0f;
                Vector2 position = MenuObjectManager.HelpPosition + new Vector2(0, -40);

                MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftThumbstickDown, position, FontManager.MenuPopupFont, "Move", labelOffset, fontOffset);
                MenuObjectManager.DrawButton(spriteBatch, Buttons.RightThumbstickDown, position + new Vector2(0, rowSpacing), FontManager.MenuPopupFont, "Aim", labelOffset, fontOffset);
                MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftTrigger, position + new Vector2(0, rowSpacing * 2), FontManager.MenuPopupFont, "Shoot Primary Weapon", labelOffset, fontOffset);
                MenuObjectManager.DrawButton(spriteBatch, Buttons.RightTrigger, position + new Vector2(0, rowSpacing * 3), FontManager.MenuPopupFont, "Shoot Secondary Weapon", labelOffset, fontOffset);
                MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftShoulder, position + new Vector2(0, rowSpacing * 4), FontManager.MenuPopupFont, "Toggle Secondary Weapon", labelOffset, fontOffset);
                // Unlabeled icons share the label of the row above: the right shoulder sits 32
                // pixels under the left shoulder, and B, X and Y fill a 2 by 2 grid with A.
                MenuObjectManager.DrawButton(spriteBatch, Buttons.RightShoulder, position + new Vector2(0, rowSpacing * 4 + 32));
                MenuObjectManager.DrawButton(spriteBatch, Buttons.A, position + new Vector2(0, rowSpacing * 5), FontManager.MenuPopupFont, "Bomb (Arcade Mode)", labelOffset, fontOffset);
                MenuObjectManager.DrawButton(spriteBatch, Buttons.B, position + new Vector2(32, rowSpacing * 5));
                MenuObjectManager.DrawButton(spriteBatch, Buttons.X, position + new Vector2(0, rowSpacing * 5 + 32));
                MenuObjectManager.DrawButton(spriteBatch, Buttons.Y, position + new Vector2(32, rowSpacing * 5 + 32));
                MenuObjectManager.DrawButton(spriteBatch, Buttons.DPadDown, position + new Vector2(0, rowSpacing * 6), FontManager.MenuPopupFont, "Up: Toggle Auto-Aim", labelOffset, fontOffset);
            }
        }
    }
}
