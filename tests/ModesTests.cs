/*
 * Plays arcade, boss rush, versus and the medal screen from the main menu with the virtual pad. It
 * then checks the stage state, the in-memory high-score and save data, the saved files and the
 * messages shown or printed. Several tests first seed save data through GameHost.Do, then pass
 * through the title so the game loads it back. They wait on polled conditions that each have a
 * limit. Tests that switch trial mode off restore it in a finally, since the trial cuts those
 * modes short. A second virtual pad is added as a game component once and kept for reuse.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using State = ChopperStormV1_5.MenuObjectManager.MenuState;

namespace ChopperStorm.Tests
{
    /// <summary>
    /// Arcade, boss rush and versus from the main menu, the high-score tables and the medals, played
    /// through the pad as a player reaches them.
    /// </summary>
    public class ModesTests
    {
        /// <summary>
        /// Kept across tests because the component is added to the game only while this field is
        /// still null.
        /// </summary>
        static VirtualGamePad secondPad;

        /// <summary>
        /// Shorthand for the current menu state, read inside the polled conditions.
        /// </summary>
        static State Now { get { return MenuObjectManager.menuState; } }

        /// <summary>
        /// Back to the main menu with the save a first start writes.
        /// </summary>
        static void ToMainMenuWithNewSave()
        {
            // Once there, no save of the game before is still being written.
            GameHost.ToMainMenu();
            // Deleting savegame.sav between the two visits makes the second one start without a
            // save, as a first start does.
            File.Delete(Path.Combine(GameHost.SaveFolder, "SavedGames", "Chopper Storm Save Data", "savegame.sav"));
            GameHost.ToMainMenu();
        }

        static string HighScoreFile()
        {
            // Single throws unless exactly one highscores.sav exists anywhere under the save
            // folder, so a stray copy fails the test.
            return File.ReadAllText(Directory.GetFiles(GameHost.SaveFolder, "highscores.sav", SearchOption.AllDirectories).Single());
        }

        [Fact]
        public void ArcadeRunEntersTheHighScoreTable()
        {
            GameHost.ToMainMenu();
            // A table of low scores, as a first player leaves it, that this run can enter.
            GameHost.Do(() =>
            {
                // Places 1 to 10 get 100, 90, 80 and so on down to 10.
                for (int i = 0; i < 10; i++)
                    SaveManager.highScoreData.arcadeScores1p[i] = 10 * (10 - i);
                SaveManager.SaveHighScores();
            });
            // A copy of the table before the run, used after it to work out which place the score
            // should take.
            int[] table = GameHost.Get(() => SaveManager.highScoreData.arcadeScores1p.ToArray());

            GameHost.MoveTo("Arcade");
            GameHost.Press(Buttons.A);
            Assert.Equal(State.ArcadeSquadSelect, GameHost.Menu);
            // B from squad select returns to Main with Arcade still highlighted, so the A below
            // re-enters it.
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Main, GameHost.Menu);
            Assert.Equal("Arcade", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.X);
            Assert.Equal(State.ArcadeChopperSelect, GameHost.Menu);

            // The grid is 3 by 2: to the top left corner, then one right and one down.
            foreach (Buttons button in new[] { Buttons.DPadUp, Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadDown })
                GameHost.Press(button);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.ArcadeGame, GameHost.Menu);
            Assert.True(GameHost.Get(() => Game1.CurrentStage is ArcadeStage));
            Assert.Equal(PlayerHelicopter.HelicopterType.Heli4, GameHost.Get(() => GameObjectManager.players[0].helicopter.helicopterType));
            Assert.Equal(2, GameHost.Get(() => ArcadeStage.Lives[0]));

            // Fire at will until the enemies have taken every life.
            bool respawned = false;
            // Holding the left trigger fires continuously; the run must reach game over within the
            // 8000 limit given to Until.
            GameHost.Do(() => GameHost.Pad.LeftTrigger = 1);
            Assert.True(GameHost.Until(() =>
            {
                // Once a life has been lost, respawned is set only if the player is active again,
                // which shows a respawn happened before game over.
                respawned |= ArcadeStage.Lives[0] < 2 && GameObjectManager.players[0].Active;
                return Now == State.GameOver;
            }, 8000));
            GameHost.Do(() => GameHost.Pad.LeftTrigger = 0);

            int score = GameHost.Get(() => PlayerHelicopterManager.Credits);
            // rank is the first place whose old score is below the run's credits. For a score of
            // 95 that is index 1, which the popup reports as "are 2".
            int rank = Array.FindIndex(table, s => s < score);
            Assert.True(respawned);
            Assert.True(score > 0 && rank >= 0, "score " + score);
            Assert.Equal(score, GameHost.Get(() => SaveManager.highScoreData.arcadeScores1p[rank]));
            // The run's credits are written at that place, under the user's account name.
            Assert.Equal(Environment.UserName, GameHost.Get(() => SaveManager.highScoreData.arcadeNames1p[rank]));
            // The file is written some frames later, so its text is polled for the score.
            Assert.True(GameHost.Until(() => HighScoreFile().Contains("<int>" + score + "</int>"), 60));
            Assert.True(GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active));
            Assert.Contains("are " + (rank + 1), GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));

            // A dismisses the popup and returns to the main menu.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Main, GameHost.Menu);
        }

        [Fact]
        public void HighScoreTablesSwitchAndLoadBack()
        {
            GameHost.ToMainMenu();
            GameHost.Do(() =>
            {
                // These values are unlike the defaults in the 2p arcade and 3p boss tables, so a
                // reload that drops them shows.
                SaveManager.highScoreData.arcadeScores2p[0] = 54321;
                SaveManager.highScoreData.arcadeNames2p[1] = "Wingman";
                SaveManager.highScoreData.bossTimes3p[0] = 600;
                SaveManager.SaveHighScores();
            });
            // A few frames pass after the save before the restart reads it.
            GameHost.Frames(3);
            // The next start sets the tables back to their defaults, then loads the saved ones.
            GameHost.ToMainMenu();
            Assert.Equal(54321, GameHost.Get(() => SaveManager.highScoreData.arcadeScores2p[0]));
            Assert.Equal("Wingman", GameHost.Get(() => SaveManager.highScoreData.arcadeNames2p[1]));
            Assert.Equal(600, GameHost.Get(() => SaveManager.highScoreData.bossTimes3p[0]));

            // Both the arcade and boss rush items carry a high-score table whose player count the
            // shoulders change while the item is highlighted.
            foreach (MenuObject menu in new MenuObject[] { MenuObjectManager.arcadeMenu, MenuObjectManager.bossRushMenu })
            {
                GameHost.MoveTo(menu.Name);
                Func<int> players = () => menu is ArcadeMenu ? ((ArcadeMenu)menu).HighScorePlayerCount : ((BossRushMenu)menu).HighScorePlayerCount;
                int start = GameHost.Get(players);
                // From a start count s the loop presses RightShoulder 5 − s times, one more than
                // needed to reach 4, so the assert also checks that the count stops at 4. From 1
                // that is four presses.
                for (int i = start; i < 5; i++)
                    GameHost.Press(Buttons.RightShoulder);
                Assert.Equal(4, GameHost.Get(players));
                // Reaching 1 from 4 takes only three presses, so the fourth checks the lower
                // bound.
                for (int i = 0; i < 4; i++)
                    GameHost.Press(Buttons.LeftShoulder);
                Assert.Equal(1, GameHost.Get(players));
                // One press up from 1 gives 2, so the count still moves after resting at the
                // bound.
                GameHost.Press(Buttons.RightShoulder);
                Assert.Equal(2, GameHost.Get(players));
            }
        }

        [Fact]
        public void BossRushLockedThenUnlockedRecordsTheBestTime()
        {
            ToMainMenuWithNewSave();
            GameHost.MoveTo("Boss Rush");
            // On the new save boss rush is locked. A leaves the menu on Main and shows a
            // notification that the mode is not available.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Main, GameHost.Menu);
            Assert.Contains("not\navailable", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active ? MenuObjectManager.notificationPopupMenu.Description : ""));
            // A dismisses the notification.
            GameHost.Press(Buttons.A);

            // Unlocked in the save, as the campaign's victory leaves it, and loaded on the next start.
            GameHost.Do(() =>
            {
                SaveManager.savedGameData.BossRushUnlocked = true;
                SaveManager.SaveGameData(false);
            });
            // Ten frames pass after the save before the title reloads it.
            GameHost.Frames(10);
            GameHost.ToMainMenu();
            Assert.True(GameHost.Get(() => SaveManager.savedGameData.BossRushUnlocked));

            // Outside the trial the run goes on past the first boss; the last test shows the trial
            // ending it there.
            Guide.SimulateTrialMode = false;
            try
            {
                GameHost.MoveTo("Boss Rush");
                GameHost.Press(Buttons.A);
                Assert.Equal(State.BossRushSquadSelect, GameHost.Menu);
                // X confirms the squad and A starts the run.
                GameHost.Press(Buttons.X);
                GameHost.Press(Buttons.A);
                Assert.Equal(State.BossRushGame, GameHost.Menu);

                int timer = 0;
                for (int boss = 0; boss < 4; boss++)
                {
                    // The loop variable and timer change between rounds, so each round copies them
                    // into next and last for its own lambdas.
                    int next = boss, last = timer;
                    // Each round waits for its boss to appear and for the timer to pass the last
                    // reading, so the clock keeps running across all four bosses.
                    Assert.True(GameHost.Until(() => GameObjectManager.bosses[next].Active && BossRushStage.ScoreTimer > last, 600));
                    // The background environment follows the boss index, cast from 0 to 3.
                    Assert.Equal((BackgroundManager.Environment)boss, GameHost.Get(() => BackgroundManager.environment));
                    // Twenty frames let the fight run before the timer is read and the boss takes
                    // damage equal to its armor.
                    GameHost.Frames(20);
                    timer = GameHost.Get(() => BossRushStage.ScoreTimer);
                    // The squad's fire, all at once.
                    GameHost.Do(() => GameObjectManager.bosses[next].Damage(GameObjectManager.bosses[next].Armor));
                }
                // After the fourth boss the run ends in game over.
                Assert.True(GameHost.Until(() => Now == State.GameOver, 600));

                int time = GameHost.Get(() => BossRushStage.ScoreTimer);
                // The final timer value becomes the first-place boss time for one player, under
                // the user's account name.
                Assert.Equal(time, GameHost.Get(() => SaveManager.highScoreData.bossTimes1p[0]));
                Assert.Equal(Environment.UserName, GameHost.Get(() => SaveManager.highScoreData.bossNames1p[0]));
                Assert.Contains("1st place", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));
                // The high-score file is polled until it holds that time.
                Assert.True(GameHost.Until(() => HighScoreFile().Contains("<int>" + time + "</int>"), 60));
                GameHost.Press(Buttons.A);
                Assert.Equal(State.Main, GameHost.Menu);
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        [Fact]
        public void VersusNeedsTheFullGameThenPlaysAndRematches()
        {
            GameHost.ToMainMenu();
            GameHost.MoveTo("Versus");
            // The message box is answered "Return to Main Menu", which leaves by the title.
            string printed = GameHost.Printed(() =>
            {
                // Holding A through the frames answers the message box. A is released once the
                // title is reached, so later presses start from a released pad.
                GameHost.Do(() => GameHost.Pad.Held |= Buttons.A);
                Assert.True(GameHost.Until(() => Now == State.Title, 60));
                GameHost.Do(() => GameHost.Pad.Held &= ~Buttons.A);
            });
            // The printed text carries the trial's message about versus.
            Assert.Contains("Versus mode is only available in the full version", printed);

            // A second player with a controller of their own.
            if (secondPad == null)
                GameHost.Do(() => GameHost.Game.Components.Add(secondPad = new VirtualGamePad(GameHost.Game)));
            GameHost.ToMainMenu();
            // Versus needs the full version.
            Guide.SimulateTrialMode = false;
            try
            {
                GameHost.MoveTo("Versus");
                GameHost.Press(Buttons.A);
                Assert.Equal(State.VsSquadSelect, GameHost.Menu);
                // X with one player does not start, and the state stays VsSquadSelect until a
                // second player joins.
                GameHost.Press(Buttons.X);
                Assert.Equal(State.VsSquadSelect, GameHost.Menu);
                // The second pad joins with Start and then sends DPadRight, after which the squad
                // holds two.
                GameHost.Press(Buttons.Start, 3, secondPad);
                GameHost.Press(Buttons.DPadRight, 3, secondPad);
                Assert.Equal(2, GameHost.Get(() => PlayerHelicopterManager.SquadSize));
                GameHost.Press(Buttons.X);
                Assert.Equal(State.VsChopperSelect, GameHost.Menu);

                // Match 0 plays to a finish and rematches; match 1 checks only the collision and
                // then leaves the loop.
                for (int match = 0; match < 2; match++)
                {
                    // Each player confirms a chopper, the second pad first, and the match begins.
                    GameHost.Press(Buttons.A, 3, secondPad);
                    GameHost.Press(Buttons.A);
                    Assert.Equal(State.VsGame, GameHost.Menu);
                    Assert.True(GameHost.Get(() => Game1.CurrentStage is VsStage && GameObjectManager.vsPlayers[0].Active && GameObjectManager.vsPlayers[1].Active));
                    if (match == 1)
                    {
                        // Craft that run into each other lose 20 each once, however long they
                        // stay together.
                        Assert.True(GameHost.Until(() => !GameObjectManager.vsPlayers[0].Invincible && !GameObjectManager.vsPlayers[1].Invincible, 600));
                        float[] armor = GameHost.Get(() => new[] { GameObjectManager.vsPlayers[0].Armor, GameObjectManager.vsPlayers[1].Armor });
                        int frames = 0;
                        // On each polled frame player two is placed on player one, and the lambda
                        // returns true on the tenth frame, within the limit of 20.
                        GameHost.Until(() =>
                        {
                            GameObjectManager.vsPlayers[1].SetPosition(GameObjectManager.vsPlayers[0].Position);
                            return ++frames == 10;
                        }, 20);
                        // After ten frames together each has lost exactly 20, not 20 per frame.
                        Assert.Equal(new[] { armor[0] - 20, armor[1] - 20 }, GameHost.Get(() => new[] { GameObjectManager.vsPlayers[0].Armor, GameObjectManager.vsPlayers[1].Armor }));
                        break;
                    }

                    // The two start facing each other; only the first fires.
                    GameHost.Do(() => GameHost.Pad.LeftTrigger = 1);
                    Assert.True(GameHost.Until(() => Now == State.VsSummary, 8000));
                    GameHost.Do(() => GameHost.Pad.LeftTrigger = 0);
                    // Player one wins with one win and three kills to none, taking places 1 and 2.
                    Assert.Equal(0, GameHost.Get(() => VsStage.WinnerIndex));
                    Assert.Equal(new[] { 1, 0 }, GameHost.Get(() => VsStage.Wins.Take(2).ToArray()));
                    Assert.Equal(new[] { 3, 0 }, GameHost.Get(() => VsStage.TotalKills.Take(2).ToArray()));
                    Assert.Equal(new[] { 1, 2 }, GameHost.Get(() => VsStage.Places.Take(2).ToArray()));

                    // A on the summary rematches, returning to chopper select with the same squad.
                    GameHost.Press(Buttons.A);
                    Assert.Equal(State.VsChopperSelect, GameHost.Menu);
                }
            }
            finally
            {
                // Trial mode and the main menu are restored, so the next test starts where the
                // others expect.
                Guide.SimulateTrialMode = true;
                GameHost.ToMainMenu();
            }
        }

        [Fact]
        public void MedalEarnedInPlayIsSavedAndShownInTheGrid()
        {
            ToMainMenuWithNewSave();
            // The medal checked here sits at index 21 of medalUnlocked and of MedalManager.medals.
            const int thousandKills = 21;
            // A pilot one kill short of the medal.
            GameHost.Do(() => SaveManager.savedGameData.TotalKills = 999);
            GameHost.MoveTo("Arcade");
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.X);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.ArcadeGame, GameHost.Menu);

            // awardNotificationQueue is private and static, so it is fetched by reflection once.
            // Later reads see the same collection object.
            ICollection notices = (ICollection)typeof(MedalManager).GetField("awardNotificationQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            GameHost.Do(() => GameHost.Pad.LeftTrigger = 1);
            // Firing goes on until the medal's flag is set, within a limit of 3000.
            Assert.True(GameHost.Until(() => SaveManager.savedGameData.medalUnlocked[thousandKills], 3000));
            GameHost.Do(() => GameHost.Pad.LeftTrigger = 0);
            // Exactly one award notice is queued.
            Assert.Equal(1, GameHost.Get(() => notices.Count));
            // Ten frames pass for the save before the title reloads it.
            GameHost.Frames(10);

            // The next start loads the medal back from the save.
            GameHost.ToMainMenu();
            Assert.True(GameHost.Get(() => SaveManager.savedGameData.medalUnlocked[thousandKills]));
            GameHost.MoveTo("Medals");
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Medals, GameHost.Menu);
            // Cells are 64 pixels, eight to a 512-wide row. For 21, x = 1344 % 512 = 320 and y =
            // 64 × (1344 / 512) = 128, giving Rectangle(320, 128, 64, 64).
            Rectangle cell = new Rectangle(64 * thousandKills % 512, 64 * (64 * thousandKills / 512), 64, 64);
            Assert.Equal(cell, GameHost.Get(() => MedalManager.medals[thousandKills].Source));
            // Medal 20 sits in the same row, and its source is expected 256 pixels lower, at y
            // 384.
            Assert.Equal(cell.Y + 256, GameHost.Get(() => MedalManager.medals[thousandKills - 1].Source.Y));

            // B returns to Main with Medals still highlighted.
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Main, GameHost.Menu);
            Assert.Equal("Medals", GameHost.Highlighted());
        }

        /// <summary>
        /// The trial's limits: arcade is cut off after 210 seconds of play and boss rush after
        /// the first boss, each with the purchase message, back to the title.
        /// </summary>
        [Fact]
        public void TrialCutsArcadeAndBossRushShort()
        {
            GameHost.ToMainMenu();
            GameHost.MoveTo("Arcade");
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.X);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.ArcadeGame, GameHost.Menu);
            // The last 200 frames of the 210 seconds.
            GameHost.Do(() => typeof(ArcadeStage).GetField("DemoTimer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game1.CurrentStage, 200));
            // Printed captures the console text while the test waits for the game to fall back to
            // the title.
            string printed = GameHost.Printed(() => Assert.True(GameHost.Until(() => Now == State.Title, 600)));
            Assert.Contains("limited amount of time in arcade mode", printed);

            GameHost.Do(() =>
            {
                // Boss rush is unlocked through the save, as in the boss rush test, but trial mode
                // stays on here.
                SaveManager.savedGameData.BossRushUnlocked = true;
                SaveManager.SaveGameData(false);
            });
            GameHost.Frames(10);
            GameHost.ToMainMenu();
            GameHost.MoveTo("Boss Rush");
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.X);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => GameObjectManager.bosses[0].Active && BossRushStage.ScoreTimer > 0, 600));
            // Damage equal to its armor ends the first boss at once.
            GameHost.Do(() => GameObjectManager.bosses[0].Damage(GameObjectManager.bosses[0].Armor));
            // After the first boss the trial prints the purchase message and returns to the title.
            printed = GameHost.Printed(() => Assert.True(GameHost.Until(() => Now == State.Title, 600)));
            Assert.Contains("full version of this game is required", printed);
        }
    }
}
