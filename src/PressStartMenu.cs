/*
 * Title-screen menu that waits for a fresh Start or A press on any of the four gamepads and binds
 * that pad to the slot PlayerSet. It then steps through a small state machine. After a short
 * delay, and once the Guide is closed, it loads that slot's gamer name, picture, save data and
 * high scores, and after another delay it opens the main menu. The two flags mark these phases;
 * with both false the menu polls input.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PressStartMenu : MenuObject
    {
        public GamePadState[] previousGamePadState;
        public GamePadState[] currentGamePadState;

        private bool GoingToMainMenu;
        private bool GoingToLoadScreen;
        private int MainMenuTimer;
        private int LoadScreenTimer;

        public int PlayerSet;

        public int OldPosition;
        public PlayerIndex ReplacedPlayer;

        public PressStartMenu(Vector2 position, int playerSet) : base(position, MenuType.Normal)
        {
            // Both arrays start from the same reading so a button already held when the menu is
            // built is not seen as a new press.
            previousGamePadState = new GamePadState[]
            {
                GamePad.GetState(PlayerIndex.One),
                GamePad.GetState(PlayerIndex.Two),
                GamePad.GetState(PlayerIndex.Three),
                GamePad.GetState(PlayerIndex.Four)
            };

            currentGamePadState = new GamePadState[]
            {
                GamePad.GetState(PlayerIndex.One),
                GamePad.GetState(PlayerIndex.Two),
                GamePad.GetState(PlayerIndex.Three),
                GamePad.GetState(PlayerIndex.Four)
            };

            PlayerSet = playerSet;

            Name = "Press Start";
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            InputManager.NeutralizeControlState();
            InputManager.ResetGamerPictures();
            SaveManager.storageDevice = null;
            GoingToMainMenu = false;
            GoingToLoadScreen = false;
        }

        public override void Update()
        {
            if (!GoingToMainMenu && !GoingToLoadScreen)
            {
                // The previous states are a copy, so the new reading does not overwrite them.
                previousGamePadState = currentGamePadState.ToArray(); // Copy data, do not reference
                currentGamePadState = new GamePadState[]
                {
                    GamePad.GetState(PlayerIndex.One),
                    GamePad.GetState(PlayerIndex.Two),
                    GamePad.GetState(PlayerIndex.Three),
                    GamePad.GetState(PlayerIndex.Four)
                };

                // The loop does not stop at a match, so if two pads press in the same update the
                // higher-numbered one ends up bound.
                for (int i = 0; i < 4; i++)
                {
                    // A press counts only on the Released-to-Pressed edge between two consecutive
                    // updates.
                    if (currentGamePadState[i].Buttons.Start == ButtonState.Pressed && previousGamePadState[i].Buttons.Start == ButtonState.Released ||
                        currentGamePadState[i].Buttons.A == ButtonState.Pressed && previousGamePadState[i].Buttons.A == ButtonState.Released)
                    {
                        // OldPosition is the slot currently holding pad i; if none does, it keeps
                        // its previous value.
                        for (int j = 0; j < 4; j++)
                        {
                            if ((int)InputManager.playerIndex[j] == i)
                                OldPosition = j;
                        }

                        // Swaps pad i into PlayerSet and moves the displaced pad to i's old slot,
                        // e.g. [One, Two, Three, Four] with PlayerSet 0 and pad Three gives
                        // [Three, Two, One, Four]. If pad i already sits in PlayerSet, the swap
                        // writes it back unchanged.
                        ReplacedPlayer = InputManager.playerIndex[PlayerSet];
                        InputManager.playerIndex[PlayerSet] = (PlayerIndex)i;
                        InputManager.playerIndex[OldPosition] = ReplacedPlayer;
                        InputManager.DefinedPlayerCount = 1;

                        SoundManager.PlayStart();

                        InputManager.SignInPlayer(PlayerSet, false);
                        GoingToLoadScreen = true;
                        LoadScreenTimer = 10;
                        MainMenuTimer = 0;
                    }
                }
            }
            else if (GoingToLoadScreen)
            {
                // With LoadScreenTimer at 10, loading is first tried on the eleventh update and
                // retried each update while the Guide is visible.
                if (LoadScreenTimer > 0)
                    LoadScreenTimer--;
                else
                {
                    if (!Guide.IsVisible)
                    {
                        Game1.PrimaryGamerName = InputManager.GetPlayerName(PlayerSet);
                        InputManager.SetGamerPicture(PlayerSet);
                        SaveManager.LoadGameData(PlayerSet);
                        SaveManager.LoadHighScores();
                        GoingToMainMenu = true;
                        GoingToLoadScreen = false;
                        MainMenuTimer = 10;
                    }
                }
            }
            else if (GoingToMainMenu)
            {
                // Same 10-step countdown, then a single GotoMenu call.
                if (MainMenuTimer > 0)
                    MainMenuTimer--;
                else
                {
                    GoingToMainMenu = false;
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, PlayerSet);
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The DarkGreen shadow is drawn first, offset, so the bordered white text lands on
            // top.
            spriteBatch.DrawString(FontManager.MenuNormalFont, "Press Start", Position + ShadowOffsetPosition, Color.DarkGreen);
            Game1.DrawStringBorder(spriteBatch, Font, "Press Start", Position, Color.White, BorderWidth, Color.Black, Color.Black, Color.Black, Color.Black);
        }
    }
}
