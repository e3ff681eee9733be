/*
 * Drives the game's menus through the virtual pad and checks the results in game state, the save
 * file and console output. Every test begins with Start, which clears the save so the title writes
 * defaults. Choose highlights and confirms items, and Listed reads which items are showing.
 * PauseArcade reaches the pause menu through a real arcade game, so the pause versions of Options
 * and Help can be compared with the main-menu ones. Several tests put back the save, the display
 * matrix or trial mode at the end, since later tests share them.
 */
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.IO;
using System.Linq;
using Xunit;
using State = ChopperStormV1_5.MenuObjectManager.MenuState;

namespace ChopperStorm.Tests
{
    /// <summary>
    /// Options, screen adjust, reset scores, help, exit and the purchase offer, each reached from
    /// the main menu (and the pause menu) with the pad.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// On the main menu with no save: the title loads the defaults and writes them.
        /// </summary>
        static void Start()
        {
            // Deleting any existing save means the title finds none and falls back to defaults, so
            // each test starts from the same options and scores.
            if (File.Exists(GameHost.SaveFile))
                File.Delete(GameHost.SaveFile);
            GameHost.ToMainMenu();
        }

        static void Choose(string name)
        {
            // The named item must be reachable on the current menu for MoveTo to highlight it
            // before A confirms it.
            GameHost.MoveTo(name);
            GameHost.Press(Buttons.A);
        }

        static string[] Listed()
        {
            // Only active menu objects are listed, sorted by their Y position, so the array
            // follows the on-screen order and can be compared with an expected list.
            return GameHost.Get(() => MenuObjectManager.menuObjects.Where(m => m.Active).OrderBy(m => m.Position.Y).Select(m => m.Name).ToArray());
        }

