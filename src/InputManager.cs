/*
 * Keeps gamepad state for four player slots and maps each slot to a physical controller through
 * playerIndex, so every lookup by slot number goes through that table. Initialize must run before
 * the rest, and Load fills the picture arrays. Update must run once per frame so that
 * CheckJustPressed can compare the current and previous states. AssignPlayer swaps controllers
 * between slots, re-reads both state arrays and refreshes that slot's picture. The sign-in, name
 * and picture helpers match slots to signed-in gamers by the mapped controller, and fall back to
 * built-in names and pictures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System;

namespace ChopperStormV1_5
{
    class InputManager
    {
        /// <summary>
        /// Held for its GraphicsDevice, which SetGamerPicture needs to decode profile pictures into
        /// textures.
        /// </summary>
        static Game1 ThisGame;

        public static int DefinedPlayerCount = 1;
        static string[] DefaultPlayerNames = new string[] { "Player A", "Player B", "Player C", "Player D" };
        static Texture2D[] DefaultGamerPictures = new Texture2D[4];
        /// <summary>
        /// The picture each slot currently shows. While it is the same object as the matching
        /// default, SetGamerPicture knows there is no decoded texture to dispose.
        /// </summary>
        static Texture2D[] GamerPictures = new Texture2D[4];
        /// <summary>
        /// Slot-to-controller table: entry i is the controller whose input drives player slot i.
        /// AssignPlayer changes it only by swapping two entries.
        /// </summary>
        public static PlayerIndex[] playerIndex = new PlayerIndex[4] { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };
        /// <summary>
        /// Indexed by slot rather than by controller, because each entry is read through the
        /// playerIndex table.
        /// </summary>
        public static GamePadState[] currentGamePadState = new GamePadState[4];
        public static GamePadState[] previousGamePadState = new GamePadState[4];
        

        public static void Initialize(Game1 thisGame)
        {
            ThisGame = thisGame;

            // Resets the mapping to identity, so slot 0 uses controller One and so on. Both arrays
            // get the same reading, so a button already held at start is not seen as a fresh press
            // on the first Update.
            for (int i = 0; i < 4; i++)
            {
                playerIndex[i] = (PlayerIndex)i;
                currentGamePadState[i] = GamePad.GetState(playerIndex[i]);
                previousGamePadState[i] = GamePad.GetState(playerIndex[i]);
            }
        }
        public static void Load(ContentManager content)
        {
            DefaultGamerPictures[0] = content.Load<Texture2D>("Sprites/DefaultGamerPictures/dgp0");
            DefaultGamerPictures[1] = content.Load<Texture2D>("Sprites/DefaultGamerPictures/dgp1");
            DefaultGamerPictures[2] = content.Load<Texture2D>("Sprites/DefaultGamerPictures/dgp2");
            DefaultGamerPictures[3] = content.Load<Texture2D>("Sprites/DefaultGamerPictures/dgp3");  
            
            // Every slot starts on its default picture; SetGamerPicture later replaces one slot's
            // entry.
            for (int i = 0; i < 4; i++)
                GamerPictures[i] = DefaultGamerPictures[i];
        }
        public static void Update()
        {
            // The old current states become the previous ones before polling, so CheckJustPressed
            // sees one frame of change. A second Update in the same frame would make a held press
            // look old.
            currentGamePadState.CopyTo(previousGamePadState, 0);

            for (int i=0; i<4; i++)
                currentGamePadState[i] = GamePad.GetState(playerIndex[i]);
                
        }
        /// <summary>
        /// Gives slot playerToSet the controller now held by slot valueToSetItTo by swapping the
        /// two entries. Example: with {One, Two, Three, Four}, AssignPlayer(0, 2) gives {Three,
        /// Two, One, Four}.
        /// </summary>
        public static void AssignPlayer(int playerToSet, int valueToSetItTo)
        {
            

            int otherPlayerWithThisIndex = 0;
            // Finds the slot holding the requested controller. With distinct entries that is
            // valueToSetItTo itself; with duplicates the last match wins.
            for (int i = 0; i < 4; i++)
            {
                if (playerIndex[i] == playerIndex[valueToSetItTo])
                    otherPlayerWithThisIndex = i; 
            }

            PlayerIndex previousIndex = playerIndex[playerToSet];
            playerIndex[playerToSet] = playerIndex[valueToSetItTo];
            playerIndex[otherPlayerWithThisIndex] = previousIndex;

            // Both states are re-read through the new mapping, so a button held on the newly
            // assigned controller is not reported as just pressed.
            for (int i=0; i<4; i++)
            {
                previousGamePadState[i] = GamePad.GetState(playerIndex[i]);
                currentGamePadState[i] = GamePad.GetState(playerIndex[i]);
            }

            SaveManager.savedGameData.VibrationsOn[playerToSet] = true;
            SoundManager.PlayStart();

            SetGamerPicture(playerToSet);
        }
        /// <summary>
        /// Opens the sign-in guide only when slot gamePlayer has no non-guest gamer. The request is
        /// for a single pane and does not name the slot's controller.
        /// </summary>
        public static void SignInPlayer(int gamePlayer, bool onlineOnly)
        {
            if (!IsPlayerSignedIn(gamePlayer))
                Guide.ShowSignIn(1, onlineOnly);
        }
        /// <summary>
        /// Takes a slot number and maps it through playerIndex. A guest on that controller does not
        /// count, but the search goes on to other gamers on the same controller.
        /// </summary>
        public static bool IsPlayerSignedIn(int i)
        {
            for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
            {
                if (Gamer.SignedInGamers[j].PlayerIndex == playerIndex[i])
                {
                    Gamer signedInGamer = Gamer.SignedInGamers[j];
                    if (signedInGamer.IsGuest == false)
                        return true;
                }    
            }

            return false;
        }
        /// <summary>
        /// Same test as the slot overload, but for a physical controller, without going through the
        /// mapping.
        /// </summary>
        public static bool IsPlayerSignedIn(PlayerIndex i)
        {
            for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
            {
                if (Gamer.SignedInGamers[j].PlayerIndex == i)
                {
                    Gamer signedInGamer = Gamer.SignedInGamers[j];
                    if (signedInGamer.IsGuest == false)
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns the gamertag of the first signed-in gamer on the slot's controller, guest or
        /// not. Otherwise it returns the built-in name, such as Player C for slot 2.
        /// </summary>
        public static string GetPlayerName(int i)
        {
            for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
            {
                if (Gamer.SignedInGamers[j].PlayerIndex == playerIndex[i])
                {
                    return Gamer.SignedInGamers[j].Gamertag;
                }
            }
            return DefaultPlayerNames[i];
        }
        public static void SetGamerPicture(int i)
        {
            // A picture decoded by an earlier call is released before it is replaced.
            if (GamerPictures[i] != DefaultGamerPictures[i])
                GamerPictures[i].Dispose();
            // Uses the first signed-in gamer on the slot's controller. The profile picture stream
            // is closed once the texture is built, and the texture stays here until the next call
            // replaces it.
            for (int j = 0; j < Gamer.SignedInGamers.Count; j++)
            {
                if (Gamer.SignedInGamers[j].PlayerIndex == playerIndex[i])
                {
                    using (var picture = Gamer.SignedInGamers[j].GetProfile().GetGamerPicture())
                        GamerPictures[i] = Texture2D.FromStream(ThisGame.GraphicsDevice, picture);
                    return;
                }
            }
                
            // No gamer is on this controller, so the slot falls back to its shared default, which
            // the check above keeps from being disposed.
            GamerPictures[i] = DefaultGamerPictures[i];
        }
        /// <summary>
        /// Points every slot back at its default picture, so the next SetGamerPicture call for a
        /// slot finds nothing to dispose.
        /// </summary>
        public static void ResetGamerPictures()
        {
            GamerPictures[0] = DefaultGamerPictures[0];
            GamerPictures[1] = DefaultGamerPictures[1];
            GamerPictures[2] = DefaultGamerPictures[2];
            GamerPictures[3] = DefaultGamerPictures[3];
        }
        public static Texture2D GetPlayerPicture(int i)
        {
            return GamerPictures[i];   
        }
        /// <summary>
        /// True only on the frame a button goes from released to pressed, using the state pair from
        /// the last Update. The parameter is a slot index that hides the field of the same name,
        /// and the states were already read through the mapping.
        /// </summary>
        public static bool CheckJustPressed(int playerIndex, Buttons button)
        {
            switch (button)
            {
                case Buttons.A:
                // Any button not listed below, such as a trigger, falls into this case and tests
                // A.
                default:
                    if (currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.A == ButtonState.Released)
                        return true;
                    break;
                case Buttons.B:
                    if (currentGamePadState[playerIndex].Buttons.B == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.B == ButtonState.Released)
                        return true;
                    break;
                case Buttons.X:
                    if (currentGamePadState[playerIndex].Buttons.X == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.X == ButtonState.Released)
                        return true;
                    break;
                case Buttons.Y:
                    if (currentGamePadState[playerIndex].Buttons.Y == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.Y == ButtonState.Released)
                        return true;
                    break;
                case Buttons.Start:
                    if (currentGamePadState[playerIndex].Buttons.Start == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.Start == ButtonState.Released)
                        return true;
                    break;
                case Buttons.Back:
                    if (currentGamePadState[playerIndex].Buttons.Back == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.Back == ButtonState.Released)
                        return true;
                    break;
                case Buttons.LeftShoulder:
                    if (currentGamePadState[playerIndex].Buttons.LeftShoulder == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.LeftShoulder == ButtonState.Released)
                        return true;
                    break;
                case Buttons.RightShoulder:
                    if (currentGamePadState[playerIndex].Buttons.RightShoulder == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.RightShoulder == ButtonState.Released)
                        return true;
                    break;
                case Buttons.LeftStick:
                    if (currentGamePadState[playerIndex].Buttons.LeftStick == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.LeftStick == ButtonState.Released)
                        return true;
                    break;
                case Buttons.RightStick:
                    if (currentGamePadState[playerIndex].Buttons.RightStick == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.RightStick == ButtonState.Released)
                        return true;
                    break;
                case Buttons.DPadDown:
                    if (currentGamePadState[playerIndex].DPad.Down == ButtonState.Pressed && previousGamePadState[playerIndex].DPad.Down == ButtonState.Released)
                        return true;
                    break;
                case Buttons.DPadLeft:
                    if (currentGamePadState[playerIndex].DPad.Left == ButtonState.Pressed && previousGamePadState[playerIndex].DPad.Left == ButtonState.Released)
                        return true;
                    break;
                case Buttons.DPadUp:
                    if (currentGamePadState[playerIndex].DPad.Up == ButtonState.Pressed && previousGamePadState[playerIndex].DPad.Up == ButtonState.Released)
                        return true;
                    break;
                case Buttons.DPadRight:
                    if (currentGamePadState[playerIndex].DPad.Right == ButtonState.Pressed && previousGamePadState[playerIndex].DPad.Right == ButtonState.Released)
                        return true;
                    break;
                case Buttons.BigButton:
                    if (currentGamePadState[playerIndex].Buttons.BigButton == ButtonState.Pressed && previousGamePadState[playerIndex].Buttons.BigButton == ButtonState.Released)
                        return true;
                    break;
            }
            
            return false;
        }

        /// <summary>
        /// Sets previous equal to current from a fresh read, so a button held at this moment cannot
        /// register as just pressed on the next check.
        /// </summary>
        public static void NeutralizeControlState()
        {
            for (int i = 0; i < 4; i++)
            {
                previousGamePadState[i] = GamePad.GetState(playerIndex[i]);
                currentGamePadState[i] = GamePad.GetState(playerIndex[i]);
            }
        }
    }
}
