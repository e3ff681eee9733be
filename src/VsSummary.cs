/*
 * A results screen for versus matches. Pressing A or Start on any of the four controllers moves on
 * to the versus chopper selection menu. Draw lays out a table with one column per player included
 * in PlayerHelicopterManager.SquadIncludes. It shows each player's place, current kills, total
 * wins and total kills from the shared VsStage arrays. Values are drawn white where they are the
 * best among included players, or for first place, and light green otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class VsSummary : MenuObject
    {
        /// <summary>
        /// The entry is placed at x 640, and the winner title is centred on that point.
        /// </summary>
        public VsSummary()
            : base(new Vector2(640, 100), MenuType.Normal)
        {
            Name = "Vs Mode Results";
            Description = "Summary of Vs Matches";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsChopperSelect, playerIndex);
        }

        public override void Update()
        {
            // All four controllers are checked rather than only playerIndex, so any player can
            // continue. Select1 still passes this entry's playerIndex to GotoMenu.
            for (int j = 0; j < 4; j++)
            {
                if (InputManager.CheckJustPressed(j, Buttons.A) || InputManager.CheckJustPressed(j, Buttons.Start))
                    Select1();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The maxima start at 0 and count only included players. If every included player has
            // 0 in a row, all of them are highlighted.
            int highestKills = 0;
            int highestTotalKills = 0;
            int highestWins = 0;

            for (int j = 0; j < 4; j++)
            {
                if (PlayerHelicopterManager.SquadIncludes[j])
                {
                    if (VsStage.CurrentKills[j] > highestKills)
                        highestKills = VsStage.CurrentKills[j];

                    if (VsStage.TotalKills[j] > highestTotalKills)
                        highestTotalKills = VsStage.TotalKills[j];

                    if (VsStage.Wins[j] > highestWins)
                        highestWins = VsStage.Wins[j];
                }
            }

            // The winner's name is centred on Position by shifting it left by half its measured
            // width. It is drawn twice, first offset by 2 pixels in dark green as a shadow, then
            // in white on top.
            string text = InputManager.GetPlayerName(VsStage.WinnerIndex) + " Wins!";
            Vector2 offset = new Vector2(-0.5f * FontManager.MenuNormalFont.MeasureString(text).X, 0);
            spriteBatch.DrawString(FontManager.MenuNormalFont, text, Position + offset + new Vector2(2), Color.DarkGreen);
            spriteBatch.DrawString(FontManager.MenuNormalFont, text, Position + offset, Color.White);

            // Rows start 100 below the title at x 100, spaced 80 apart. Names sit at +0, place at
            // +80, kills at +160, total wins at +240 and total kills at +320.
            Vector2 position = new Vector2(100, Position.Y + 100);
            float stepSize = 80;
            spriteBatch.DrawString(FontManager.HUDFont, "Place", position + new Vector2(0, stepSize), Color.LightGreen);
            spriteBatch.DrawString(FontManager.HUDFont, "Kills", position + new Vector2(0, 2 * stepSize), Color.LightGreen);
            spriteBatch.DrawString(FontManager.HUDFont, "Total Wins", position + new Vector2(0, 3 * stepSize), Color.LightGreen);
            spriteBatch.DrawString(FontManager.HUDFont, "Total Kills", position + new Vector2(0, 4 * stepSize), Color.LightGreen);

            for (int j = 0; j < 4; j++)
            {
                // Columns are right-aligned on x = 450 + 225 * j by subtracting each string's
                // measured width. For example, player 2's values end at x 900.
                if (PlayerHelicopterManager.SquadIncludes[j])
                {
                    Color highlightColor = Color.White;
                    Color playerColor = Color.LightGreen;
                    Color color = playerColor;

                    // The name and the place number are white only for the player in first place.
                    if (VsStage.Places[j] == 1)
                        color = highlightColor;

                    text = InputManager.GetPlayerName(j);
                    offset = new Vector2(-FontManager.HUDFont.MeasureString(text).X, 0);
                    spriteBatch.DrawString(FontManager.HUDFont, text, position + offset + new Vector2(350 + 225 * j, 0), color);

                    text = VsStage.Places[j].ToString();
                    offset = new Vector2(-FontManager.MenuNormalFont.MeasureString(text).X, 0);
                    spriteBatch.DrawString(FontManager.MenuNormalFont, text, position + offset + new Vector2(350 + 225 * j, stepSize), color);
                    // The ordinal suffix is drawn starting at the column line, just right of the
                    // right-aligned number, so 2 is followed by nd.
                    switch (VsStage.Places[j])
                    {
                        case 1:
                            text = "st";
                            break;
                        case 2:
                            text = "nd";
                            break;
                        case 3:
                            text = "rd";
                            break;
                        case 4:
                            text = "th";
                            break;
                    }
                    spriteBatch.DrawString(FontManager.HUDFont, text, position + new Vector2(350 + 225 * j, stepSize), color);

                    // Ties share the highlight: every player whose value equals the row maximum is
                    // drawn white, and the others are drawn light green.
                    if (VsStage.CurrentKills[j] == highestKills)
                        color = highlightColor;
                    else
                        color = playerColor;

                    text = VsStage.CurrentKills[j].ToString();
                    offset = new Vector2(-FontManager.ChopperSelectionFont.MeasureString(text).X, 0);
                    spriteBatch.DrawString(FontManager.ChopperSelectionFont, text, position + offset + new Vector2(350 + 225 * j, 2 * stepSize), color);

                    if (VsStage.Wins[j] == highestWins)
                        color = highlightColor;
                    else
                        color = playerColor;

                    text = VsStage.Wins[j].ToString();
                    offset = new Vector2(-FontManager.ChopperSelectionFont.MeasureString(text).X, 0);
                    spriteBatch.DrawString(FontManager.ChopperSelectionFont, text, position + offset + new Vector2(350 + 225 * j, 3 * stepSize), color);

                    if (VsStage.TotalKills[j] == highestTotalKills)
                        color = highlightColor;
                    else
                        color = playerColor;

                    text = VsStage.TotalKills[j].ToString();
                    offset = new Vector2(-FontManager.ChopperSelectionFont.MeasureString(text).X, 0);
                    spriteBatch.DrawString(FontManager.ChopperSelectionFont, text, position + offset + new Vector2(350 + 225 * j, 4 * stepSize), color);
                }
            }

        }
    }
}
