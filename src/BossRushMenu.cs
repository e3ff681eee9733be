/*
 * Menu entry for boss rush mode that also shows the saved best-time tables while it is
 * highlighted. Selecting it opens squad selection only when the save data marks the mode unlocked;
 * otherwise it shows a popup. While highlighted, the shoulder buttons pick which table to show by
 * squad size, from 1 to PlayerHelicopterManager.MaxSquadSize, and the right stick scrolls it. Draw
 * lays out ten ranks from SaveManager.highScoreData, with one name line per squad member and a
 * time formatted by Steps2TimeString.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    public class BossRushMenu : MenuObject
    {
        /// <summary>
        /// Vertical scroll offset of the table in pixels: 0 at the top, negative when scrolled
        /// down.
        /// </summary>
        float ScrollAmount = 0;
        /// <summary>
        /// Squad size whose table is shown; it also decides which name and time arrays Draw reads.
        /// </summary>
        public int HighScorePlayerCount = 1;

        public BossRushMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Boss Rush";
            Description = "Challenge all the bosses";
        }
        public override void Update()
        {
            base.Update();

            if (Highlighted)
            {
                if (InputManager.CheckJustPressed(playerIndex, Buttons.RightShoulder))
                {
                    if (HighScorePlayerCount < PlayerHelicopterManager.MaxSquadSize)
                    {
                        // Switching tables resets the scroll, so the new table starts at its top.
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
                // Full stick deflection moves 10 pixels per frame. The clamp keeps the offset
                // between 0 and -450 per extra squad member, so a 3-player table scrolls at most
                // to -900.
                ScrollAmount += 10 * InputManager.currentGamePadState[playerIndex].ThumbSticks.Right.Y;
                if (ScrollAmount > 0)
                    ScrollAmount = 0;
                else if (ScrollAmount < -450 * (HighScorePlayerCount - 1))
                    ScrollAmount = -450 * (HighScorePlayerCount - 1);
            }
        }
        public override void Select1()
        {
            if (SaveManager.savedGameData.BossRushUnlocked)
            {
                base.Select1();
                // Squad selection is opened for player 0, not for the playerIndex that pressed.
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.BossRushSquadSelect, 0);
            }
            else
            {
                SoundManager.PlayDeselect();
                InputManager.NeutralizeControlState();
                MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                MenuObjectManager.notificationPopupMenu.Description = "Boss Rush mode is not\navailable until the\ncampaign has been\ncompleted!";
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Table origin is 512 pixels right of the menu base and one menu spacing down, shifted
            // by the scroll amount.
            Vector2 scorePosition = MenuObjectManager.BasePosition + new Vector2(512, MenuObjectManager.MenuSpacing + ScrollAmount);
            if (Highlighted)
            {
                if (HighScorePlayerCount > 1)
                {
                    // Hints subtract ScrollAmount again so they stay fixed while the table
                    // scrolls. The scroll and left-shoulder hints appear only above size 1, and
                    // the right-shoulder hint only below the maximum size.
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.RightThumbstickDown, scorePosition + new Vector2(560, 0 * MenuObjectManager.MenuSpacing - ScrollAmount));
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.LeftShoulder, scorePosition + new Vector2(560, -1.5f * MenuObjectManager.MenuSpacing - ScrollAmount));
                }
                if (HighScorePlayerCount < PlayerHelicopterManager.MaxSquadSize)
                    MenuObjectManager.DrawButton(spriteBatch, Buttons.RightShoulder, scorePosition + new Vector2(560, -1 * MenuObjectManager.MenuSpacing - ScrollAmount));

                // Each rank block is 48 pixels tall per squad member. The leader's line holds
                // rank, first name and time, and teammates' names follow 32 pixels apart. Name
                // arrays hold ten entries per member, indexed by i; time arrays hold ten, indexed
                // by i / size.
                switch (HighScorePlayerCount)
                {
                    case 1:
                        for (int i = 0; i < 10; i++)
                        {
                            string rank = (i + 1).ToString() + ".";
                            // Rank is right-aligned just left of the origin, and the time
                            // right-aligned at x 512, by subtracting each string's measured width.
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, rank, scorePosition + new Vector2(-FontManager.ChopperSelectionFont.MeasureString(rank).X, 48 * i), Color.LightGreen);
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames1p[i], scorePosition + new Vector2(64, 48 * i), Color.LightGreen);
                            string time = Steps2TimeString(SaveManager.highScoreData.bossTimes1p[i]);
                            spriteBatch.DrawString(FontManager.ChopperSelectionFont, time, scorePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(time).X, 48 * i), Color.LightGreen);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < 20; i++)
                        {
                            if (i % 2 == 0)
                            {
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames2p[i], scorePosition + new Vector2(64, 48 * i), Color.LightGreen);
                                string rank = (i / 2 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, rank, scorePosition + new Vector2(-FontManager.ChopperSelectionFont.MeasureString(rank).X, 48 * i), Color.LightGreen);
                                string time = Steps2TimeString(SaveManager.highScoreData.bossTimes2p[i / 2]);
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, time, scorePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(time).X, 48 * i), Color.LightGreen);
                            }
                            else
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames2p[i], scorePosition + new Vector2(64, 48 * (i - 1) + 32), Color.LightGreen);
                        }
                        break;
                    case 3:
                        for (int i = 0; i < 30; i++)
                        {
                            if (i % 3 == 0)
                            {
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames3p[i], scorePosition + new Vector2(64, 48 * i), Color.LightGreen);
                                string rank = (i / 3 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, rank, scorePosition + new Vector2(-FontManager.ChopperSelectionFont.MeasureString(rank).X, 48 * i), Color.LightGreen);
                                string time = Steps2TimeString(SaveManager.highScoreData.bossTimes3p[i / 3]);
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, time, scorePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(time).X, 48 * i), Color.LightGreen);
                            }
                            else
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames3p[i], scorePosition + new Vector2(64, 48 * (i - (i % 3)) + 32 * (i % 3)), Color.LightGreen);
                        }
                        break;
                    case 4:
                        for (int i = 0; i < 40; i++)
                        {
                            if (i % 4 == 0)
                            {
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames4p[i], scorePosition + new Vector2(64, 48 * i), Color.LightGreen);
                                string rank = (i / 4 + 1).ToString() + ".";
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, rank, scorePosition + new Vector2(-FontManager.ChopperSelectionFont.MeasureString(rank).X, 48 * i), Color.LightGreen);
                                string time = Steps2TimeString(SaveManager.highScoreData.bossTimes4p[i / 4]);
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, time, scorePosition + new Vector2(512 - FontManager.ChopperSelectionFont.MeasureString(time).X, 48 * i), Color.LightGreen);
                            }
                            else
                                spriteBatch.DrawString(FontManager.ChopperSelectionFont, SaveManager.highScoreData.bossNames4p[i], scorePosition + new Vector2(64, 48 * (i - (i % 4)) + 32 * (i % 4)), Color.LightGreen);
                        }
                        break;

                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Formats a step count as minutes:seconds:hundredths, treating 60 steps as one second;
        /// steps * 5 / 3 is steps * 100 / 60 reduced. Example: 3725 steps gives 3725 / 3600 = 1,
        /// 3725 / 60 % 60 = 2 and 3725 * 5 / 3 = 6208 % 100 = 8, so "1:02:08".
        /// </summary>
        private string Steps2TimeString(int steps)
        {
            return (steps / (60 * 60)).ToString() + ":" +
                   (steps / 60 % 60).ToString("00") + ":" +
                   ((steps * 5 / 3) % 100).ToString("00");
        }
    }
}
