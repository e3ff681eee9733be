/*
 * Two menu entries that work on shared game state. ArcadeMenu is a menu item that, while
 * highlighted, draws a scrollable arcade high-score table for the squad size the player picks with
 * the shoulder buttons, and selecting it opens squad selection. HelicopterSeller is a popup that
 * shows the resale value of the helicopter at MenuObjectManager.CurrentChopperIndex. It credits
 * that value and removes the helicopter on A, or returns to hangar options on B. The tables come
 * from SaveManager.highScoreData, and the helicopter list and credits from
 * PlayerHelicopterManager. Draw relies on the ScrollAmount and HighScorePlayerCount values that
 * Update has left.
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
    public class ArcadeMenu : MenuObject
    {
        /// <summary>
        /// Vertical offset of the score table in pixels. Update keeps it between -450 *
        /// (HighScorePlayerCount - 1) and 0, and resets it to 0 whenever the squad size changes.
        /// </summary>
        float ScrollAmount;
        /// <summary>
        /// Selects which table is drawn, from 1 up to PlayerHelicopterManager.MaxSquadSize. Draw's
        /// switch has cases for 1 to 4, and any other value draws no table.
        /// </summary>
        public int HighScorePlayerCount = 1;
        public ArcadeMenu(Vector2 position) : base(position, MenuType.Normal)
        {
            Name = "Arcade";
            Description = "Go for the highest score possible";
        }
        public override void Update()
        {
            base.Update();
            // Input is read only while the entry is highlighted, so the chosen squad size and
            // scroll stay as they were when focus moves away.
            if (Highlighted)
            {
                if (InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder))
                {
                    if (HighScorePlayerCount < PlayerHelicopterManager.MaxSquadSize)
                    {
                        HighScorePlayerCount++;
                        ScrollAmount = 0;
                    }
                }
                if (InputManager.CheckJustPressed(playerIndex, Buttons.LeftShoulder))
                {
                    if (HighScorePlayerCount > 1)
                    {
                        HighScorePlayerCount--;
                        ScrollAmount = 0;
                    }
                }
                // Each update adds ten times the right stick's Y. Pushing the stick down (negative
                // Y) moves the table up, so holding it fully down for 45 updates reaches -450.
                ScrollAmount += 10f * InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y;
                // The clamp allows 450 pixels of scroll per extra squad member: 0 for one player
                // (no scrolling at all) and -1350 for four players.
                if (ScrollAmount > 0)
                    ScrollAmount = 0;
                else if(ScrollAmount < -450 * (HighScorePlayerCount - 1))
                    ScrollAmount = -450 * (HighScorePlayerCount - 1);
            }
        }
        public override void Select1()
        {
            base.Select1();
            // Passes player index 0 rather than this entry's playerIndex.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArcadeSquadSelect,0);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // The table origin includes ScrollAmount so the rows move with it. The button hints
            // below subtract ScrollAmount again, so they stay fixed while the table scrolls.
            Vector2 basePosition = MenuObjectManager.BasePosition + new Vector2(512, MenuObjectManager.MenuSpacing + ScrollAmount);
            if(Highlighted)
            {
                if (HighScorePlayerCount > 1)
                {
                    // The scroll and squad-size-down hints appear only when there is more than one
                    // player, which is also when scrolling is possible. The squad-size-up hint
                    // appears only below the maximum.
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.RightThumbstickDown, basePosition + new Vector2(560, 0 * MenuObjectManager.MenuSpacing - ScrollAmount));
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftShoulder, basePosition + new Vector2(560, -1.5f * MenuObjectManager.MenuSpacing - ScrollAmount));
                }
                if (HighScorePlayerCount < PlayerHelicopterManager.MaxSquadSize)
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.RightShoulder, basePosition + new Vector2(560, - MenuObjectManager.MenuSpacing - ScrollAmount));
                string drawString;
                // Every case draws ten ranked entries. The rank number is right-aligned to end at
                // x 0, the name starts at x 64, and the score is right-aligned to end at x 512.
                switch (HighScorePlayerCount)
                {
                    case 1:
                        // In the one-player table, entry i sits at y = 48 * i, for example the
                        // tenth at 432.
                        for (int i = 0; i < 10; i++)
                        {
                            // position
                            drawString = (i + 1).ToString() + ".";
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString,  basePosition + new Vector2(0 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                            // name
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames1p[i], basePosition + new Vector2(64, i * 48), Color.LightGreen);
                            // score
                            drawString =  SaveManager.highScoreData.arcadeScores1p[i].ToString();
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont,  drawString, basePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                        }
                        break;
                    case 2:
                        // The two-player names array holds two names per entry: index 2k is the
                        // name on the rank line and 2k+1 is the squadmate's. Scores are indexed by
                        // entry (i / 2). For example, i = 4 draws rank 3 with score [2] at y 192,
                        // and i = 5 draws the squadmate at (5 - 1) * 48 + 32 = 224.
                        for (int i = 0; i < 20; i++)
                        {
                            if (i % 2 == 0)
                            {
                                // name
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames2p[i], basePosition + new Vector2(64, i * 48), Color.LightGreen);
                                // position
                                drawString = (i / 2 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(0 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                                // score
                                drawString = SaveManager.highScoreData.arcadeScores2p[i/2].ToString();
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                            }
                            else// squadmate's name
                            {
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames2p[i], basePosition + new Vector2(64, (i-1) * 48 + 32), Color.LightGreen);
                            }
                        }
                        break;
                    case 3:
                        // Three-player entries take 144 pixels each, with the squadmates 32 and 64
                        // pixels below the rank line.
                        for (int i = 0; i < 30; i++)
                        {
                            if (i % 3 == 0)
                            {
                                // name
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames3p[i], basePosition + new Vector2(64, i * 48), Color.LightGreen);
                                // position
                                drawString = (i / 3 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(0 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                                // score
                                drawString = SaveManager.highScoreData.arcadeScores3p[i / 3].ToString();
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                            }
                            else// squadmate's name
                            {
                                // The squadmate's y is the entry's base row (i - i % 3) * 48 plus
                                // 32 per squadmate. For example, i = 7 gives 6 * 48 + 32 = 320
                                // inside the entry that starts at 288.
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames3p[i], basePosition + new Vector2(64, (i - i % 3) * 48 + 32 * (i % 3)), Color.LightGreen);
                            }
                        }
                        break;
                    case 4:
                        // Four-player entries take 192 pixels each, laid out like the smaller
                        // tables with three squadmate lines.
                        for (int i = 0; i < 40; i++)
                        {
                            if (i % 4 == 0)
                            {
                                // name
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames4p[i], basePosition + new Vector2(64, i * 48), Color.LightGreen);
                                // position
                                drawString = (i / 4 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(0 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                                // score
                                drawString = SaveManager.highScoreData.arcadeScores4p[i / 4].ToString();
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, drawString, basePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(drawString).X, i * 48), Color.LightGreen);
                            }
                            else// squadmate's name
                            {
                                // For example, i = 6 gives (6 - 2) * 48 + 2 * 32 = 256, the second
                                // squadmate of the entry starting at 192.
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.arcadeNames4p[i], basePosition + new Vector2(64, (i - i % 4) * 48 + 32 * (i % 4)), Color.LightGreen);
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Popup centered at (640, 360) that acts on the helicopter at
    /// MenuObjectManager.CurrentChopperIndex.
    /// </summary>
    public class HelicopterSeller : MenuObject
    {
        public HelicopterSeller() : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Sell Helicopter";
            Description = "";
        }
        public override void Select1()
        {
            base.Select1();
            // The sale value is Price / SaleDivisor truncated to int. It is read and credited
            // before RemoveAt, because afterwards the index refers to the next helicopter in the
            // list, or to nothing.
            PlayerHelicopterManager.Credits += (int) (PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex].Price / PlayerHelicopterManager.SaleDivisor);
            PlayerHelicopterManager.playerHelicopters.RemoveAt(MenuObjectManager.CurrentChopperIndex);
            // RemoveAt shifts later helicopters down one index. The hangar is reopened rather than
            // the options menu for the sold helicopter.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Hangar, playerIndex);
        }
        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HangarOptions, playerIndex);
            // Cancelling returns to the hangar options and re-highlights the sell entry, so the
            // cursor lands where the player opened the popup.
            MenuObjectManager.Highlight(MenuObjectManager.sellHelicopterMenu, playerIndex);
        }
        /// <summary>
        /// Does not call base.Update. B is checked first, so if A and B are both pressed on the
        /// same frame, the popup cancels.
        /// </summary>
        public override void Update()
        {
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B))
                Select2();
            else if (InputManager.CheckJustPressed(playerIndex, Buttons.A))
                Select1();
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // Uses the same truncated formula as Select1, so the displayed price equals the amount
            // credited. It is formatted with "N" and Game1.numberFormatInfo.
            string drawString = "Price: " + ((int) (PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex].Price / PlayerHelicopterManager.SaleDivisor)).ToString("N", Game1.numberFormatInfo) + " Credits";
            // Centered horizontally on the popup position, 30 pixels above it.
            spriteBatch.DrawString(Font, drawString, Position + new Vector2(-0.5f * Font.MeasureString(drawString).X, -30), Color.White);
        }
    }
}