        /// <summary>
        /// From the main menu, a one-player arcade game, paused.
        /// </summary>
        static void PauseArcade()
        {
            // The loop stops after eight presses, so a menu that never highlights Campaign cannot
            // hang the test.
            for (int i = 0; i < 8 && GameHost.Highlighted() != "Campaign"; i++)
                GameHost.Press(Buttons.DPadUp);
            Choose("Arcade");
            // X confirms the squad and A picks the highlighted chopper, the same two steps the
            // arcade tests use to start a game.
            GameHost.Press(Buttons.X);
            GameHost.Press(Buttons.A);
            // The game state changes some frames after the press, so the check polls until play
            // has begun.
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.InGame));
            GameHost.Press(Buttons.Start);
            Assert.Equal(State.Paused, GameHost.Menu);
        }

        [Fact]
        public void OptionsAreSavedOnBAndLoadBackOnTheNextStart()
        {
            Start();
            Choose("Options");
            Assert.Equal(State.Options, GameHost.Menu);
            // The first item is highlighted on entry, so DPadRight raises campaign difficulty; the
            // save is later expected to hold 1.
            GameHost.Press(Buttons.DPadRight);
            GameHost.MoveTo("Sound");
            // DPadLeft lowers sound and then music by one step each, which the asserts below
            // expect to leave both at 0.9.
            GameHost.Press(Buttons.DPadLeft);
            GameHost.MoveTo("Music");
            GameHost.Press(Buttons.DPadLeft);
            GameHost.MoveTo("Vibration");
            // A on Vibration turns off player one's vibration only, which the reload later shows
            // as false, true, true, true.
            GameHost.Press(Buttons.A);
            Assert.Equal(0.9f, GameHost.Get(() => SoundEffect.MasterVolume), 3);
            Assert.Equal(0.9f, GameHost.Get(() => MediaPlayer.Volume), 3);

            // B both leaves Options and saves. The file is written some frames later, so its text
            // is polled for the new difficulty.
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Main, GameHost.Menu);
            Assert.True(GameHost.Until(() => File.Exists(GameHost.SaveFile) && File.ReadAllText(GameHost.SaveFile).Contains("<Difficulty>1</Difficulty>")));

            // Going back through the title reloads the save, so these asserts show the options
            // were written and read back, not just kept in memory.
            GameHost.ToMainMenu();
            SaveManager.SavedGameData data = GameHost.Get(() => SaveManager.savedGameData);
            Assert.Equal(1, data.Difficulty);
            Assert.Equal(new[] { false, true, true, true }, data.VibrationsOn);
            Assert.Equal(0.9f, GameHost.Get(() => SoundEffect.MasterVolume), 3);
            Assert.Equal(0.9f, GameHost.Get(() => MediaPlayer.Volume), 3);

            // The pause menu offers them too, less Reset Scores, and B goes back to it.
            PauseArcade();
            Choose("Options");
            // This is the pause menu's Options, and Reset Scores is absent from it.
            Assert.Equal(new[] { "Campaign Difficulty", "Sound", "Music", "Vibration", "Screen Adjust" }, Listed());
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Paused, GameHost.Menu);
            File.Delete(GameHost.SaveFile);
        }

        [Fact]
        public void ScreenAdjustKeepsTheChangeOnAAndRestoresItOnB()
        {
            Start();
            Choose("Options");
            // Screen Adjust opens as a popup over Options, which the next assert checks before any
            // input.
            Choose("Screen Adjust");
            ScreenAdjuster adjuster = MenuObjectManager.screenAdjusterMenu;
            Assert.True(GameHost.Get(() => adjuster.Active && MenuObjectManager.popupMenuPresent));
            // guideMode is private, so it is read by reflection and compared by its enum name.
            Func<object> guide = () => typeof(ScreenAdjuster).GetField("guideMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(adjuster);
            GameHost.Press(Buttons.RightShoulder);
            Assert.Equal("SDFourThree", GameHost.Get(guide).ToString());
            // One press back from SDFourThree and one more lands on SDWidescreen, so the shoulders
            // step through the guide modes in both directions.
            GameHost.Press(Buttons.LeftShoulder);
            GameHost.Press(Buttons.LeftShoulder);
            Assert.Equal("SDWidescreen", GameHost.Get(guide).ToString());

            // DPadRight and DPadDown move the display one pixel each, and the right stick held
            // down shrinks it; the stick is released before the check so the scale stops changing.
            GameHost.Press(Buttons.DPadRight);
            GameHost.Press(Buttons.DPadDown);
            GameHost.Do(() => GameHost.Pad.RightStick = new Vector2(0, -1));
            GameHost.Frames(3);
            GameHost.Do(() => GameHost.Pad.RightStick = Vector2.Zero);
            GameHost.Frames(3);
            // Scaled 0.99 about the centre, then moved one pixel right and down.
            Vector2 corner = new Vector2(-640 * 0.99f + 641, -360 * 0.99f + 361);
            // Worked through: -640 × 0.99 + 641 = 7.4 and -360 × 0.99 + 361 = 4.6, so the screen's
            // top left corner should map to (7.4, 4.6).
            Assert.Equal(corner, GameHost.Get(() => Vector2.Transform(Vector2.Zero, Game1.MainDisplayMatrix)));

            // A keeps the change and returns to Options with Screen Adjust still highlighted.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Options, GameHost.Menu);
            Assert.Equal("Screen Adjust", GameHost.Highlighted());
            // Reopening and nudging left moves the corner. B must then restore the corner kept by
            // the earlier A, not the identity.
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.DPadLeft);
            Assert.NotEqual(corner, GameHost.Get(() => Vector2.Transform(Vector2.Zero, Game1.MainDisplayMatrix)));
            GameHost.Press(Buttons.B);
            Assert.False(GameHost.Get(() => adjuster.Active));
            Assert.Equal(corner, GameHost.Get(() => Vector2.Transform(Vector2.Zero, Game1.MainDisplayMatrix)));
            SaveManager.SavedGameData data = GameHost.Get(() => SaveManager.savedGameData);
            // The kept values also reach the save data: an offset of one pixel on each axis and a
            // scale of 0.99.
            Assert.Equal((1, 1, 0.99f), (data.DisplayOffsetX, data.DisplayOffsetY, data.DisplayScale));

            // The matrix is reset by hand so later tests measure from an unadjusted screen.
            GameHost.Do(() => Game1.MainDisplayMatrix = Matrix.Identity);
            File.Delete(GameHost.SaveFile);
        }

        [Fact]
        public void ResetScoresEmptiesTheTablesAndSavesThem()
        {
            Start();
            GameHost.Do(() =>
            {
                // A 1p arcade name and a 4p boss time unlike the defaults are saved, so the reset
                // has something to undo.
                SaveManager.highScoreData.arcadeNames1p[0] = "Ace";
                SaveManager.highScoreData.bossTimes4p[9] = 1;
                SaveManager.SaveHighScores();
            });
            Choose("Options");
            // Reset Scores asks for confirmation first. A confirms it, and a notification reports
            // the reset.
            Choose("Reset Scores");
            Assert.True(GameHost.Get(() => MenuObjectManager.resetScoresPopup.Active));
            GameHost.Press(Buttons.A);
            Assert.Equal("Scores were reset.", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active ? MenuObjectManager.notificationPopupMenu.Description : null));
            GameHost.Press(Buttons.A);
            Assert.False(GameHost.Get(() => MenuObjectManager.popupMenuPresent));

            // What is in memory is spoilt, then read back from the saved tables.
            GameHost.Do(() =>
            {
                // Spoiling a name in memory and then loading shows the defaults came from the
                // saved file, since the name returns to "< Nobody >" only if the load replaces it.
                SaveManager.highScoreData.arcadeNames1p[0] = "Spoilt";
                SaveManager.LoadHighScores();
            });
            GameHost.Frames(3);
            SaveManager.HighScoreData scores = GameHost.Get(() => SaveManager.highScoreData);
            Assert.All(scores.arcadeNames1p.Concat(scores.bossNames4p), name => Assert.Equal("< Nobody >", name));
            // The top 1p arcade score is back at 10000, and the tenth 4p boss time, seeded as 1
            // above, is back at 20700.
            Assert.Equal(10000, scores.arcadeScores1p[0]);
            Assert.Equal(20700, scores.bossTimes4p[9]);
        }

        [Fact]
        public void HelpShowsEveryTopicAndOnlyThePlayedModeFromPause()
        {
            Start();
            Choose("Help");
            Assert.Equal(State.Help, GameHost.Menu);
            string[] topics = { "Controls", "HUD", "Campaign", "Arcade", "Boss Rush", "Versus" };
            Assert.Equal(topics, Listed());
            // A topic's text is drawn while it is highlighted.
            foreach (string topic in topics)
                GameHost.MoveTo(topic);
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Main, GameHost.Menu);

            PauseArcade();
            Choose("Help");
            // From pause, Help keeps Controls and HUD but lists only the topic of the mode being
            // played, here Arcade.
            Assert.Equal(new[] { "Controls", "HUD", "Arcade" }, Listed());
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Paused, GameHost.Menu);
        }

        [Fact]
        public void ExitOffersTheFullGameInTheTrialAndEndsTheProgramOtherwise()
        {
            int exits = 0;
            // The handler counts exit requests and cancels each one, so the program keeps running
            // and the test can go on after Exit.
            EventHandler<ExitingEventArgs> exiting = (s, e) => { exits++; e.Cancel = true; };
            Start();
            GameHost.Do(() => GameHost.Game.Exiting += exiting);
            try
            {
                Choose("Exit");
                // In the trial, Exit first shows the advertisement for the full game instead of
                // quitting.
                Assert.Equal(State.Advertisement, GameHost.Menu);
                // B on the advertisement declines it and requests the exit, counted once.
                GameHost.Press(Buttons.B);
                Assert.Equal(1, exits);
                GameHost.Press(Buttons.X);
                Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Title));

                // Outside the trial, Exit requests the exit at once. Because the handler cancels
                // it, the menu stays on Main.
                Guide.SimulateTrialMode = false;
                GameHost.ToMainMenu();
                Choose("Exit");
                Assert.Equal(2, exits);
                Assert.Equal(State.Main, GameHost.Menu);
            }
            finally
            {
                // Trial mode is set back because the other tests expect to start in the trial.
                Guide.SimulateTrialMode = true;
                GameHost.Do(() => GameHost.Game.Exiting -= exiting);
            }
        }

        [Fact]
        public void BuyingOnTheMainMenuSellsNothingAndReturnsToTheMenus()
        {
            Start();
            // Console output is captured so the purchase message can be checked, and the finally
            // restores the real writer even if the wait fails.
            TextWriter console = Console.Out;
            StringWriter shown = new StringWriter();
            Console.SetOut(shown);
            try
            {
                // X on the main menu starts the purchase, and the game returns to the title when
                // it is done.
                GameHost.Press(Buttons.X);
                Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Title));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("[Purchase Full Game] Purchase was not completed.", shown.ToString());
            // The purchase did not complete, so the game is still in trial mode.
            Assert.True(MarketplaceManager.IsTrialMode);
            GameHost.Press(Buttons.Start);
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Main));
        }
    }
}
