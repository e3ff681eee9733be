/*
 * Drives the running game through GameHost to check the campaign menu: starting a new game,
 * continuing a save, reaching Game Over, and pausing and quitting a map. Each test first deletes
 * the save and returns to the main menu, then presses pad buttons and waits with Until for the
 * game to reach the state it expects. Game state is set and read through GameHost.Do and Get,
 * while the save is read straight from disk by XML deserialization. All tests share
 * GameHost.SaveFile, so each one depends on that opening delete.
 */
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.IO;
using System.Xml.Serialization;
using Xunit;
using State = ChopperStormV1_5.MenuObjectManager.MenuState;

namespace ChopperStorm.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// The campaign save as the storage stand-in holds it, or null when there is none.
        /// </summary>
        static SaveManager.SavedGameData? Saved()
        {
            // A missing file gives null, so polled conditions such as Saved()?.Level == 0 stay
            // false until the game writes its save, instead of throwing.
            if (!File.Exists(GameHost.SaveFile))
                return null;
            using (Stream stream = File.OpenRead(GameHost.SaveFile))
                return (SaveManager.SavedGameData)new XmlSerializer(typeof(SaveManager.SavedGameData)).Deserialize(stream);
        }

        /// <summary>
        /// On the game thread, so that no save of the game is written at the same time.
        /// </summary>
        static void DeleteSave()
        {
            GameHost.Do(() =>
            {
                if (File.Exists(GameHost.SaveFile))
                    File.Delete(GameHost.SaveFile);
            });
        }

        /// <summary>
        /// Main menu, Campaign, then the item of the campaign menu n steps down.
        /// </summary>
        static void CampaignItem(int down)
        {
            GameHost.Press(Buttons.A);
            // Until's result is asserted, so a menu that never opens fails here rather than
            // sending later presses to the wrong menu.
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.CampaignMenu));
            // In these tests 0 steps down is New Game and 1 is Continue.
            for (int i = 0; i < down; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
        }

        /// <summary>
        /// Saves the running campaign as if it had reached the given level with the given credits.
        /// </summary>
        static void SaveProgress(int level, int credits)
        {
            GameHost.Do(() =>
            {
                MapObjectManager.Level = level;
                PlayerHelicopterManager.Credits = credits;
                SaveManager.SaveGameData(true);
            });
            // Waits until the file on disk holds both values before the test goes on.
            Assert.True(GameHost.Until(() => Saved()?.Level == level && Saved()?.Credits == credits));
        }

        static bool OnMap(int level)
        {
            // Also requiring player 0 to be deployed means the map has finished starting, not
            // merely switched state.
            return Game1.gameState == Game1.GameState.Map && MapObjectManager.Level == level && GameObjectManager.players[0].Deployed;
        }

        [Fact]
        public void NewGameStartsTheFirstMapAndAsksBeforeOverwritingProgress()
        {
            // Starts from no save, since every test shares the one save file.
            DeleteSave();
            GameHost.ToMainMenu();
            CampaignItem(0);
            Assert.True(GameHost.Until(() => OnMap(0)));
            // A new game starts with 10000 credits, 2 helicopters, 5 weapons and a carrier at full
            // armor and fuel.
            Assert.Equal(10000, GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(2, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.Count));
            Assert.Equal(5, GameHost.Get(() => PlayerWeaponManager.playerWeapons.Count));
            Assert.Equal(PlayerCarrier.maxArmor, GameHost.Get(() => PlayerCarrier.Armor));
            Assert.Equal(PlayerCarrier.maxFuel, GameHost.Get(() => PlayerCarrier.Fuel));
            Assert.True(GameHost.Until(() => Saved()?.Credits == 10000 && Saved()?.Level == 0));

            // Progress at level 1 gives the next New Game something to overwrite.
            SaveProgress(1, 20000);
            GameHost.ToMainMenu();
            CampaignItem(0);
            Assert.True(GameHost.Get(() => MenuObjectManager.newGameWarning.Active));
            // B cancels the warning; the save is checked without waiting because nothing should
            // have been written.
            GameHost.Press(Buttons.B);
            Assert.False(GameHost.Get(() => MenuObjectManager.newGameWarning.Active));
            Assert.Equal(State.CampaignMenu, GameHost.Menu);
            Assert.Equal(1, Saved()?.Level);

            // The cursor is still on New Game, so A reopens the warning and a second A confirms
            // it, overwriting the save with level 0 and 10000 credits.
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.newGameWarning.Active));
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => OnMap(0)));
            Assert.True(GameHost.Until(() => Saved()?.Credits == 10000 && Saved()?.Level == 0));
        }

        [Fact]
        public void ContinueOpensTheSavedMapOrSaysThereIsNone()
        {
            DeleteSave();
            GameHost.ToMainMenu();
            CampaignItem(1);
            // With no save, Continue shows a notification instead of opening a map.
            Assert.True(GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active));
            Assert.Contains("No campaign progress", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.CampaignMenu, GameHost.Menu);

            // Up returns to New Game to start a campaign that can then be saved.
            GameHost.Press(Buttons.DPadUp);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => OnMap(0)));
            // A sixth weapon is added before saving, so the checks after Continue show that the
            // weapon list is restored, Missiles2 at index 5.
            GameHost.Do(() => PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.Missiles2));
            SaveProgress(2, 54321);

            GameHost.ToMainMenu();
            CampaignItem(1);
            Assert.True(GameHost.Until(() => OnMap(2)));
            Assert.Equal(54321, GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(2, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.Count));
            Assert.Equal(6, GameHost.Get(() => PlayerWeaponManager.playerWeapons.Count));
            Assert.Equal(PlayerWeapon.WeaponType.Missiles2, GameHost.Get(() => PlayerWeaponManager.playerWeapons[5].weaponType));

            // A save cut short is reported at the next start, which goes on to the main menu.
            GameHost.Do(() => File.WriteAllText(GameHost.SaveFile, "<?xml version=\"1.0\"?>\n<SavedGameData>\n  <Level>2</Le"));
            Assert.Contains("[Warning]", GameHost.Printed(() => GameHost.ToMainMenu()));
            // Removes the broken file so that later tests start clean.
            DeleteSave();
        }

        [Fact]
        public void BankruptcyAndALostSquadEndInGameOverThenTheMainMenu()
        {
            DeleteSave();
            GameHost.ToMainMenu();
            CampaignItem(0);
            Assert.True(GameHost.Until(() => OnMap(0)));
            // Fly onto the carrier and land.
            GameHost.Do(() => GameHost.Pad.LeftStick = new Vector2(-1, 1));
            Assert.True(GameHost.Until(() => MapObjectManager.mapPlayers.CanReturnToBase, 600));
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Carrier));
            // Three steps down on the carrier menu reach the bridge; four more there and A bring
            // up a popup, and confirming it leads to Game Over.
            for (int i = 0; i < 3; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Bridge, GameHost.Menu);
            for (int i = 0; i < 4; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.notifyAndGoPopupMenu.Active));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.GameOver, GameHost.Menu);
            // Deleting before Game Over is dismissed makes the next check prove that leaving Game
            // Over writes a save.
            DeleteSave();
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Main));
            Assert.True(GameHost.Until(() => Saved() != null));

            // The carrier sunk, the last helicopter in the air runs dry.
            CampaignItem(0);
            Assert.True(GameHost.Until(() => OnMap(0)));
            GameHost.Do(() =>
            {
                // Taking off the carrier's whole armor leaves it at zero, and a fuel of 1 runs the
                // last helicopter dry well within the 2000-frame wait.
                MapObjectManager.mapCarrier.ChangeArmor(-PlayerCarrier.Armor);
                GameObjectManager.players[0].helicopter.Fuel = 1;
            });
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.GameOver, 2000));
            DeleteSave();
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == State.Main));
            Assert.True(GameHost.Until(() => Saved() != null));
        }

        [Fact]
        public void StartPausesTheMapResumeGoesOnQuitConfirmsAndSaves()
        {
            DeleteSave();
            GameHost.ToMainMenu();
            CampaignItem(0);
            Assert.True(GameHost.Until(() => OnMap(0)));
            Assert.True(GameHost.Until(() => Saved() != null));

            GameHost.Press(Buttons.Start);
            Assert.True(GameHost.Get(() => Game1.Paused));
            Assert.Equal(State.Paused, GameHost.Menu);
            // Fuel read while paused must be the same after 30 frames, so the map does not update
            // during the pause.
            float fuel = GameHost.Get(() => GameObjectManager.players[0].helicopter.Fuel);
            GameHost.Frames(30);
            Assert.Equal(fuel, GameHost.Get(() => GameObjectManager.players[0].helicopter.Fuel));

            GameHost.Press(Buttons.A);
            Assert.False(GameHost.Get(() => Game1.Paused));
            // After Resume the fuel must fall within 20 frames.
            Assert.True(GameHost.Until(() => GameObjectManager.players[0].helicopter.Fuel < fuel, 20));

            GameHost.Press(Buttons.Start);
            // Four steps down on the pause menu and A open the quit confirmation.
            for (int i = 0; i < 4; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.quitConfirmMenu.Active));
            // Deleting before confirming makes the last check prove that quitting saves the
            // campaign.
            DeleteSave();
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Main, GameHost.Menu);
            Assert.True(GameHost.Until(() => Saved() != null));
        }
    }
}
