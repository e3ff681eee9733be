/*
 * A store menu that lists helicopter types in a three-card window and lets one player pick a type
 * to buy. Update reads up and down from the D-pad or left stick through UpdateSelection and
 * Scroll, which keep SelectedHelicopterIndex within the type range; B or Back returns to the
 * hangar. Confirming checks the fleet size and credits. It then either hands the type to the buyer
 * popup through MenuObjectManager.StoreHelicopterType or shows a notification. Draw picks the
 * three visible types from the selection and draws full statistics only for the highlighted card.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class HelicopterStore : MenuObject
    {
        /// <summary>
        /// Set by a new press, and cleared only when the stick is back inside the threshold and
        /// both D-pad up and down are released.
        /// </summary>
        private bool DirectionPressed;
        /// <summary>
        /// Updates to wait after the first step before a held direction repeats. Once the timer
        /// reaches zero, a step happens every update until release.
        /// </summary>
        private int DirectionHoldTime = 20;
        private int DirectionHoldTimer;

        private int SelectedHelicopterIndex;

        public HelicopterStore()
            : base(new Vector2(110, 175), MenuType.Normal)
        {
            Name = "Helicopter Catalogue";
            Description = "Choose a helicopter to buy.";
        }

        public override void Select1()
        {
            base.Select1();

            // The four-helicopter limit is checked before the price, and credits equal to the
            // price are enough.
            if (PlayerHelicopterManager.playerHelicopters.Count < 4)
            {
                if (PlayerHelicopterManager.Credits >= PlayerHelicopter.GetPrice((PlayerHelicopter.HelicopterType)SelectedHelicopterIndex))
                {
                    // The chosen type is stored before the buyer popup is initialized.
                    MenuObjectManager.StoreHelicopterType = (PlayerHelicopter.HelicopterType)SelectedHelicopterIndex;
                    MenuObjectManager.helicopterBuyerMenu.Initialize(playerIndex);
                }
                else
                {
                    // The message text is assigned after Initialize on the shared notification
                    // popup.
                    MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                    MenuObjectManager.notificationPopupMenu.Description = "Insufficient funds.";
                }
            }
            else
            {
                MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                MenuObjectManager.notificationPopupMenu.Description = "Cannot have more than 4 helicopters.";
            }
        }

        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Hangar, playerIndex);
        }

        public override void Update()
        {
            base.Update();

            UpdateSelection();

            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }

        private void UpdateSelection()
        {
            if (DirectionPressed)
            {
                if (DirectionHoldTimer > 0)
                    DirectionHoldTimer--;
                else
                {
                    // Repeat steps read the held state, with the threshold itself counting as
                    // pressed. Down is tested first, so holding both directions scrolls down.
                    if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold || InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed)
                        Scroll(true);
                    else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold || InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed)
                        Scroll(false);
                }

                if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Released && InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Released)
                    DirectionPressed = false;
            }
            else
            {
                // A new press is either a D-pad press this update or the stick crossing the
                // threshold since the previous update. A stick already held past the threshold
                // therefore does not step again here.
                if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadDown) || (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold && InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold))
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;
                    Scroll(true);
                }
                else if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp) || (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold && InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold))
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;
                    Scroll(false);
                }
            }
        }

        /// <summary>
        /// Moves the selection one place without wrapping, and plays the navigate sound only when
        /// it actually moved. Pressing up at index 0, or down at the last type, does nothing and
        /// stays silent.
        /// </summary>
        private void Scroll(bool down)
        {
            bool success = false;

            if (down == false)
            {
                if (SelectedHelicopterIndex > 0)
                {
                    SelectedHelicopterIndex--;
                    success = true;
                }
            }
            else
            {
                if (down == true)
                {
                    if (SelectedHelicopterIndex < PlayerHelicopter.HelicopterTypeCount - 1)
                    {
                        SelectedHelicopterIndex++;
                        success = true;
                    }
                }
            }
            if (success == true)
            {
                SoundManager.PlayMenuNavigate();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            SpriteFont font = FontManager.ChopperSelectionFont;

            // Index 0 or 1 shows types 0 to 2 with only the lower arrow, because DrawArrow with
            // false draws the lower one.
            if (SelectedHelicopterIndex < 2)
            {
                DrawArrow(spriteBatch, false);

                for (int i = 0; i < 3; i++)
                    DrawHelicopterCard(spriteBatch, font, Position + new Vector2(160, 150 * i), i, i == SelectedHelicopterIndex);
            }
            else if (SelectedHelicopterIndex > PlayerHelicopter.HelicopterTypeCount - 3)
            {
                // Near the end, the window shows the last three types with only the upper arrow.
                // With six types, index 4 shows types 3, 4 and 5, with 4 in the middle slot.
                DrawArrow(spriteBatch, true);

                for (int i = 0; i < 3; i++)
                    DrawHelicopterCard(spriteBatch, font, Position + new Vector2(160, 150 * i), PlayerHelicopter.HelicopterTypeCount + i - 3, PlayerHelicopter.HelicopterTypeCount + i - 3 == SelectedHelicopterIndex);
            }
            else
            {
                DrawArrow(spriteBatch, true);
                DrawArrow(spriteBatch, false);

                // Otherwise the selection sits in the middle card with one neighbour on each side.
                // For example, index 2 draws types 1, 2 and 3 at vertical offsets 0, 150 and 300.
                for (int i = MathHelper.Clamp(SelectedHelicopterIndex - 1, 0, PlayerHelicopter.HelicopterTypeCount - 1); i < SelectedHelicopterIndex + 2; i++)
                    DrawHelicopterCard(spriteBatch, font, Position + new Vector2(160, 150 * (i - SelectedHelicopterIndex + 1)), i, i == SelectedHelicopterIndex);
            }
        }

        /// <summary>
        /// With up false, the arrow is flipped vertically and drawn at y 620 below the cards; with
        /// up true, it is drawn unflipped at y 100. Both are centred on the sprite.
        /// </summary>
        private void DrawArrow(SpriteBatch spriteBatch, bool up)
        {
            if (up == false)
                spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(400, 620), null, Game1.ColorWhiteClear, 0, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1, SpriteEffects.FlipVertically, 0);
            else if (up == true)
                spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(400, 100), null, Game1.ColorWhiteClear, 0, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws one card: the helicopter rotated by 1.5 pi, its name, bars fed with one tenth of
        /// its maximum armor and one tenth of its maximum fuel, and its weapon slot markers. The
        /// highlighted card also draws the statistics panel.
        /// </summary>
        private void DrawHelicopterCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, int helicopterIndex, bool highlight)
        {
            PlayerHelicopter.HelicopterType helicopterType = (PlayerHelicopter.HelicopterType)helicopterIndex;

            PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, helicopterType, 0, position + new Vector2(0, 20), MathHelper.Pi * 1.5f);
            spriteBatch.DrawString(font, PlayerHelicopter.GetName(helicopterType), position + new Vector2(50, -20), Color.White);

            HUDManager.DrawStatusBar(spriteBatch, 1, 1, false, false, (int)(position.X + 50), (int)(position.Y + 20), PlayerHelicopter.GetArmorMax(helicopterType) / 10,
                15, HUDManager.StatusBarSprite, Color.Red, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.Red, 0, HUDManager.StatusBarSprite, Color.DarkRed, true);
            HUDManager.DrawStatusBar(spriteBatch, 1, 1, false, false, (int)(position.X + 50), (int)(position.Y + 40), (int)(0.1f * PlayerHelicopter.GetFuelMax(helicopterType)),
                15, HUDManager.StatusBarSprite, Color.Lime, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.Lime, 0, HUDManager.StatusBarSprite, Color.DarkGreen, true);

            if (highlight == true)
            {
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 65, (int)position.Y - 32, 415, 140), 3, Color.Lime);

                // The panel is placed from the menu's Position rather than the card's, so it stays
                // in one spot whichever card is highlighted.
                Vector2 fieldPosition = new Vector2(710 + Position.X, 125);

                Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(775, 0), new Vector2(775, 1280), 3, Color.Gray, 0);

                spriteBatch.DrawString(font, "Armor:", fieldPosition + new Vector2(0, 0), Color.White);
                spriteBatch.DrawString(font, "Fuel:", fieldPosition + new Vector2(0, 40), Color.White);

                spriteBatch.DrawString(font, "Fuel/min:", fieldPosition + new Vector2(0, 120), Color.White);
                spriteBatch.DrawString(font, "Thrust:", fieldPosition + new Vector2(0, 160), Color.White);
                spriteBatch.DrawString(font, "Deg/s:", fieldPosition + new Vector2(0, 200), Color.White);
                spriteBatch.DrawString(font, "Price:", fieldPosition + new Vector2(0, 280), Color.White);

                string fieldString;
                // The width of a template string sets the right edge of the value column. Each
                // value is shifted left by its own width to right-align it, so a value 60 wide in
                // a 300-wide template starts at 240.
                float width = font.MeasureString("Armor: 00000/00000").X;

                fieldString = PlayerHelicopter.GetArmorMax(helicopterType).ToString();
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 0) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);

                fieldString = ((int)PlayerHelicopter.GetFuelMax(helicopterType)).ToString();
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 40) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);

                // The factor 3600 turns a per-update fuel rate into the per-minute figure of the
                // label at 60 updates a second, truncated to an integer.
                fieldString = ((int)(PlayerHelicopter.GetFuelConsumptionRate(helicopterType) * 3600)).ToString();
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 120) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);

                fieldString = ((int)(1000 * PlayerHelicopter.GetThrustMax(helicopterType))).ToString();
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 160) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);

                // Radians per update become degrees per second by converting to degrees and
                // multiplying by 60.
                fieldString = ((int)(MathHelper.ToDegrees(PlayerHelicopter.GetAngularSpeedMax(helicopterType)) * 60)).ToString();
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 200) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);

                fieldString = PlayerHelicopter.GetPrice(helicopterType).ToString("N", Game1.numberFormatInfo);
                spriteBatch.DrawString(font, fieldString, fieldPosition + new Vector2(width, 280) + new Vector2(-font.MeasureString(fieldString).X, 0), Color.White);
            }

            // Slot 0 is always drawn, with true as its last argument. Slots 1 and 2 are drawn with
            // false only when the slot count exceeds their index, so a count of 2 draws slots 0
            // and 1.
            for (int i = 0; i < 3; i++)
            {
                Vector2 weaponPosition = position + new Vector2(260, 33 * i - 17);

                if (i == 0)
                    PlayerWeapon.DrawNullWeapon(spriteBatch, weaponPosition, true);
                else if (i < PlayerHelicopter.GetWeaponSlotCount(helicopterType))
                    PlayerWeapon.DrawNullWeapon(spriteBatch, weaponPosition, false);
            }
        }
    }
}
