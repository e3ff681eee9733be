/*
 * A popup that lets one player shift and scale the whole rendered display to fit a TV, with corner
 * guides drawn for three screen kinds. Each Update reads that player's gamepad, edits the offset
 * and scale stored in SaveManager.savedGameData directly, and rebuilds Game1.MainDisplayMatrix
 * after every change so the effect shows at once. A fresh press moves one step; keeping an input
 * held for 20 updates switches to one step per update until it is released. Initialize snapshots
 * the stored values, Select1 keeps the edits and Select2 puts the snapshot back, both returning to
 * the options menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class ScreenAdjuster : MenuObject
    {
        /// <summary>
        /// Values read from the save data when the popup opens; Select2 writes them back to cancel
        /// the edits.
        /// </summary>
        private int previousX;
        private int previousY;
        /// <summary>
        /// Countdown set to HoldTime by each fresh step and decremented once per Update; when it
        /// reaches zero Holding turns on. With 20, a press on update 1 leaves 19 after that update,
        /// so repeating starts on the 20th update counting the press.
        /// </summary>
        private int HoldTimer = 0;
        private int HoldTime = 20;
        private float previousScale;

        /// <summary>
        /// True while continuous repeat is active; it is cleared only in an Update where no
        /// adjustment input is held at all, so repeating goes on as long as some adjustment input
        /// is held in every update.
        /// </summary>
        private bool Holding = false;
        /// <summary>
        /// A step of 1 is made only while the offset is strictly inside this limit, so stepping
        /// stops at -50 and 50.
        /// </summary>
        private int MaximumOffset = 50;

        /// <summary>
        /// Not reset in Initialize, so the chosen guide kind persists between openings of the same
        /// instance; it starts as HDWidescreen, the enum's zero value.
        /// </summary>
        private GuideMode guideMode;

        /// <summary>
        /// The shoulder-button wrap logic in Update relies on these three members having the values
        /// 0, 1 and 2.
        /// </summary>
        private enum GuideMode { HDWidescreen, SDFourThree, SDWidescreen}

        public ScreenAdjuster() : base(new Vector2(Game1.MainDisplayWidth / 2, Game1.MainDisplayHeight / 2), MenuType.Popup)
        {
            menuType = MenuObject.MenuType.Popup;
            Description = "Adjust scale and position\n" +
                "so that the borders fit\n" +
                "approximately within your\n" +
                "TV screen.";
        }

        public override void Initialize(int playerIndex)
        {
            MenuObjectManager.DeactivateAllMenus();
            base.Initialize(playerIndex);
            // The snapshot is taken on every opening, after any earlier edits were kept by
            // Select1, so cancelling returns to what was in effect when the popup was opened.
            previousX = SaveManager.savedGameData.DisplayOffsetX;
            previousY = SaveManager.savedGameData.DisplayOffsetY;
            previousScale = SaveManager.savedGameData.DisplayScale;
        }

        public override void Update()
        {
            base.Update();

            if (InputManager.CheckJustPressed(playerIndex, Buttons.LeftShoulder))
            {
                // Stepping an enum below its first member yields -1 rather than wrapping, hence
                // the explicit check that sends it to the last mode; the increment below wraps 3
                // back to HDWidescreen the same way.
                guideMode--;
                if((int)guideMode < 0) 
                    guideMode = GuideMode.SDWidescreen;
            }
            if (InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder))
            {
                guideMode++;
                if ((int)guideMode > 2) 
                    guideMode = GuideMode.HDWidescreen;
            }

            // Fresh-press branch: the stick must have just crossed the threshold this update, or
            // the D-pad must have just gone down, so a held input triggers it only once. The
            // else-if chain allows a single adjustment per update, tested in the order left,
            // right, up, down, scale up, scale down.
            if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X <= -MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X > -MenuObjectManager.StickThreshold) ||
                (InputManager.currentGamePadState[playerIndex].DPad.Left == ButtonState.Pressed &&
                InputManager.previousGamePadState[playerIndex].DPad.Left == ButtonState.Released))
            {
                if(SaveManager.savedGameData.DisplayOffsetX > -MaximumOffset)
                {
                    // Arming the timer here starts the delay before repeating; a fresh press at
                    // the limit makes no step and does not arm the timer.
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayOffsetX--;
                    UpdateMainDisplayMatrix();
                }
            }
            else if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X >= MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X < MenuObjectManager.StickThreshold) ||
                (InputManager.currentGamePadState[playerIndex].DPad.Right == ButtonState.Pressed &&
                InputManager.previousGamePadState[playerIndex].DPad.Right == ButtonState.Released))
            {
                if (SaveManager.savedGameData.DisplayOffsetX < MaximumOffset)
                {
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayOffsetX++;
                    UpdateMainDisplayMatrix();
                }
            }
            else if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold) ||
                (InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed &&
                InputManager.previousGamePadState[playerIndex].DPad.Up == ButtonState.Released))
            {
                // Stick up is positive Y in XNA while screen Y grows downward, so up decreases the
                // offset and moves the image up.
                if (SaveManager.savedGameData.DisplayOffsetY > -MaximumOffset)
                {
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayOffsetY--;
                    UpdateMainDisplayMatrix();
                }
            }
            else if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold) ||
                (InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed &&
                InputManager.previousGamePadState[playerIndex].DPad.Down == ButtonState.Released))
            {
                if (SaveManager.savedGameData.DisplayOffsetY < MaximumOffset)
                {
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayOffsetY++;
                    UpdateMainDisplayMatrix();
                }
            }
            else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y >= MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Right.Y < MenuObjectManager.StickThreshold)
            {
                // Scale has no D-pad alternative; only the right stick's vertical axis changes it,
                // in 0.01 steps between 0.75 and 1.
                if (SaveManager.savedGameData.DisplayScale < 1)
                {
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayScale += 0.01f;
                    // Rounding to hundredths stops float error piling up over many steps, since a
                    // float sum such as 0.99 plus 0.01 need not be exactly 1, while rounding 100
                    // times it gives exactly 100; the clamp then caps any overshoot at 1.
                    SaveManager.savedGameData.DisplayScale = (float)(Math.Round(100 * SaveManager.savedGameData.DisplayScale) / 100);
                    if (SaveManager.savedGameData.DisplayScale > 1) SaveManager.savedGameData.DisplayScale = 1;
                    UpdateMainDisplayMatrix();
                }
            }
            else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y <= -MenuObjectManager.StickThreshold && 
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Right.Y > -MenuObjectManager.StickThreshold)
            {
                if (SaveManager.savedGameData.DisplayScale > 0.75f)
                {
                    HoldTimer = HoldTime;
                    SaveManager.savedGameData.DisplayScale -= 0.01f;
                    SaveManager.savedGameData.DisplayScale = (float)(Math.Round(100 * SaveManager.savedGameData.DisplayScale) / 100);
                    // The clamp lifts any result below the floor back to 0.75.
                    if (SaveManager.savedGameData.DisplayScale < 0.75f) SaveManager.savedGameData.DisplayScale = 0.75f;
                    UpdateMainDisplayMatrix();
                }
            }

            // Counts down on every update, held or not; if the input was released early, Holding
            // still turns on and is switched off again by the else branch below in that same
            // update.
            if(HoldTimer > 0)
            {
                HoldTimer--;
                if (HoldTimer == 0) Holding = true;
            }

            if(Holding)
            {
                // Repeat branch: level-triggered, one step per update while held, with the same
                // order and limits as above but without rearming the timer.
                if(InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X <= -MenuObjectManager.StickThreshold ||
                    InputManager.currentGamePadState[playerIndex].DPad.Left == ButtonState.Pressed)
                {
                    if (SaveManager.savedGameData.DisplayOffsetX > -MaximumOffset)
                    {
                        SaveManager.savedGameData.DisplayOffsetX--;
                        UpdateMainDisplayMatrix();
                    }
                }
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X >= MenuObjectManager.StickThreshold ||
                    InputManager.currentGamePadState[playerIndex].DPad.Right == ButtonState.Pressed)
                {
                    if (SaveManager.savedGameData.DisplayOffsetX < MaximumOffset)
                    {
                        SaveManager.savedGameData.DisplayOffsetX++;
                        UpdateMainDisplayMatrix();
                    }
                }
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold ||
                    InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed)
                {
                    if (SaveManager.savedGameData.DisplayOffsetY > -MaximumOffset)
                    {
                        SaveManager.savedGameData.DisplayOffsetY--;
                        UpdateMainDisplayMatrix();
                    }
                }
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold ||
                    InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed)
                {
                    if (SaveManager.savedGameData.DisplayOffsetY < MaximumOffset)
                    {
                        SaveManager.savedGameData.DisplayOffsetY++;
                        UpdateMainDisplayMatrix();
                    }
                }
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y >= MenuObjectManager.StickThreshold)
                {
                    if (SaveManager.savedGameData.DisplayScale < 1)
                    {
                        SaveManager.savedGameData.DisplayScale += 0.01f;
                        SaveManager.savedGameData.DisplayScale = (float)(Math.Round(100 * SaveManager.savedGameData.DisplayScale) / 100);
                        if (SaveManager.savedGameData.DisplayScale > 1) SaveManager.savedGameData.DisplayScale = 1;
                        UpdateMainDisplayMatrix();
                    }
                }
                else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y <= -MenuObjectManager.StickThreshold)
                {
                    if (SaveManager.savedGameData.DisplayScale > 0.75f)
                    {
                        SaveManager.savedGameData.DisplayScale -= 0.01f;
                        SaveManager.savedGameData.DisplayScale = (float)(Math.Round(100 * SaveManager.savedGameData.DisplayScale) / 100);
                        if (SaveManager.savedGameData.DisplayScale < 0.75f) SaveManager.savedGameData.DisplayScale = 0.75f;
                        UpdateMainDisplayMatrix();
                    }
                }
                else
                {
                    // Nothing is held, so repeating stops and the next move needs a fresh press
                    // and a new delay.
                    Holding = false;
                }
            }
        }

        public override void Select1()
        {
            base.Select1();

            // The edited values stay in savedGameData; only the return to the options menu with
            // this entry highlighted happens here.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Options, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.screenAdjustMenu, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();

            // Restores the snapshot and rebuilds the matrix so the display drops the cancelled
            // edits before leaving.
            SaveManager.savedGameData.DisplayOffsetX = previousX;
            SaveManager.savedGameData.DisplayOffsetY = previousY;
            SaveManager.savedGameData.DisplayScale = previousScale;
            UpdateMainDisplayMatrix();

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Options, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.screenAdjustMenu, playerIndex);
        }

        private void UpdateMainDisplayMatrix()
        {
            // Moves the display centre to the origin, scales about it, then moves back plus the
            // offsets; XNA multiplies row vectors, so the left factor applies first. The centre
            // therefore lands at centre plus (DisplayOffsetX, DisplayOffsetY), and a point 100
            // pixels right of centre at scale 0.9 lands 90 pixels right of that.
            Game1.MainDisplayMatrix = Matrix.CreateTranslation(-Game1.MainDisplayWidth / 2, -Game1.MainDisplayHeight / 2, 0) *
                Matrix.CreateScale(SaveManager.savedGameData.DisplayScale, SaveManager.savedGameData.DisplayScale, 1) *
                Matrix.CreateTranslation(SaveManager.savedGameData.DisplayOffsetX + Game1.MainDisplayWidth / 2, 
                SaveManager.savedGameData.DisplayOffsetY + Game1.MainDisplayHeight / 2, 0);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            
            SpriteFont spriteFont = FontManager.HUDFont;

            DrawGuides(spriteBatch);

            // The controls legend is placed at fixed offsets from (930, 96), each text sitting 16
            // pixels below its button glyph.
            Vector2 BasePosition = new Vector2(930, 96);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftShoulder, BasePosition);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.RightShoulder, BasePosition + new Vector2(70, 0), spriteFont, "Guides", 70);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftThumbstickDown, BasePosition + new Vector2(70, 32));
            spriteBatch.DrawString(spriteFont, "Move", BasePosition + new Vector2(140, 48), Color.White);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.RightThumbstickDown, BasePosition + new Vector2(70, 96));
            spriteBatch.DrawString(spriteFont, "Scale", BasePosition + new Vector2(140, 112), Color.White);

            spriteBatch.DrawString(spriteFont, "Guides: " + GetGuideString(), MenuObjectManager.BasePosition, Color.White);
            spriteBatch.DrawString(spriteFont, "Position: (" + SaveManager.savedGameData.DisplayOffsetX.ToString() + ", " + SaveManager.savedGameData.DisplayOffsetY.ToString() + ")", MenuObjectManager.BasePosition + new Vector2(0, 32), Color.White);
            // Scale is shown multiplied by 100 with the float's default formatting, not fixed
            // decimals.
            spriteBatch.DrawString(spriteFont, "Scale: " + (100 * SaveManager.savedGameData.DisplayScale).ToString() + "%", MenuObjectManager.BasePosition + new Vector2(0, 64), Color.White);
        }

        /// <summary>
        /// HDWidescreen has no case and falls through to the default text.
        /// </summary>
        private string GetGuideString()
        {
            switch(guideMode)
            {
                case GuideMode.SDFourThree:
                    return "SDTV 4:3 / Letterboxed";
                case GuideMode.SDWidescreen:
                    return "SDTV Widescreen / Stretched";
            }
            return "HDTV";
        }

        /// <summary>
        /// Each mode draws four corner brackets with 200-pixel arms, 3 pixels thick, in fixed
        /// coordinates spanning 0 to 1280 and 0 to 720: HD at those edges, SD widescreen inset 64
        /// on every side, and SD 4:3 inset 64 at left and right only with full height.
        /// </summary>
        private void DrawGuides(SpriteBatch spriteBatch)
        {
            switch (guideMode)
            {
                case GuideMode.HDWidescreen:
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, 0), new Vector2(200, 0), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, 0), new Vector2(0, 200), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1280, 0), new Vector2(1280, 200), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1280, 0), new Vector2(1080, 0), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1280, 720), new Vector2(1080, 720), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1280, 720), new Vector2(1280, 520), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, 720), new Vector2(0, 520), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, 720), new Vector2(200, 720), 3, Color.White, 0);
                    break;
                case GuideMode.SDWidescreen:
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 64), new Vector2(264, 64), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 64), new Vector2(64, 264), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 64), new Vector2(1216, 264), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 64), new Vector2(1016, 64), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 656), new Vector2(1016, 656), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 656), new Vector2(1216, 456), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 656), new Vector2(64, 456), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 656), new Vector2(264, 656), 3, Color.White, 0);
                    break;
                case GuideMode.SDFourThree:
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 0), new Vector2(264, 0), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 0), new Vector2(64, 200), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 0), new Vector2(1216, 200), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 0), new Vector2(1016, 0), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 720), new Vector2(1016, 720), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(1216, 720), new Vector2(1216, 520), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 720), new Vector2(64, 520), 3, Color.White, 0);
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(64, 720), new Vector2(264, 720), 3, Color.White, 0);
                    break;
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour; the edits stay in savedGameData whether or not a
        /// selection was made.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }
    }
}
