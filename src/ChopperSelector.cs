/*
 * Draws and handles one helicopter slot in two menus: the hangar, where choosing a slot opens its
 * options or the store, and launch-pad selection, where each squad member in turn picks a
 * helicopter to deploy. Slots whose index is at or beyond the owned helicopter count are empty.
 * AlreadyDeployed is shared by Select1 and Draw, so a helicopter taken by an earlier player is
 * both refused and labelled. When the last squad member has chosen, Select1 switches the game to
 * the campaign map, places the squad beside the carrier and updates piloted-type records and a
 * medal.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class ChopperSelector : MenuObject
    {
        /// <summary>
        /// Slot number shown by this entry; compared with the owned helicopter count to tell owned
        /// from empty slots, and copied into CurrentChopperIndex when chosen.
        /// </summary>
        private int ChopperIndex = 0;

        /// <summary>
        /// Slots stack 150 pixels apart: slot 0 sits at (110, 125), slot 2 at (110, 425).
        /// </summary>
        public ChopperSelector(int i)
            : base(new Vector2(110, 125 + 150 * i), MenuType.Normal)
        {
            ChopperIndex = i;
        }

        public override void Update()
        {
            // Input, including base.Update, is only processed while the hangar or launch-pad
            // chopper list is showing; in every other menu state this entry does nothing here.
            if (MenuObjectManager.menuState == MenuObjectManager.MenuState.Hangar ||
            MenuObjectManager.menuState == MenuObjectManager.MenuState.LaunchPadChopperSelect)
            {
                base.Update();

                // Cancel is accepted from the controller that owns this menu and also from
                // controller 0, so player one can back out during another player's turn.
                if (InputManager.CheckJustPressed(playerIndex, Buttons.B) ||
                    InputManager.CheckJustPressed(playerIndex, Buttons.Back) ||
                    InputManager.CheckJustPressed(0, Buttons.B) ||
                    InputManager.CheckJustPressed(0, Buttons.Back))
                {
                    Select2();
                }
            }
        }

        public override void Select1()
        {
            base.Select1();

            switch (MenuObjectManager.menuState)
            {
                case MenuObjectManager.MenuState.Hangar:
                    MenuObjectManager.CurrentChopperIndex = ChopperIndex;

                    // Past the end of the owned list the slot is empty, so choosing it opens the
                    // store; e.g. with 2 owned, slots 0 and 1 open HangarOptions and slot 2 opens
                    // HelicopterStore.
                    if (ChopperIndex < PlayerHelicopterManager.playerHelicopters.Count)
                        MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HangarOptions, playerIndex);
                    else
                        MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HelicopterStore, playerIndex);
                    break;
                // Nothing happens if the slot is empty or its helicopter was taken by an earlier
                // player, so the same list stays open for another choice.
                case MenuObjectManager.MenuState.LaunchPadChopperSelect:
                    MenuObjectManager.CurrentChopperIndex = ChopperIndex;

                    //Deploy helicopter at slot
                    if (ChopperIndex < PlayerHelicopterManager.playerHelicopters.Count)
                    {
                        if (!AlreadyDeployed(PlayerHelicopterManager.playerHelicopters[ChopperIndex]))
                        {
                            GameObjectManager.players[playerIndex].Deploy(PlayerHelicopterManager.playerHelicopters[ChopperIndex]);

                            //Find next player to select helicopter
                            int nextPlayer = 4;
                            // Searches upward from the current player for the next squad member;
                            // e.g. with SquadIncludes {true, false, true, false}, player 0 hands
                            // over to 2, and player 2 finds nobody so nextPlayer stays 4.
                            for (int j = playerIndex + 1; j < 4; j++)
                            {
                                if (PlayerHelicopterManager.SquadIncludes[j])
                                {
                                    nextPlayer = j;
                                    break;
                                }
                            }

                            // 4 is one past the last player index, meaning every squad member has
                            // now chosen.
                            if (nextPlayer == 4) //Start Campaign
                            {
                                MusicManager.Play(MusicManager.Wind, true);
                                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignGame, 0);
                                Game1.gameState = Game1.GameState.Map;
                                // The squad starts 25 pixels right and down of the carrier.
                                // MapPlayers reads CanReturnToBase in its movement step before
                                // recomputing it, so clearing it here stops a value left from an
                                // earlier sortie from allowing an instant return on the first map
                                // frame.
                                MapObjectManager.mapPlayers.Initialize(MapObjectManager.mapCarrier.Position + new Vector2(25));
                                MapObjectManager.mapPlayers.CanReturnToBase = false;
                                // Records each flown helicopter type in the save data, indexed by
                                // the numeric value of helicopterType; the null check skips squad
                                // slots with no helicopter.
                                for (int k = 0; k < 4; k++)
                                {
                                    if (PlayerHelicopterManager.SquadIncludes[k] && GameObjectManager.players[k].helicopter != null)
                                        SaveManager.savedGameData.HelicoptersPiloted[(int)GameObjectManager.players[k].helicopter.helicopterType] = true;
                                }
                                // Medal 18 is awarded only once entries 0 to 5 of
                                // HelicoptersPiloted are all set; the unlocked check keeps it from
                                // being awarded again.
                                if (!SaveManager.savedGameData.medalUnlocked[18])
                                {
                                    bool awardMedal = true;

                                    for (int k = 0; k < 6; k++)
                                    {
                                        if (!SaveManager.savedGameData.HelicoptersPiloted[k])
                                        {
                                            awardMedal = false;
                                            break;
                                        }
                                    }

                                    if (awardMedal)
                                        MedalManager.AwardMedal(18);
                                }
                            }
                            else //Goto chopper select for next selected player
                            {
                                // Reopens this menu with the next squad member's index passed to
                                // GotoMenu.
                                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.LaunchPadChopperSelect, nextPlayer);
                            }
                        }
                    }
                    break;
            }
        }

        public override void Select2()
        {
            base.Select2();

            switch (MenuObjectManager.menuState)
            {
                // Backing out of the hangar returns to the carrier menu with the hangar entry
                // highlighted for this player.
                case MenuObjectManager.MenuState.Hangar:
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, 0);

                    MenuObjectManager.Highlight(MenuObjectManager.hangarMenu, playerIndex);
                    break;
                // Backing out of chopper selection goes to squad selection for player 0, whichever
                // player was choosing; deployments already made by earlier players are not
                // reversed in this method.
                case MenuObjectManager.MenuState.LaunchPadChopperSelect:
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.LaunchPadSquadSelect, 0);
                    break;
            }
        }

        /// <summary>
        /// Only players with a lower index than this menu's player are checked, because picks run
        /// in ascending order and those players have already chosen; for player 2, players 0 and 1
        /// are checked. The match is by reference, so two owned helicopters of the same type count
        /// as different.
        /// </summary>
        private bool AlreadyDeployed(PlayerHelicopter heli)
        {
            for (int i = 0; i < playerIndex; i++)
            {
                if (GameObjectManager.players[i].helicopter == heli)
                    return true;
            }
            return false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            SpriteFont font = FontManager.ChopperSelectionFont;

            // && binds tighter than ||, so the border appears when this entry is highlighted, or
            // when the hangar options menu is open for this slot.
            if (Highlighted || MenuObjectManager.menuState == MenuObjectManager.MenuState.HangarOptions
                && MenuObjectManager.CurrentChopperIndex == ChopperIndex)
            {
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)Position.X - 40, (int)Position.Y - 32, 690, 140),
                    3, Color.Lime);

                // During launch-pad selection the highlighted entry also draws the right-hand
                // panel dividers and a prompt naming the choosing player; with Position.X at 110
                // the prompt starts at x = 820.
                if (MenuObjectManager.menuState == MenuObjectManager.MenuState.LaunchPadChopperSelect)
                {
                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(775, 480), new Vector2(1280, 480),
                               3, Color.Gray, 0);

                    Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(775, 0), new Vector2(775, 1280),
                               3, Color.Gray, 0);

                    spriteBatch.DrawString(font, InputManager.GetPlayerName(playerIndex) + "\nselect helicopter.",
                            new Vector2(710 + Position.X, 520), Color.White);
                }
            }

            // Empty slot: the hangar states show a purchase prompt because selecting it opens the
            // store, and every other state tells the player to visit the hangar.
            if (ChopperIndex >= PlayerHelicopterManager.playerHelicopters.Count)
            {
                switch (MenuObjectManager.menuState)
                {
                    default:
                        spriteBatch.DrawString(font, "Visit the Hangar to\nPurchase Helicopter", Position, Color.White);
                        break;
                    case MenuObjectManager.MenuState.Hangar:
                    case MenuObjectManager.MenuState.HangarOptions:
                        spriteBatch.DrawString(font, "Purchase Helicopter", Position, Color.White);
                        break;
                }
            }
            else
            {
                PlayerHelicopter heli = PlayerHelicopterManager.playerHelicopters[ChopperIndex];

                // A helicopter taken by an earlier player shows only this label, matching Select1,
                // which refuses to deploy it.
                if (AlreadyDeployed(heli))
                {
                    spriteBatch.DrawString(font, "Already Deployed", Position, Color.White);
                }
                else
                {
                    // The helicopter icon is drawn rotated by three quarters of a turn.
                    heli.DrawHelicopterWithBlades(spriteBatch, Position + new Vector2(10, 20), 3 * MathHelper.PiOver2);

                    spriteBatch.DrawString(font, heli.Name, Position + new Vector2(50, -20), Color.White);

                    HUDManager.DrawStatusBar(spriteBatch, (int)heli.Armor, heli.ArmorMax, false, false,
                    (int)(Position.X + 50), (int)(Position.Y + 20), heli.ArmorMax / 10,
                    15, HUDManager.StatusBarSprite, Color.Red, Game1.WhitePixel, Color.Black, 1,
                    Game1.WhitePixel, Color.Red, 0, HUDManager.StatusBarSprite, Color.DarkRed, true);

                    HUDManager.DrawStatusBar(spriteBatch, (int)heli.Fuel, heli.FuelMax, false, false,
                        (int)(Position.X + 50), (int)(Position.Y + 40), (int)(0.1f * heli.FuelMax),
                        15, HUDManager.StatusBarSprite, Color.Lime, Game1.WhitePixel, Color.Black, 1,
                        Game1.WhitePixel, Color.Lime, 0, HUDManager.StatusBarSprite, Color.DarkGreen, true);
                    string text;

                    //Draw weapons
                    Vector2 weaponPosition;
                    // Three weapon rows 33 pixels apart, at y offsets -17, 16 and 49 and x offset
                    // 260. An empty first slot is always drawn with the true flag; later empty
                    // slots are drawn only below WeaponSlotCount, so slots the helicopter lacks
                    // stay blank.
                    for (int i = 0; i < 3; i++)
                    {
                        weaponPosition = Position + new Vector2(260, 33 * i - 17);
                        if (heli.Weapons[i] != null)
                        {
                            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                                weaponPosition,
                                heli.Weapons[i].SymbolSourceRectangle,
                                Color.White);

                            HUDManager.DrawStatusBar(spriteBatch, heli.Weapons[i].Ammo, heli.Weapons[i].AmmoMax, false, false,
                                (int)weaponPosition.X + 32, (int)weaponPosition.Y + 8, 75,
                                16, HUDManager.StatusBarSprite, Color.White, Game1.WhitePixel, Color.Black, 1,
                                Game1.WhitePixel, Color.Black, 0, HUDManager.StatusBarSprite, Color.DimGray, true);
                            
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, heli.Weapons[i].Name,
                                weaponPosition + new Vector2(125,0), Color.White);
                        }
                        else if (i == 0)
                            PlayerWeapon.DrawNullWeapon(spriteBatch, weaponPosition, true);
                        else if (i < heli.WeaponSlotCount)
                            PlayerWeapon.DrawNullWeapon(spriteBatch, weaponPosition, false);
                    }

                    // Same highlight test as the border; the stats panel is drawn right of the
                    // divider at x = 775.
                    if (Highlighted || MenuObjectManager.menuState == MenuObjectManager.MenuState.HangarOptions
                       && MenuObjectManager.CurrentChopperIndex == ChopperIndex)
                    {
                        weaponPosition = new Vector2(710 + Position.X, 125);
                        Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(775, 0), new Vector2(775, 1280),
                               3, Color.Gray, 0);

                        spriteBatch.DrawString(font, "Armor:", weaponPosition + new Vector2(0, 0), Color.White);
                        spriteBatch.DrawString(font, "Fuel: ", weaponPosition + new Vector2(0, 40), Color.White);
                        spriteBatch.DrawString(font, "Fuel/min: ", weaponPosition + new Vector2(0, 120), Color.White);
                        spriteBatch.DrawString(font, "Thrust: ", weaponPosition + new Vector2(0, 160), Color.White);
                        spriteBatch.DrawString(font, "Deg/s: ", weaponPosition + new Vector2(0, 200), Color.White);
                        spriteBatch.DrawString(font, "Value: ", weaponPosition + new Vector2(0, 280), Color.White);

                        // Values are right-aligned to the width of this sample string: each one is
                        // placed at offset minus its own measured width, so their right edges line
                        // up whatever the digit count.
                        float offset = font.MeasureString("Armor: 00000/00000").X;

                        text = heli.Armor.ToString() + "/" + (heli.ArmorMax).ToString();
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset,0) + new Vector2(-font.MeasureString(text).X, 0), Color.White);

                        text = ((int)heli.Fuel).ToString() + "/" + ((int)heli.FuelMax).ToString();
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset, 40) + new Vector2(-font.MeasureString(text).X, 0), Color.White);

                        // The (int) cast truncates; e.g. a FuelConsumptionRate of 0.01 shows 36.
                        text = ((int)(heli.FuelConsumptionRate * 3600)).ToString();
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset, 120) + new Vector2(-font.MeasureString(text).X, 0), Color.White);

                        // E.g. a ThrustMax of 0.25 shows 250.
                        text = ((int)(heli.ThrustMax * 1000)).ToString();
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset, 160) + new Vector2(-font.MeasureString(text).X, 0), Color.White);

                        // AngularSpeedMax is in radians; 0.05 rad is about 2.86 degrees, times 60
                        // is 171.9, shown as 171.
                        text = ((int)(MathHelper.ToDegrees(heli.AngularSpeedMax) * 60)).ToString();
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset, 200) + new Vector2(-font.MeasureString(text).X, 0), Color.White);

                        // The "N" format adds digit grouping and decimals as
                        // Game1.numberFormatInfo defines them.
                        text = heli.Price.ToString("N", Game1.numberFormatInfo);
                        spriteBatch.DrawString(font, text, weaponPosition
                            + new Vector2(offset, 280) + new Vector2(-font.MeasureString(text).X, 0), Color.White);
                    }
                }
            }
        }
    }
}
