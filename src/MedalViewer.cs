/*
 * Menu screen that lays the 22 medal icons out in rows of eight and moves a hover cursor over them
 * with the left stick or the D-pad. The hovered medal gets a green frame, its name and
 * description, and a marker when it is unlocked. B or Back returns to the main menu, or to the
 * pause menu outside the menus state, and highlights the medals entry there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class MedalViewer : MenuObject
    {
        /// <summary>
        /// Index of the hovered medal, 0 to 21; its row is Hover / 8 and its column is Hover % 8.
        /// </summary>
        int Hover = 0;
        Vector2 NamePosition = new Vector2(640, 120);

        public MedalViewer()
            : base(new Vector2(320, 256), MenuObject.MenuType.Normal)
        {
            Name = "Medals";
            Description = "Look Over Medals";
        }
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            // Set after base.Initialize, so this position replaces whatever the base chooses.
            DescriptionPosition = new Vector2(640, 180);
        }

        /// <summary>
        /// Left empty, without calling the base, so the select button does nothing on this screen.
        /// </summary>
        public override void Select1()
        {
        }
        public override void Select2()
        {
            base.Select2();
            if (Game1.gameState == Game1.GameState.Menus) MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, playerIndex);
            else MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Paused, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.medalsMenu, playerIndex);
        }

        public override void Update()
        {
            base.Update();

            UpdateSelection();
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back)) Select2();
        }

        private void UpdateSelection()
        {
            // The stick counts only on the frame it crosses the threshold, so holding it moves the
            // cursor once, like a D-pad press.
            if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X > MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X <= MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(playerIndex, Buttons.DPadRight))
            {
                // Stops at column 7 and at the last medal: 7 and 21 stay put, and 20 moves to 21.
                if (Hover % 8 != 7 && Hover < 21)
                {
                    SoundManager.PlayMenuNavigate();
                    Hover++;
                }
            }

            if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.X < -MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.X >= -MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(playerIndex, Buttons.DPadLeft))
            {
                // Stops at column 0.
                if (Hover % 8 != 0)
                {
                    SoundManager.PlayMenuNavigate();
                    Hover--;
                }
            }

            if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y < -MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y >= -MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(playerIndex, Buttons.DPadDown))
            {
                // Allowed from the first two rows only, and clamped to the last medal: 13 goes to
                // 21, and 15 goes to 23, then is clamped to 21.
                if (Hover < 16)
                {
                    SoundManager.PlayMenuNavigate();
                    Hover += 8;
                    if (Hover > 21) Hover = 21;
                }
            }

            if ((InputManager.currentGamePadState[playerIndex].ThumbSticks.Left.Y > MenuObjectManager.StickThreshold &&
                InputManager.previousGamePadState[playerIndex].ThumbSticks.Left.Y <= MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(playerIndex, Buttons.DPadUp))
            {
                // Allowed from the second and third rows, so Hover never goes negative.
                if (Hover > 7)
                {
                    SoundManager.PlayMenuNavigate();
                    Hover -= 8;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < 22; i++)
            {
                // Cells are 80 px apart: medal 9 is drawn at Position + (80, 80).
                MedalManager.DrawIcon(spriteBatch, Position + new Vector2(80 * (i % 8), 80 * (i / 8)), i);

                if (Hover == i)
                {
                    // The marker comes from the icon sheet cell at (0, 192) and is drawn beside
                    // the name only for unlocked medals.
                    if (SaveManager.savedGameData.medalUnlocked[i]) spriteBatch.Draw(MedalManager.Icons, new Vector2(896, NamePosition.Y - 32), new Rectangle(0, 192, 64, 64), Color.White);

                    // The 72x72 frame starts 4 px before the 64 px icon, leaving an even gap
                    // around it.
                    Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)Position.X + 80 * (i % 8) - 4, (int)Position.Y + 80 * (i / 8) - 4, 72, 72), 2, Color.LightGreen);

                    // Name and description come through the Medal getters, so locked secret medals
                    // show their hidden text here.
                    spriteBatch.DrawString(Font, MedalManager.medals[i].Name, NamePosition - 0.5f * Font.MeasureString(MedalManager.medals[i].Name) + ShadowOffsetPosition, Color.DarkGreen);
                    Game1.DrawStringBorder(spriteBatch, Font, MedalManager.medals[i].Name, NamePosition - 0.5f * Font.MeasureString(MedalManager.medals[i].Name), Color.White, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);

                    spriteBatch.DrawString(FontManager.HUDFont, MedalManager.medals[i].Description, DescriptionPosition - 0.5f * FontManager.HUDFont.MeasureString(MedalManager.medals[i].Description), Color.LightGreen);
                }
            }
        }
    }
}
