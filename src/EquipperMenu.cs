/*
 * A weapon-loadout menu: the player moves a cursor across the helicopter's weapon slots and
 * another down the player's weapon list, then equips, removes or goes to reload. Update first
 * moves the cursors (shoulder buttons for slots, stick or D-pad for the list, with
 * hold-to-repeat), then handles the B/Back, X and Y actions. Draw shows the helicopter card with
 * its slots, column headers and a seven-row window of weapon cards around the list cursor. Both
 * cursors and the helicopter field are shared by input and drawing, and helicopter must be
 * assigned before Update or Draw runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    public class EquipperMenu : MenuObject
    {
        /// <summary>
        /// True from the first vertical scroll until the stick is back inside the threshold band
        /// and both D-pad up and down are released, so a held direction is not treated as a new
        /// press.
        /// </summary>
        private bool DirectionPressed = false;
        /// <summary>
        /// Updates left before a held direction starts repeating; it counts down once per Update,
        /// and at zero the list scrolls every Update while the direction is held.
        /// </summary>
        private int DirectionHoldTimer;
        /// <summary>
        /// Repeat delay in Update calls, loaded into DirectionHoldTimer on each fresh press.
        /// </summary>
        private int DirectionHoldTime = 20;

        /// <summary>
        /// Cursor into helicopter.Weapons, kept by UpdateSelection within 0 to WeaponSlotCount - 1;
        /// Select1 allows only primary weapons in slot 0 and only non-primary weapons in higher
        /// slots.
        /// </summary>
        private int SelectedHelicopterWeaponIndex;
        /// <summary>
        /// Cursor into PlayerWeaponManager.playerWeapons; Scroll keeps it within 0 to Count - 1,
        /// and it stays 0 on an empty list.
        /// </summary>
        private int SelectedWeaponIndex;

        /// <summary>
        /// Dereferenced without null checks in Select1, Select3, Select4, UpdateSelection and Draw.
        /// </summary>
        public PlayerHelicopter helicopter;

        public EquipperMenu() : base(new Vector2(200, 125), MenuType.Normal)
        {
            Name = "Weapon Selector";
            Description = "Choose weapon.";
        }

        /// <summary>
        /// Both cursors return to the top, and the weapon list is sorted by type here so the
        /// indexes used for equipping match the order shown.
        /// </summary>
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);

            SelectedHelicopterWeaponIndex = 0;
            SelectedWeaponIndex = 0;

            PlayerWeaponManager.SortByType();
        }

        /// <summary>
        /// Equips only when the list is non-empty, the weapon's kind matches the slot and the
        /// weapon is not already equipped; e.g. a primary weapon with the slot cursor on slot 1
        /// does nothing. Any weapon already in the slot is overwritten, and base.Select1 runs only
        /// when the equip succeeds.
        /// </summary>
        public override void Select1()
        {
            if (PlayerWeaponManager.playerWeapons.Count > 0)
            {
                if ((PlayerWeaponManager.playerWeapons[SelectedWeaponIndex].Primary && SelectedHelicopterWeaponIndex == 0 ||
                    !PlayerWeaponManager.playerWeapons[SelectedWeaponIndex].Primary && SelectedHelicopterWeaponIndex > 0) &&
                    !PlayerWeaponManager.WeaponIsEquipped(SelectedWeaponIndex))
                {
                    helicopter.Weapons[SelectedHelicopterWeaponIndex] = PlayerWeaponManager.playerWeapons[SelectedWeaponIndex];
                    base.Select1();
                }
            }
        }

        /// <summary>
        /// base.Select2 runs before the switch to the hangar options menu for the same player.
        /// </summary>
        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HangarOptions, playerIndex);
        }

        /// <summary>
        /// Empties the selected slot, playing the deselect sound only when there was something to
        /// remove.
        /// </summary>
        private void Select3()
        {
            if (helicopter.Weapons[SelectedHelicopterWeaponIndex] != null)
            {
                SoundManager.PlayDeselect();
                helicopter.Weapons[SelectedHelicopterWeaponIndex] = null;
            }
        }

        /// <summary>
        /// Does nothing on an empty slot; otherwise it records the equipped weapon's position in
        /// the player list for the reloader menu, then deactivates every menu and initializes the
        /// reloader for this player.
        /// </summary>
        private void Select4()
        {
            if (helicopter.Weapons[SelectedHelicopterWeaponIndex] != null)
            {
                MenuObjectManager.DeactivateAllMenus();
                MenuObjectManager.CurrentWeaponIndex = PlayerWeaponManager.playerWeapons.IndexOf(helicopter.Weapons[SelectedHelicopterWeaponIndex]);
                MenuObjectManager.reloaderMenu.Initialize(playerIndex);
            }
        }

        /// <summary>
        /// Navigation runs before the button actions, so an X or Y press in the same frame as a
        /// cursor move applies to the newly selected slot.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdateSelection();

            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) ||
                InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                Select2();

            if (InputManager.CheckJustPressed(playerIndex, Buttons.X))
                Select3();

            if (InputManager.CheckJustPressed(playerIndex, Buttons.Y))
                Select4();
        }

        /// <summary>
        /// If both shoulder buttons are pressed in one frame, RightShoulder wins; either moves the
        /// slot cursor only while it stays in range. Holding down for 25 Updates gives one scroll
        /// on the press, 20 Updates of countdown, then one scroll in each of Updates 22 to 25: five
        /// in all.
        /// </summary>
        private void UpdateSelection()
        {
            // Horizontal
            if (InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder) && SelectedHelicopterWeaponIndex < helicopter.WeaponSlotCount - 1)
            {
                SelectedHelicopterWeaponIndex++;
                SoundManager.PlayMenuNavigate();
            }
            else if (InputManager.CheckJustPressed(playerIndex, Buttons.LeftShoulder) && SelectedHelicopterWeaponIndex > 0)
            {
                SelectedHelicopterWeaponIndex--;
                SoundManager.PlayMenuNavigate();
            }

            // Vertical
            if (DirectionPressed)
            {
                if (DirectionHoldTimer > 0)
                    DirectionHoldTimer--;
                else
                {
                    // While repeating, down is checked first, so holding both directions scrolls
                    // down.
                    if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold ||
                        InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed)
                        Scroll(true);
                    else if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold ||
                        InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed)
                        Scroll(false);
                }

                // The band is exclusive at both ends, so a stick resting exactly on the threshold
                // still counts as held.
                if (InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold &&
                    InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold &&
                    InputManager.currentGamePadState[playerIndex].DPad.Down == ButtonState.Released &&
                    InputManager.currentGamePadState[playerIndex].DPad.Up == ButtonState.Released)
                    DirectionPressed = false;
            }
            else if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadDown) ||
                InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y <= -MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y > -MenuObjectManager.StickThreshold)
            {
                // A stick press counts only on the Update it crosses the threshold (previous state
                // inside, current past), so a stick resting past it does not retrigger here.
                DirectionPressed = true;
                DirectionHoldTimer = DirectionHoldTime;
                Scroll(true);
            }
            else if (InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp) ||
                InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y >= MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y < MenuObjectManager.StickThreshold)
            {
                DirectionPressed = true;
                DirectionHoldTimer = DirectionHoldTime;
                Scroll(false);
            }
        }

        /// <summary>
        /// Moves the list cursor one step without wrapping, and plays the navigate sound only when
        /// it actually moved; with an empty list Count - 1 is -1, so down never moves.
        /// </summary>
        private void Scroll(bool down)
        {
            bool moved = false;
            if (down && SelectedWeaponIndex < PlayerWeaponManager.playerWeapons.Count - 1)
            {
                SelectedWeaponIndex++;
                moved = true;
            }
            else if (!down && SelectedWeaponIndex > 0)
            {
                SelectedWeaponIndex--;
                moved = true;
            }
            if (moved) SoundManager.PlayMenuNavigate();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The two horizontal lines at Position.Y + 140 and + 185 frame the header row drawn at
            // + 150.
            SpriteFont f = FontManager.HUDFont;

            // Draw lines around region
            Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, Position.Y + 140), new Vector2(1280, Position.Y + 140), 2, Color.DimGray, 0f);
            Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, Position.Y + 185), new Vector2(1280, Position.Y + 185), 2, Color.DimGray, 0f);

            // Input reminders
            Vector2 v = Position + new Vector2(600, -32);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftShoulder, v);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.RightShoulder, v + new Vector2(70, 0), f, "Toggle", 96);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.A, v + new Vector2(0, 32), f, "Equip", 48);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.X, v + new Vector2(150, 32), f, "Remove", 48);
            MenuObjectManager.DrawButton(spriteBatch, Buttons.Y, v + new Vector2(0, 64), f, "Reload Equipped", 48);

            // Draw column labels
            spriteBatch.DrawString(f, "Name", Position + new Vector2(50, 150), Color.White);
            // Headers after Name are right-aligned by subtracting their measured width, matching
            // the right-aligned values DrawWeaponCard draws at the same x offsets.
            string s = "Ammo";
            spriteBatch.DrawString(f, s, Position + new Vector2(420, 150) + new Vector2(-f.MeasureString(s).X, 0), Color.White);
            s = "DPS";
            spriteBatch.DrawString(f, s, Position + new Vector2(535, 150) + new Vector2(-f.MeasureString(s).X, 0), Color.White);
            s = "RPS";
            spriteBatch.DrawString(f, s, Position + new Vector2(650, 150) + new Vector2(-f.MeasureString(s).X, 0), Color.White);
            s = "Ammo/Gun Value";
            spriteBatch.DrawString(f, s, Position + new Vector2(945, 150) + new Vector2(-f.MeasureString(s).X, 0), Color.White);

            // Draw selected helicopter
            DrawHelicopterCard(spriteBatch, FontManager.MenuPopupFont, new Vector2(110, 125), helicopter, SelectedWeaponIndex);

            // Draw weapon cards
            // Top of the list
            if (SelectedWeaponIndex < 4)
            {
                // Near the top only the lower arrow is drawn and rows 0 to 6 fill the window, with
                // the highlight on the selected row.
                DrawArrow(spriteBatch, false);
                for (int i = 0; i < 7; i++)
                    DrawWeaponCard(spriteBatch, f, Position + new Vector2(0, 200 + 50 * i), i, i == SelectedWeaponIndex);
            }
            // Bottom
            else if (SelectedWeaponIndex > PlayerWeaponManager.WeaponCountMax - 4)
            {
                // Near the end the window shows the last seven slots of WeaponCountMax; with
                // WeaponCountMax 20, any cursor from 17 to 19 shows rows 13 to 19. Rows past the
                // current list count are left blank by the index overload.
                DrawArrow(spriteBatch, true);
                for (int i = 0; i < 7; i++)
                    DrawWeaponCard(spriteBatch, f, Position + new Vector2(0, 200 + 50 * i), PlayerWeaponManager.WeaponCountMax + i - 7, PlayerWeaponManager.WeaponCountMax + i - 7 == SelectedWeaponIndex);
            }
            // Middle
            else
            {
                // In the middle the window runs from cursor - 3 to cursor + 3 with the selected
                // row fourth; with cursor 10, rows 7 to 13 are drawn and row 7 sits at y offset
                // 200.
                DrawArrow(spriteBatch, true);
                DrawArrow(spriteBatch, false);
                for (int i = MathHelper.Clamp(SelectedWeaponIndex - 3, 0, PlayerWeaponManager.WeaponCountMax - 1); i < SelectedWeaponIndex + 4; i++)
                    DrawWeaponCard(spriteBatch, f, Position + new Vector2(0, 200 + 50 * (i - SelectedWeaponIndex + 3)), i, i == SelectedWeaponIndex);
            }
        }

        /// <summary>
        /// The sprite's centre is its origin; up draws it at (640, 55) unflipped, otherwise at
        /// (640, 690) flipped vertically.
        /// </summary>
        private void DrawArrow(SpriteBatch spriteBatch, bool up)
        {
            if (up) spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 55), null, Game1.ColorWhiteClear, 0, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height),
                1, SpriteEffects.None, 0);
            else spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(640, 690), null, Game1.ColorWhiteClear, 0, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height),
                1, SpriteEffects.FlipVertically, 0);
        }

        /// <summary>
        /// Indexes at or past the list count draw nothing, so windows sized by WeaponCountMax can
        /// show empty rows.
        /// </summary>
        private void DrawWeaponCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, int weaponIndex, bool highlight)
        {
            if (weaponIndex < PlayerWeaponManager.playerWeapons.Count)
                DrawWeaponCard(spriteBatch, font, position, PlayerWeaponManager.playerWeapons[weaponIndex], highlight);
        }

        /// <summary>
        /// Draws one row: an optional lime border 965 by 43, an EQUIP tag left of the row for
        /// equipped weapons, the weapon symbol, then name, ammo, DPS, RPS and the two costs.
        /// </summary>
        private void DrawWeaponCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, PlayerWeapon weapon, bool highlight)
        {
            if (highlight)
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 8, (int)position.Y - 6, 965, 43), 3, Color.Lime);
            if (PlayerWeaponManager.WeaponIsEquipped(weapon))
                spriteBatch.DrawString(font, "EQUIP", position + new Vector2(-90, 0), Color.Lime);

            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, position, weapon.SymbolSourceRectangle, Color.White);
            spriteBatch.DrawString(font, weapon.Name, position + new Vector2(50, 0), Color.White);
            string s = weapon.Ammo.ToString() + '/' + weapon.AmmoMax.ToString();
            spriteBatch.DrawString(font, s, position + new Vector2(420, 0) - new Vector2(font.MeasureString(s).X, 0), Color.White);
            s = weapon.DPS.ToString();
            spriteBatch.DrawString(font, s, position + new Vector2(535, 0) - new Vector2(font.MeasureString(s).X, 0), Color.White);
            s = weapon.RPS.ToString();
            spriteBatch.DrawString(font, s, position + new Vector2(645, 0) - new Vector2(font.MeasureString(s).X, 0), Color.White);
            // Costs use the "N" format with Game1.numberFormatInfo, so digit grouping and decimals
            // follow that format info.
            s = weapon.AmmoCost.ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(font, s, position + new Vector2(800, 0) - new Vector2(font.MeasureString(s).X, 0), Color.White);
            s = weapon.GunCost.ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(font, s, position + new Vector2(945, 0) - new Vector2(font.MeasureString(s).X, 0), Color.White);
        }

        /// <summary>
        /// The rotated helicopter sprite comes from the helicopter field while name, bars and slots
        /// come from heli; the card sits at a fixed screen position, not relative to Position.
        /// </summary>
        private void DrawHelicopterCard(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, PlayerHelicopter heli, int selectedWeaponIndex)
        {
            // Draw helicopter with blades
            helicopter.DrawHelicopterWithBlades(spriteBatch, position + new Vector2(10, 20), MathHelper.ToRadians(270));

            // Draw stats and weapons
            spriteBatch.DrawString(font, heli.Name, position + new Vector2(50, -20), Color.White);
            // Armor and fuel bars pass a tenth of their maximum as the size argument after the
            // position, so ArmorMax 300 gives 30.
            HUDManager.DrawStatusBar(spriteBatch, (int)heli.Armor, heli.ArmorMax, false, false, (int)(position.X + 50), (int)(position.Y + 20), heli.ArmorMax / 10, 15, HUDManager.StatusBarSprite, Color.Red, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.Red, 0, HUDManager.StatusBarSprite, Color.DarkRed, true);
            HUDManager.DrawStatusBar(spriteBatch, (int)heli.Fuel, heli.FuelMax, false, false, (int)(position.X + 50), (int)(position.Y + 40), (int)(0.1f * heli.FuelMax), 15, HUDManager.StatusBarSprite, Color.Lime, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.Lime, 0, HUDManager.StatusBarSprite, Color.DarkGreen, true);

            // Slots are 100 apart from x + 300; the selected slot gets a 95 by 76 lime border, and
            // when it is filled its full weapon row is also drawn at Position + (0, 100), above
            // the header band.
            for (int i = 0; i < heli.WeaponSlotCount; i++)
            {
                // Box around selector
                Vector2 v = position + new Vector2(300 + 100 * i, -17);
                if (i == SelectedHelicopterWeaponIndex)
                    Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)(v.X - 31), (int)(v.Y - 10), 95, 76), 3, Color.Lime);

                // Weapon inventory
                if (heli.Weapons[i] != null)
                {
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, v, heli.Weapons[i].SymbolSourceRectangle, Color.White);
                    HUDManager.DrawStatusBar(spriteBatch, heli.Weapons[i].Ammo, heli.Weapons[i].AmmoMax, false, false, (int)v.X - 21, (int)v.Y + 40, 75, 16, HUDManager.StatusBarSprite, Color.White, Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.Black, 0, HUDManager.StatusBarSprite, Color.DimGray, true);
                    // This row is drawn without highlight so it is not confused with the list
                    // cursor.
                    if (i == SelectedHelicopterWeaponIndex) DrawWeaponCard(spriteBatch, FontManager.HUDFont, Position + new Vector2(0, 100), heli.Weapons[i], false);
                }
                else
                {
                    // The first slot always takes a primary
                    if (i == 0) PlayerWeapon.DrawNullWeapon(spriteBatch, v, true);
                    else PlayerWeapon.DrawNullWeapon(spriteBatch, v, false);
                }
            }
        }
    }
}
