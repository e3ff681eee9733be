/*
 * Shows a scrolling list of weapon slots for one player: owned weapons come first, followed by
 * purchase slots up to PlayerWeaponManager.WeaponCountMax. Initialize sorts the owned weapons by
 * type. Each Update moves SelectedWeaponIndex from gamepad input and treats B or Back as cancel.
 * Select1 sends an owned weapon's index to the armory options, or sends an empty slot to the
 * weapon store, and Select2 returns to the carrier menu. Draw shows an 11-row window around the
 * selection, with arrows at the top and bottom that depend on where the window sits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class WeaponSelector : MenuObject
    {
        /// <summary>
        /// After the first step in a held direction, the selection waits this many frames. After
        /// that the timer stays at zero, so it steps once every frame while the direction is held.
        /// </summary>
        private int DirectionHoldTime = 20;

        /// <summary>
        /// This stays true after an initial step until the stick and both vertical D-pad buttons
        /// are back in neutral.
        /// </summary>
        private bool DirectionPressed;
        private int DirectionHoldTimer;

        /// <summary>
        /// The index spans owned weapons and then empty slots, and Scroll keeps it within 0 to
        /// WeaponCountMax-1.
        /// </summary>
        public int SelectedWeaponIndex;

        public WeaponSelector() : base(new Vector2(200, 135), MenuType.Normal)
        {
            Name = "Weapon Selector";
            Description = "Choose weapon.";
        }
        
        // Initialize / instantiate things here.
        public override void Initialize(int playerIndex)
        {
            // Sorting follows the base setup on every Initialize, so stored indexes such as
            // CurrentWeaponIndex refer to the sorted order.
            base.Initialize(playerIndex);

            // Sort player weapons by type.
            PlayerWeaponManager.SortByType();
        }
        
        public override void Select1()
        {
            base.Select1();

            // Go to armory options if selecting a weapon in the set. Otherwise go to weapon purchase.
            if (SelectedWeaponIndex < PlayerWeaponManager.playerWeapons.Count)
            {
                // Indexes below playerWeapons.Count are owned weapons, and the chosen index is
                // passed on through CurrentWeaponIndex. Higher indexes are purchase slots.
                MenuObjectManager.CurrentWeaponIndex = SelectedWeaponIndex;

                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArmoryOptions, playerIndex);
            }
            else MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.WeaponStore, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            
            // The menu switches to the carrier menu first, and then armoryMenu is highlighted
            // there for this player.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.armoryMenu, playerIndex);
        }

        // Update the menu each frame here.
        public override void Update()
        {
            // Cancel is checked after selection movement, so a single frame can both scroll and go
            // back.
            base.Update();

            // Update menu selection.
            UpdateSelection();

            // Update menu select/cancel.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();
        }
        private void UpdateSelection()
        {
            // While a direction is held, the selection waits out the hold timer and then scrolls
            // every frame. Down wins if both directions read as pressed.
            if (DirectionPressed)
            {
                if (DirectionHoldTimer > 0)
                {
                    DirectionHoldTimer--;
                }
                else
                {
                    if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold ||
                        InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed)
                        Scroll(true);
                    else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold ||
                             InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed)
                        Scroll(false);
                }

                // Neutral requires the stick's Y to be strictly inside ±StickThreshold and both
                // D-pad Up and Down to be released. Horizontal input is ignored.
                if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold &&
                    InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold &&
                    InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Released &&
                    InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Released)
                    DirectionPressed = false;
            }
            else
            {
                // A fresh press is either a D-pad button pressed this frame or the stick crossing
                // the threshold since the previous frame. A stick that was already past the
                // threshold does not count. Down is checked first.
                if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadDown) ||
                    (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold &&
                     InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold))
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;

                    Scroll(true);
                }
                else if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp) ||
                         (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold &&
                          InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold))
                {
                    DirectionPressed = true;
                    DirectionHoldTimer = DirectionHoldTime;

                    Scroll(false);
                }
            }
        }
        private void Scroll(bool down)
        {
            var done = false;

            // Up stops at 0 and down stops at WeaponCountMax-1. The navigate sound plays only when
            // the index actually moved, so presses at either end are silent.
            if (!down)
            {
                if (SelectedWeaponIndex > 0)
                {
                    SelectedWeaponIndex--;

                    done = true;
                }
            }
            else
            {
                if (SelectedWeaponIndex < PlayerWeaponManager.WeaponCountMax - 1)
                {
                    SelectedWeaponIndex++;

                    done = true;
                }
            }

            if (done)
            {
                SoundManager.PlayMenuNavigate();
            }
        }

        // Draw the menu here.
        public override void Draw(SpriteBatch spriteBatch)
        {
            var font = FontManager.HUDFont;
            
            // Draw column names.
            spriteBatch.DrawString(font, "Name", Position + new Vector2(50, -50), Color.White);
            var thisText = "Ammo";
            // Each header is right-aligned to its x offset by subtracting its measured width, the
            // same way the values are placed in DrawWeaponCard.
            spriteBatch.DrawString(font, thisText, Position + new Vector2(420, -50) + new Vector2(-font.MeasureString(thisText).X, 0), Color.White);
            thisText = "DPS";
            spriteBatch.DrawString(font, thisText, Position + new Vector2(535, -50) + new Vector2(-font.MeasureString(thisText).X, 0), Color.White);
            thisText = "RPS";
            spriteBatch.DrawString(font, thisText, Position + new Vector2(650, -50) + new Vector2(-font.MeasureString(thisText).X, 0), Color.White);
            thisText = "Ammo/Gun Value";
            spriteBatch.DrawString(font, thisText, Position + new Vector2(945, -50) + new Vector2(-font.MeasureString(thisText).X, 0), Color.White);

            // Draw weapon selection overlays.
            if (SelectedWeaponIndex < 6)
            {
                // Near the top (index 0 to 5), slots 0 to 10 are shown unshifted, so the selection
                // sits on its own row, and only the bottom arrow is drawn.
                DrawArrow(spriteBatch, false);

                for (var i = 0; i < 11; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50*i), i, i == SelectedWeaponIndex);
            }
            else if (SelectedWeaponIndex > PlayerWeaponManager.WeaponCountMax - 7)
            {
                // Near the end, the last 11 slots are shown. For example, with WeaponCountMax 20
                // this case covers indexes 14 to 19 and shows slots 9 to 19, so index 15 lands on
                // row 6.
                DrawArrow(spriteBatch, true);

                for (var i = 0; i < 11; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50*i), PlayerWeaponManager.WeaponCountMax + i - 11,
                                   PlayerWeaponManager.WeaponCountMax + i - 11 == SelectedWeaponIndex);
            }
            else
            {
                DrawArrow(spriteBatch, true);
                DrawArrow(spriteBatch, false);

                // In the middle case, the selection is centered on row 5 with five slots above and
                // below. For example, index 8 shows slots 3 to 13, and slot i is drawn on row
                // i-8+5.
                var first = MathHelper.Clamp(SelectedWeaponIndex - 5, 0, PlayerWeaponManager.WeaponCountMax - 1);

                for (var i = first; i < SelectedWeaponIndex + 6; i++)
                    DrawWeaponCard(spriteBatch, font, Position + new Vector2(0, 50*(i - SelectedWeaponIndex + 5)), i,
                                   i == SelectedWeaponIndex);
            }
        }

        private void DrawArrow(SpriteBatch spriteBatch, bool up)
        {
            // Both arrows sit at fixed screen positions with their origin at the sprite centre.
            // The bottom arrow, at y 690, is the flipped one.
            if (!up) spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 690), null, Game1.ColorWhiteClear, 0f,
                                  0.5f*new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1f,
                                  SpriteEffects.FlipVertically, 0f);
            else spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 55), null, Game1.ColorWhiteClear, 0f,
                                  0.5f*new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1f,
                                  SpriteEffects.None, 0f);
        }

        private void DrawWeaponCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, int weaponIndex, bool highlight)
        {
            // The highlight border is drawn first, starting 8 pixels left and 6 pixels above the
            // row and spanning 965 by 43 pixels.
            if (highlight) Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int) position.X - 8, (int) position.Y - 6, 965, 43), 3, Color.Lime);
                
            // Draw weapon card.
            if (weaponIndex < PlayerWeaponManager.playerWeapons.Count)
            {
                // Draw equip text if weapon is equipped.
                if (PlayerWeaponManager.WeaponIsEquipped(weaponIndex))
                    spriteBatch.DrawString(font, "EQUIP", position + new Vector2(-90, 0), Color.Lime);

                // Draw weapon properties.
                var playerWeapon = PlayerWeaponManager.playerWeapons[weaponIndex];
                // An owned slot shows the weapon's symbol and name, then ammo as Ammo/AmmoMax,
                // DPS, RPS and the two costs, each right-aligned at its column. Costs use the "N"
                // format with Game1.numberFormatInfo.
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, position, playerWeapon.SymbolSourceRectangle, Color.White);
                spriteBatch.DrawString(font, playerWeapon.Name, position + new Vector2(50, 0), Color.White);
                var thisText = playerWeapon.Ammo + "/" + playerWeapon.AmmoMax;
                spriteBatch.DrawString(font, thisText, position + new Vector2(420, 0) - new Vector2(font.MeasureString(thisText).X, 0), Color.White);
                thisText = playerWeapon.DPS.ToString();
                spriteBatch.DrawString(font, thisText, position + new Vector2(535, 0) - new Vector2(font.MeasureString(thisText).X, 0), Color.White);
                thisText = playerWeapon.RPS.ToString();
                spriteBatch.DrawString(font, thisText, position + new Vector2(645, 0) - new Vector2(font.MeasureString(thisText).X, 0), Color.White);
                thisText = playerWeapon.AmmoCost.ToString("N", Game1.numberFormatInfo);
                spriteBatch.DrawString(font, thisText, position + new Vector2(800, 0) - new Vector2(font.MeasureString(thisText).X, 0), Color.White);
                thisText = playerWeapon.GunCost.ToString("N", Game1.numberFormatInfo);
                spriteBatch.DrawString(font, thisText, position + new Vector2(945, 0) - new Vector2(font.MeasureString(thisText).X, 0), Color.White);
            }
            else if (weaponIndex < PlayerWeaponManager.WeaponCountMax)
            {
                // Slots past the owned weapons but below WeaponCountMax show a purchase prompt. An
                // index at or beyond WeaponCountMax draws only the border, if it is highlighted.
                spriteBatch.DrawString(font, "Purchase Weapon", position, Color.White);
            }
        }
    }
}
