/*
 * A squad-selection screen where up to four gamepads join by pressing Start, and each joined
 * player moves their own name between a left "Pilots" column and a right "Squad" column. Update
 * reads shared input from InputManager and writes membership into
 * PlayerHelicopterManager.SquadIncludes. Confirm and cancel then route to a different menu
 * depending on MenuObjectManager.menuState, while Draw shows the same flags and hides buttons
 * whose actions Update would refuse. All input is ignored while a popup menu is present.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
// All menu object work related to the squad builder.

namespace ChopperStormV1_5
{
    class SquadBuilder : MenuObject
    {
        /// <summary>
        /// Position (100, 100) is the origin Draw uses for both column headers and every player
        /// row.
        /// </summary>
        public SquadBuilder()
            : base(new Vector2(100.0f), MenuType.Normal)
        {
            Name = "Squad Builder";
            Description = "Put Together Your Squad";
        }
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            // Fresh four-slot arrays, one per player index, so each entry to this screen zeroes
            // the versus kill and win tallies.
            VsStage.TotalKills = new int[4];
            VsStage.Wins = new int[4];
        }
        public override void Update()
        {
            if (!MenuObjectManager.popupMenuPresent)
            {
                #region STANDARD CONTROLS
                // Only pads at or above DefinedPlayerCount are polled, so an already-joined pad
                // cannot join twice. A Start press counts only on the frame it goes from released
                // to pressed. For example, with two players defined, pad 3 pressing Start calls
                // AssignPlayer(2, 3) and the count becomes 3.
                for (int index = InputManager.DefinedPlayerCount; index < 4; index++)
                {
                    if (InputManager.currentGamePadState[index].Buttons.Start == ButtonState.Pressed && InputManager.previousGamePadState[index].Buttons.Start == ButtonState.Released)
                    {
                        InputManager.AssignPlayer(InputManager.DefinedPlayerCount, index);
                        InputManager.DefinedPlayerCount++;
                    }
                }
                for (int index = 0; index < InputManager.DefinedPlayerCount; index++)
                {
                    // Right on the stick or D-pad moves a player into the squad and left moves
                    // them out. Each branch tests the current flag first, so holding the stick
                    // plays the navigate sound only once, on the frame the flag actually changes.
                    if (!PlayerHelicopterManager.SquadIncludes[index] && (InputManager.currentGamePadState[index].ThumbSticks.Left.X > MenuObjectManager.StickThreshold || InputManager.currentGamePadState[index].DPad.Right == ButtonState.Pressed))
                    {
                        SoundManager.PlayMenuNavigate();
                        PlayerHelicopterManager.SquadIncludes[index] = true;
                    }
                    else if (PlayerHelicopterManager.SquadIncludes[index] && (InputManager.currentGamePadState[index].ThumbSticks.Left.X < -MenuObjectManager.StickThreshold || InputManager.currentGamePadState[index].DPad.Left == ButtonState.Pressed))
                    {
                        SoundManager.PlayMenuNavigate();
                        PlayerHelicopterManager.SquadIncludes[index] = false;
                    }
                }
                #endregion
                #region SELECT2

                #region SELECT1
                // Pad 0 can always confirm. Pads 1 to 3 can also confirm, except on the launch pad
                // squad screen.
                if (InputManager.CheckJustPressed(0, Buttons.X) || (MenuObjectManager.menuState != MenuObjectManager.MenuState.LaunchPadSquadSelect && (InputManager.CheckJustPressed(1, Buttons.X) || InputManager.CheckJustPressed(2, Buttons.X) || InputManager.CheckJustPressed(3, Buttons.X))))
                {
                    switch (MenuObjectManager.menuState)
                    {
                        case MenuObjectManager.MenuState.LaunchPadSquadSelect:
                            // An empty squad cannot be confirmed; the press is silently ignored.
                            if (PlayerHelicopterManager.SquadSize > 0)
                            {
                                Select1();
                                // More squad members than owned helicopters opens a notification
                                // instead of moving on.
                                if (PlayerHelicopterManager.SquadSize > PlayerHelicopterManager.playerHelicopters.Count)
                                {
                                    MenuObjectManager.notificationPopupMenu.Initialize(0);
                                    // The hangar hint is added only while the carrier still has
                                    // armor.
                                    if (PlayerCarrier.Armor > 0.0f)
                                        MenuObjectManager.notificationPopupMenu.Description = "Squad size exceeds\nhelicopter count.\nReduce squad size or\npurchase helicopters\nat the hangar.";
                                    else
                                        MenuObjectManager.notificationPopupMenu.Description = "Squad size exceeds\nhelicopter count.";
                                }
                                else
                                {
                                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.LaunchPadChopperSelect, PlayerHelicopterManager.SquadLeaderDOA);
                                }
                            }
                            break;
                        case MenuObjectManager.MenuState.ArcadeSquadSelect:
                            if (PlayerHelicopterManager.SquadSize > 0)
                            {
                                Select1();
                                // The loop stops at the first included player who is not signed
                                // in. It then opens a popup that leads to ArcadeChopperSelect if
                                // the player continues, and the flag suppresses the direct jump
                                // below.
                                bool allPlayersSignedIn = true;
                                for (int index = 0; index < InputManager.DefinedPlayerCount; index++)
                                {
                                    if(PlayerHelicopterManager.SquadIncludes[index] && !InputManager.IsPlayerSignedIn(index))
                                    {
                                        MenuObjectManager.notifyAndGoPopupMenu.Initialize(PlayerHelicopterManager.SquadLeaderDOA);
                                        MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.ArcadeChopperSelect, true, null);
                                        MenuObjectManager.notifyAndGoPopupMenu.Description = "Warning: not all players\nare signed in. They will\nremain anonymous on the\nhigh score tables.\nContinue?";
                                        allPlayersSignedIn = false;
                                        break;
                                    }
                                }
                                if (allPlayersSignedIn)
                                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArcadeChopperSelect, PlayerHelicopterManager.SquadLeaderDOA);
                            }
                            break;
                        case MenuObjectManager.MenuState.BossRushSquadSelect:
                            if (PlayerHelicopterManager.SquadSize > 0)
                            {
                                Select1();
                                // Same sign-in check as the arcade case, but the popup leads to
                                // BossRushChopperSelect and mentions the best time tables.
                                bool allPlayersSignedIn = true;
                                for (int index = 0; index < InputManager.DefinedPlayerCount; index++)
                                {
                                    if (PlayerHelicopterManager.SquadIncludes[index] && !InputManager.IsPlayerSignedIn(index))
                                    {
                                        MenuObjectManager.notifyAndGoPopupMenu.Initialize(PlayerHelicopterManager.SquadLeaderDOA);
                                        MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.BossRushChopperSelect, true, null);
                                        MenuObjectManager.notifyAndGoPopupMenu.Description = "Warning: not all players\nare signed in. They will\nremain anonymous on the\nbest time tables.\nContinue?";
                                        allPlayersSignedIn = false;
                                        break;
                                    }
                                }
                                if (allPlayersSignedIn)
                                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.BossRushChopperSelect, PlayerHelicopterManager.SquadLeaderDOA);
                            }
                            break;
                        case MenuObjectManager.MenuState.VsSquadSelect:
                            // Versus needs at least two squad members, unlike the other modes,
                            // which need one.
                            if (PlayerHelicopterManager.SquadSize > 1)
                            {
                                Select1();
                                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsChopperSelect, PlayerHelicopterManager.SquadLeaderDOA);
                            }
                            break;
                        // These states fall through with no action, so an X press on them has no
                        // effect here.
                        case MenuObjectManager.MenuState.ArcadeChopperSelect:
                        case MenuObjectManager.MenuState.BossRushChopperSelect:
                            break;
                    }
                #endregion
                }
                else if (InputManager.CheckJustPressed(0, Buttons.B))
                {
                    // Only pad 0 can cancel. Deployed is cleared on all four players before the
                    // state check, so it happens even when the launch pad case below declines to
                    // leave.
                    for (int i = 0; i < 4; i++)
                        GameObjectManager.players[i].Deployed = false;
                    switch (MenuObjectManager.menuState)
                    {
                        case MenuObjectManager.MenuState.LaunchPadSquadSelect:
                            // Leaving the launch pad screen for the carrier requires carrier armor
                            // above zero. Draw hides the Cancel button under the same condition.
                            if (PlayerCarrier.Armor > 0)
                            {
                                Select2();
                                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, 0);
                            }
                            break;

                        case MenuObjectManager.MenuState.BossRushSquadSelect:
                            Select2();
                            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, 0);
                            // Returns the main menu cursor to the entry that opened this screen;
                            // the arcade and versus cases do the same with their own entries.
                            MenuObjectManager.Highlight(MenuObjectManager.bossRushMenu, 0);
                            break;
                        case MenuObjectManager.MenuState.ArcadeSquadSelect:
                            Select2();
                            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, 0);
                            MenuObjectManager.Highlight(MenuObjectManager.arcadeMenu, 0);
                            break;
                        case MenuObjectManager.MenuState.VsSquadSelect:
                            Select2();
                            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, 0);
                            MenuObjectManager.Highlight(MenuObjectManager.vsMenu, 0);
                            break;
                        case MenuObjectManager.MenuState.ArcadeChopperSelect:
                        case MenuObjectManager.MenuState.BossRushChopperSelect:
                            break;
                    }
                #endregion
                }
                else if (InputManager.CheckJustPressed(0, Buttons.Back))
                {
                    // Back on pad 0 clears all four membership flags, including those of slots
                    // that have no player yet.
                    SoundManager.PlayDeselect();
                    for (int index = 0; index < 4; index++)
                    {
                        PlayerHelicopterManager.SquadIncludes[index] = false;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Cancel is shown in every state except the launch pad screen with zero carrier armor,
            // matching the B handling in Update.
            if (PlayerCarrier.Armor > 0 || MenuObjectManager.menuState != MenuObjectManager.MenuState.LaunchPadSquadSelect)
                MenuObjectManager.DrawButton(spriteBatch, Buttons.B, new Vector2(100.0f, 650.0f), FontManager.MenuPopupFont, "Cancel");
            MenuObjectManager.DrawButton(spriteBatch, Buttons.Back, new Vector2(400.0f, 650.0f), FontManager.MenuPopupFont, "Reset");
            // Confirm appears with two or more members, or with one member outside versus. For
            // example, SquadSize 1 on VsSquadSelect shows no Confirm, which matches the Update
            // check.
            if (PlayerHelicopterManager.SquadSize > 1 || (PlayerHelicopterManager.SquadSize > 0 && MenuObjectManager.menuState != MenuObjectManager.MenuState.VsSquadSelect))
                MenuObjectManager.DrawButton(spriteBatch, Buttons.X, new Vector2(700.0f, 650.0f), FontManager.MenuPopupFont, "Confirm");

            // A one-pixel vertical line at x = 640 from top to y = 720 separates the Pilots column
            // from the Squad column.
            Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(640.0f, 0.0f), new Vector2(640.0f, 720.0f), 1.0f, Color.White, 0.0f);
            // The same arrow sprite is drawn twice either side of the divider, once at a quarter
            // turn and once at three quarters, each rotated about its own centre so the pair
            // points in opposite directions.
            spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(680.0f, 360.0f), null, Color.White, 0.5f * MathHelper.Pi, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1.0f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(MenuObjectManager.ArsenalArrowSprite, new Vector2(600.0f, 360.0f), null, Color.White, 1.5f * MathHelper.Pi, 0.5f * new Vector2(MenuObjectManager.ArsenalArrowSprite.Width, MenuObjectManager.ArsenalArrowSprite.Height), 1.0f, SpriteEffects.None, 0.0f);

            // The dark green shadow is drawn first so the bordered white text drawn next sits on
            // top of it.
            spriteBatch.DrawString(Font, "Pilots", Position + ShadowOffsetPosition, Color.DarkGreen);
            Game1.DrawStringBorder(spriteBatch, Font, "Pilots", Position, Color.White, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);

            spriteBatch.DrawString(Font, "Squad", Position + new Vector2(640.0f, 0.0f) + ShadowOffsetPosition, Color.DarkGreen);
            Game1.DrawStringBorder(spriteBatch, Font, "Squad", Position + new Vector2(640.0f, 0.0f), Color.White, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);

            for (int index = 0; index < 4; index++)
            {
                // Rows start two MenuSpacing steps below the headers, so slot 0 sits at spacing ×
                // 2 and slot 3 at spacing × 5.
                Vector2 drawPosition = Position + new Vector2(0.0f, MenuObjectManager.MenuSpacing * (index + 2));
                if (InputManager.DefinedPlayerCount > index)
                {
                    // An included player's name is shifted 640 pixels right into the Squad column;
                    // otherwise it stays on the Pilots side.
                    if (PlayerHelicopterManager.SquadIncludes[index])
                        Game1.DrawStringBorder(spriteBatch, FontManager.MenuPopupFont, InputManager.GetPlayerName(index), drawPosition + new Vector2(640.0f, 0.0f), Color.LightGreen, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);
                    else
                        Game1.DrawStringBorder(spriteBatch, FontManager.MenuPopupFont, InputManager.GetPlayerName(index), drawPosition, Color.LightGreen, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);
                }
                else
                    Game1.DrawStringBorder(spriteBatch, FontManager.MenuPopupFont, "Press Start to Join", drawPosition, Color.LightGreen, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);
            }
        }
    }
}
