/*
 * A scrolling weapon catalogue menu: the d-pad or left stick moves the selection, with repeat
 * after a hold, and Draw shows an 11-row window of weapon cards. Select1 either passes the chosen
 * type to the buyer menu through MenuObjectManager.StoreWeaponType or shows a notification popup.
 * B or Back returns to the armory. Weapon types are cast straight from SelectedWeaponIndex, so the
 * index runs from 0 to WeaponTypeCount - 1.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System;
namespace ChopperStormV1_5
{
    class WeaponStore : MenuObject
    {
        /// <summary>
        /// Number of updates to wait, while a direction stays held, before scrolling repeats on
        /// every update.
        /// </summary>
        int DirectionHoldTime = 20;
        bool DirectionPressed = false;
        int DirectionHoldTimer = 0;

        /// <summary>
        /// Used as a WeaponType value; Scroll keeps it within 0 to WeaponTypeCount - 1.
        /// </summary>
        public int SelectedWeaponIndex = 0;

        public WeaponStore()
            : base(new Vector2(200f, 135f), MenuObject.MenuType.Normal)
        {
            Name = "Weapon Catalogue";
            Description = "Choose weapon to buy.";
        }
        public override void Select1()
        {
            base.Select1();

            // The weapon-count cap is checked before cost, so a full arsenal shows the cap message
            // even when credits would suffice.
            if (PlayerWeaponManager.playerWeapons.Count < PlayerWeaponManager.WeaponCountMax)
            {
                if (PlayerHelicopterManager.Credits >= PlayerWeapon.GetGunCost((PlayerWeapon.WeaponType)SelectedWeaponIndex))
                {
                    MenuObjectManager.StoreWeaponType = (PlayerWeapon.WeaponType)SelectedWeaponIndex;
                    MenuObjectManager.weaponBuyerMenu.Initialize(this.playerIndex);
                }
                else
                {
                    // Description is written after Initialize, so the popup shows this text.
                    MenuObjectManager.notificationPopupMenu.Initialize(this.playerIndex);
                    MenuObjectManager.notificationPopupMenu.Description = "Insufficient funds.";
                }
            }
            else
            {
                MenuObjectManager.notificationPopupMenu.Initialize(this.playerIndex);
                MenuObjectManager.notificationPopupMenu.Description = "Cannot have more than " + PlayerWeaponManager.WeaponCountMax.ToString() + " weapons.";
            }

        }
        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Armory, playerIndex);
        }

        
        public override void Update()
        {
            base.Update();
            
            UpdateSelection();
            
            // Checked after UpdateSelection, so a scroll and a return to the armory can both
            // happen in the same update.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }

        /// <summary>
        /// Example of holding down: the first update scrolls once and sets the timer to 20, and the
        /// next 20 updates count it to 0. From the 21st update on, the selection moves every update
        /// until the stick is back inside the threshold and both d-pad directions are released.
        /// </summary>
        private void UpdateSelection()
        {
            if (DirectionPressed)
            {
                if (DirectionHoldTimer > 0)
                    DirectionHoldTimer -= 1;

                else
                {
                    if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold || InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed))
                        Scroll(true);
                    else if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold || InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed))
                        Scroll(false);
                }

                // Release is seen only when the stick's Y is back within the threshold and neither
                // d-pad direction is pressed. After that, the next push acts as a fresh press.
                if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold && InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Released && InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Released))
                {
                    DirectionPressed = false;
                }
            }
            else
            {
                // && binds tighter than ||, so this means a d-pad press edge, or the stick
                // crossing the threshold on this update. A stick already past the threshold does
                // not start a new scroll.
                if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadDown) || InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold && InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold)
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;

                    Scroll(true);
                }
                else if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp) || InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold && InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold)
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;
                    
                    Scroll(false);
                }
            }
        }
        /// <summary>
        /// Moves one step and stops at either end without wrapping. The navigate sound plays only
        /// when the index changed.
        /// </summary>
        private void Scroll(bool down)
        {
            bool success = false;
            if (down == false)
            {
                if (SelectedWeaponIndex > 0)
                {
                    SelectedWeaponIndex -= 1;
                    success = true;
                }
            }
            else if (down == true)
            {
                if (SelectedWeaponIndex < PlayerWeapon.WeaponTypeCount - 1)
                {
                    SelectedWeaponIndex += 1;
                    success = true;
                }
            }
            if (success)
                SoundManager.PlayMenuNavigate();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            SpriteFont font = FontManager.HUDFont;

            // Column headers are right-aligned by subtracting their measured width, matching how
            // DrawWeaponCard aligns the values beneath them.
            spriteBatch.DrawString(font, "Name", Position + new Vector2(50, -50), Color.White);
            spriteBatch.DrawString(font, "Capacity", Position + new Vector2(420, -50) + new Vector2(-font.MeasureString("Capacity").X, 0), Color.White);
            spriteBatch.DrawString(font, "DPS", Position + new Vector2(535, -50) + new Vector2(-font.MeasureString("DPS").X, 0), Color.White);
            spriteBatch.DrawString(font, "RPS", Position + new Vector2(645, -50) + new Vector2(-font.MeasureString("RPS").X, 0), Color.White);
            spriteBatch.DrawString(font, "Ammo/Gun Price", Position + new Vector2(945, -50) + new Vector2(-font.MeasureString("Ammo/Gun Price").X, 0), Color.White);

            // Three windows of 11 rows, 50 pixels apart. Near the top it shows the first 11 types
            // with only a down arrow; near the bottom, the last 11 with only an up arrow.
            // Otherwise it shows rows SelectedWeaponIndex - 5 to + 5, with the selection in the
            // sixth row. Example with 20 types: index 3 shows 0-10, index 8 shows 3-13, index 15
            // shows 9-19.
            if (SelectedWeaponIndex < 6)
            {
                DrawArrow(spriteBatch, false);
                for (int i = 0; i < 11; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50 * i), i, i == SelectedWeaponIndex);
            }
            else if (SelectedWeaponIndex > PlayerWeapon.WeaponTypeCount - 7)
            {
                DrawArrow(spriteBatch, true);
                for (int i = 0; i < 11; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50 * i), PlayerWeapon.WeaponTypeCount + i - 11, PlayerWeapon.WeaponTypeCount + i - 11 == SelectedWeaponIndex);
            }
            else
            {
                DrawArrow(spriteBatch, true);
                DrawArrow(spriteBatch, false);
                for (int i = MathHelper.Clamp(SelectedWeaponIndex - 5, 0, PlayerWeapon.WeaponTypeCount - 1); i < SelectedWeaponIndex + 6; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50 * (i - SelectedWeaponIndex + 5)), i, i == SelectedWeaponIndex);
            }
        }

        /// <summary>
        /// When up is true, the arrow is drawn unflipped at the top of the screen; otherwise it is
        /// flipped vertically at the bottom. Both are centred on their origin at x = 640.
        /// </summary>
        private void DrawArrow(SpriteBatch spriteBatch, bool up)
        {
            if (!up)
                spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 690), null, Game1.ColorWhiteClear, 0.0f, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1, SpriteEffects.FlipVertically, 0.0f);
            else
                spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 55), null, Game1.ColorWhiteClear, 0.0f, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1, SpriteEffects.None, 0.0f);
        }
        private void DrawWeaponCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, int weaponIndex, bool highlight)
        {
            string DisplayText;

            // The lime border is offset up and left of the row so it frames the icon and the text.
            if (highlight)
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 8, (int)position.Y - 6, 965, 43), 3, Color.Lime);

            PlayerWeapon.WeaponType GunType = (PlayerWeapon.WeaponType)weaponIndex;

            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, position, PlayerWeapon.GetSymbolSourceRectangle(GunType), Color.White);

            spriteBatch.DrawString(font, PlayerWeapon.GetName(GunType), position + new Vector2(50, 0), Color.White);

            DisplayText = PlayerWeapon.GetAmmoMax(GunType).ToString();
            spriteBatch.DrawString(font, DisplayText, position + new Vector2(420, 0) - new Vector2(font.MeasureString(DisplayText).X, 0), Color.White);

            DisplayText = PlayerWeapon.GetDPS(GunType).ToString();
            spriteBatch.DrawString(font, DisplayText, position + new Vector2(535, 0) - new Vector2(font.MeasureString(DisplayText).X, 0), Color.White);

            DisplayText = PlayerWeapon.GetRPS(GunType).ToString();
            spriteBatch.DrawString(font, DisplayText, position + new Vector2(645, 0) - new Vector2(font.MeasureString(DisplayText).X, 0), Color.White);

            // Ammo and gun prices use the N format with the game's number format. The two values
            // sit under the single Ammo/Gun Price header, right-aligned at 800 and 945.
            DisplayText = PlayerWeapon.GetAmmoCost(GunType).ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(font, DisplayText, position + new Vector2(800, 0) - new Vector2(font.MeasureString(DisplayText).X, 0), Color.White);

            DisplayText = PlayerWeapon.GetGunCost(GunType).ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(font, DisplayText, position + new Vector2(945, 0) - new Vector2(font.MeasureString(DisplayText).X, 0), Color.White);

        }
    }
}
