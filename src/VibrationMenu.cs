/*
 * Toggle menu entry for the per-player vibration flag in SaveManager.savedGameData.VibrationsOn,
 * indexed by playerIndex. While the entry is highlighted, Update reads gamepad edges and calls
 * Select2 to switch vibration off or Select1 to switch it on. Each of those returns early if the
 * flag already has the target value, and otherwise calls the base handler before writing the flag.
 * Draw shows the flag as the entry's value text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class VibrationMenu : MenuObject
    {
        public VibrationMenu(Vector2 position)
            : base(position, MenuType.Toggle)
        {
            Name = "Vibration";
            Description = "Toggle Vibration";
        }
        public override void Update()
        {
            if (Highlighted)
            {
                if (SaveManager.savedGameData.VibrationsOn[playerIndex])
                {
                    // && binds tighter than ||, so each line is one edge test: A or X newly
                    // pressed this frame, or the left stick crossing -StickThreshold between the
                    // previous and current frame. A held button or stick fires once, not every
                    // frame. While vibration is on, A, X or a left push turns it off.
                    if (InputManager.previousGamePadState[playerIndex].Buttons.A == ButtonState.Released && InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed ||
                        InputManager.previousGamePadState[playerIndex].Buttons.X == ButtonState.Released && InputManager.currentGamePadState[playerIndex].Buttons.X == ButtonState.Pressed ||
                        (InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X > -MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X <= -MenuObjectManager.StickThreshold))
                    {
                        Select2();
                    }
                }
                else
                {
                    // Mirror case while vibration is off: A, X, or the stick crossing
                    // +StickThreshold to the right turns it on, and a left push does nothing.
                    if (InputManager.previousGamePadState[playerIndex].Buttons.A == ButtonState.Released && InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed ||
                        InputManager.previousGamePadState[playerIndex].Buttons.X == ButtonState.Released && InputManager.currentGamePadState[playerIndex].Buttons.X == ButtonState.Pressed ||
                        (InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X < MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X >= MenuObjectManager.StickThreshold))
                    {
                        Select1();
                    }
                }
            }
        }
        public override void Select1()
        {
            if (!SaveManager.savedGameData.VibrationsOn[playerIndex])
            {
                base.Select1();
                SaveManager.savedGameData.VibrationsOn[playerIndex] = true;
            }

        }
        public override void Select2()
        {
            if (SaveManager.savedGameData.VibrationsOn[playerIndex])
            {
                base.Select2();
                SaveManager.savedGameData.VibrationsOn[playerIndex] = false;
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // bool.ToString yields "True" or "False", read again from the save data on every draw.
            ValueString = SaveManager.savedGameData.VibrationsOn[playerIndex].ToString();
            base.Draw(spriteBatch);
        }
    }
}
