/*
 * Stores two kinds of data with XNA storage. Campaign progress and options go to a file in a
 * storage-device container the user selects, and the high score tables go to isolated storage;
 * both are written as XML of the two structs below. Callers only make requests through the Load
 * and Save methods, which change a state field. Update, called repeatedly, then moves four
 * separate state machines forward, so device selection and container opening can finish over
 * several frames. The two game-data machines share asyncResult and storageContainer. Failures
 * record one pending warning for Update to show, and Draw pulses a save icon while any machine is
 * busy.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    /// <summary>
    /// All members are static, so there is one set of save state for the whole game.
    /// </summary>
    public class SaveManager
    {
        /// <summary>
        /// Steps of a load. Game-data loading goes through device selection, container opening and
        /// reading. High-score loading uses only NotLoading and ReadyToLoad.
        /// </summary>
        enum LoadingState
        {
            NotLoading,
            ReadyToSelectStorageDevice,
            SelectingStorageDevice,
            ReadyToOpenStorageContainer,
            OpeningStorageContainer,
            ReadyToLoad,
            FailedToFindStorage
        };
        /// <summary>
        /// Steps of a save, matching LoadingState. High-score saving uses only NotSaving and
        /// ReadyToSave.
        /// </summary>
        enum SavingState
        {
            NotSaving,
            ReadyToSelectStorageDevice,
            SelectingStorageDevice,
            ReadyToOpenStorageContainer,
            OpeningStorageContainer,
            ReadyToSave,
            FailedToFindStorage
        };

        /// <summary>
        /// Each of the four machines rests at NotSaving or NotLoading. A request method moves it to
        /// a starting step, and the matching Update method returns it to idle when the work ends or
        /// is given up.
        /// </summary>
        static SavingState gameSavingState = SavingState.NotSaving;
        static LoadingState gameLoadingState = LoadingState.NotLoading;
        static SavingState highScoreSavingState = SavingState.NotSaving;
        static LoadingState highScoreLoadingState = LoadingState.NotLoading;

        /// <summary>
        /// Set by any failed read or write. Warning keeps only the last exception, and Update keeps
        /// trying to show it until ConfirmGenericWarning clears this flag.
        /// </summary>
        static bool ShowGenericWarning = false;
        static Exception Warning;

        /// <summary>
        /// Holds the pending selector or container-open operation for whichever game-data machine
        /// is active. Because it is shared, the game load and save requests each refuse to start
        /// while either game-data machine is busy.
        /// </summary>
        static IAsyncResult asyncResult;

        /// <summary>
        /// Each table holds ten ranks. Name arrays hold one name per player per rank, so the 2p
        /// table keeps rank i at indices 2i and 2i+1. Score and time arrays hold one value per
        /// rank. XmlSerializer writes these public fields as they are.
        /// </summary>
        public struct HighScoreData
        {
            public string[] arcadeNames1p;
            public int[] arcadeScores1p;
            public string[] arcadeNames2p;
            public int[] arcadeScores2p;
            public string[] arcadeNames3p;
            public int[] arcadeScores3p;
            public string[] arcadeNames4p;
            public int[] arcadeScores4p;

            public string[] bossNames1p;
            public int[] bossTimes1p;
            public string[] bossNames2p;
            public int[] bossTimes2p;
            public string[] bossNames3p;
            public int[] bossTimes3p;
            public string[] bossNames4p;
            public int[] bossTimes4p;
        }
        /// <summary>
        /// Index arrays use -1 for an empty slot. Helicopters, Armors, Fuels and Paints are four
        /// parallel slots. Weapons and Ammos are parallel slots, WeaponCountMax long. Each
        /// HeliNEquip holds three indexes into the weapon slots for helicopter slot N.
        /// </summary>
        public struct SavedGameData
        {
            public float DisplayScale;
            public float SoundVolume;
            public float MusicVolume;
            public int DisplayOffsetX;
            public int DisplayOffsetY;
            public bool[] VibrationsOn;

            public int Difficulty;
            public int Level;
            public int Credits;
            public float BaseArmor;
            public float BaseFuel;

            public float[] Armors;
            public float[] Fuels;

            public int[] Helicopters;
            public int[] Paints;

            public int[] Weapons;
            public int[] Ammos;

            public int[] Heli0Equip;
            public int[] Heli1Equip;
            public int[] Heli2Equip;
            public int[] Heli3Equip;

            public bool BossRushUnlocked;
            public bool[] medalUnlocked;
            public int TotalKills;
            public bool[] HelicoptersPiloted;
            public bool[] WeaponsFired;
        }
        /// <summary>
        /// Kept between saves so later saves skip the selector. It is set to null when the user
        /// chooses to select again after the device went missing.
        /// </summary>
        public static StorageDevice storageDevice;
        /// <summary>
        /// Open only during a single high-score read or write, then disposed and set to null.
        /// </summary>
        static IsolatedStorageFile highScoreTables;
        /// <summary>
        /// Open from EndOpenContainer until the finally block of the read or write step disposes
        /// it.
        /// </summary>
        static StorageContainer storageContainer;
        static string gameDataFileName = "savegame.sav"; // saved game data exist here
        static string highScoreFileName = "highscores.sav";  // high scores exist here 
        
        public static HighScoreData highScoreData; // stores all current player high scores
        public static SavedGameData savedGameData; // stores all current saved game settings

        /// <summary>
        /// Only Draw advances this, and only while a machine is busy, so the pulse resumes where it
        /// stopped.
        /// </summary>
        static float GlowAngle = 0f; // save icon state
        /// <summary>
        /// Controller that shows the storage selector. LoadGameData sets it from the player's
        /// mapped index, and saves reuse whatever it holds.
        /// </summary>
        static PlayerIndex ControllerIndex = PlayerIndex.One; // in case of storage changes from another device, store previous one

        // save manager defaults
        public static void SetDefaultData()
        {
            // The three parts set separate fields, so their order does not matter.
            SetDefaultSettings();
            SetInitialCampaignData();
            SetDefaultHighScores();
        }
        // default settings for game options
        static void SetDefaultSettings()
        {
            savedGameData.Difficulty = 0;

            savedGameData.DisplayOffsetX = 0;
            savedGameData.DisplayOffsetY = 0;
            savedGameData.DisplayScale = 1f;

            savedGameData.MusicVolume = 1f;
            savedGameData.SoundVolume = 1f;

            // Volumes are applied at once, so the defaults take effect even if no save file is
            // read later.
            MediaPlayer.Volume = savedGameData.MusicVolume;
            SoundEffect.MasterVolume = savedGameData.SoundVolume;

            // One entry per controller.
            savedGameData.VibrationsOn = new bool[] { true, true, true, true };

            savedGameData.BossRushUnlocked = false;
            // All entries start false.
            savedGameData.medalUnlocked = new bool[22];
            savedGameData.HelicoptersPiloted = new bool[6];
            savedGameData.WeaponsFired = new bool[PlayerWeapon.WeaponTypeCount];
        }
        // default campaign data
        public static void SetInitialCampaignData()
        {
            savedGameData.Level = 0;
            savedGameData.Credits = 10000;
            savedGameData.BaseArmor = PlayerCarrier.maxArmor;
            savedGameData.BaseFuel = PlayerCarrier.maxFuel;

            // Two helicopters of type 0 sit in slots 0 and 1. The -1 marks two empty slots, which
            // keep zero armor and fuel because the loop below skips them.
            savedGameData.Helicopters = new int[] { 0, 0, -1, -1 };
            savedGameData.Armors = new float[4];
            savedGameData.Fuels = new float[4];
            for (int i = 0; i < 4; i++)
            {
                if (savedGameData.Helicopters[i] > -1)
                {
                    // Starting helicopters begin at full armor and fuel for their type.
                    savedGameData.Armors[i] = PlayerHelicopter.GetArmorMax((PlayerHelicopter.HelicopterType)savedGameData.Helicopters[i]);
                    savedGameData.Fuels[i] = PlayerHelicopter.GetFuelMax((PlayerHelicopter.HelicopterType)savedGameData.Helicopters[i]);
                }
            }
            savedGameData.Paints = new int[] { 2, 1, 0, 0 };

            // Slots 0 to 4 hold five starting weapons of types 0, 5, 8, 11 and 14, so
            // WeaponCountMax must be at least 5. Every later slot gets -1.
            savedGameData.Weapons = new int[PlayerWeaponManager.WeaponCountMax];
            savedGameData.Weapons[0] = 0; // default
            savedGameData.Weapons[1] = 5;
            savedGameData.Weapons[2] = 8;
            savedGameData.Weapons[3] = 11;
            savedGameData.Weapons[4] = 14;
            for (int i = 5; i < PlayerWeaponManager.WeaponCountMax; i++)
            {
                savedGameData.Weapons[i] = -1;
            }
            savedGameData.Ammos = new int[PlayerWeaponManager.WeaponCountMax];
            // Only the first five slots get full ammo. The rest stay 0, matching their -1 weapon.
            for(int i = 0;i<5;i++)
                savedGameData.Ammos[i] = PlayerWeapon.GetAmmoMax((PlayerWeapon.WeaponType)savedGameData.Weapons[i]); // defaults

            // Equip entries are weapon slot indexes, not types. Helicopter 0 carries slots 0 and 2
            // (types 0 and 8), helicopter 1 carries slots 1 and 3 (types 5 and 11), and slot 4
            // starts unequipped.
            savedGameData.Heli0Equip = new int[] { 0, 2, -1 }; // default loadout
            savedGameData.Heli1Equip = new int[] { 1, 3, -1 };
            savedGameData.Heli2Equip = new int[] { -1, -1, -1 };
            savedGameData.Heli3Equip = new int[] { -1, -1, -1 };
        }
        // default highscore data
        static void SetDefaultHighScores()
        {
            // Name arrays are sized as players times 10 ranks.
            highScoreData.arcadeNames1p = new string[10];
            highScoreData.arcadeNames2p = new string[20];
            highScoreData.arcadeNames3p = new string[30];
            highScoreData.arcadeNames4p = new string[40];

            highScoreData.arcadeScores1p = new int[10];
            highScoreData.arcadeScores2p = new int[10];
            highScoreData.arcadeScores3p = new int[10];
            highScoreData.arcadeScores4p = new int[10];

            // Scores fall by 1000 per rank, from 10000 down to 1000. For i = 3, each table's rank
            // 3 scores 7000, and 4p names 12 to 15 get the placeholder.
            for (int i = 0; i < 10; i++)
            {
                highScoreData.arcadeNames1p[i] = "< Nobody >";
                highScoreData.arcadeNames2p[2 * i + 0] = "< Nobody >";
                highScoreData.arcadeNames2p[2 * i + 1] = "< Nobody >";
                highScoreData.arcadeNames3p[3 * i + 0] = "< Nobody >";
                highScoreData.arcadeNames3p[3 * i + 1] = "< Nobody >";
                highScoreData.arcadeNames3p[3 * i + 2] = "< Nobody >";
                highScoreData.arcadeNames4p[4 * i + 0] = "< Nobody >";
                highScoreData.arcadeNames4p[4 * i + 1] = "< Nobody >";
                highScoreData.arcadeNames4p[4 * i + 2] = "< Nobody >";
                highScoreData.arcadeNames4p[4 * i + 3] = "< Nobody >";

                highScoreData.arcadeScores1p[i] = 10000 - 1000 * i;
                highScoreData.arcadeScores2p[i] = 10000 - 1000 * i;
                highScoreData.arcadeScores3p[i] = 10000 - 1000 * i;
                highScoreData.arcadeScores4p[i] = 10000 - 1000 * i;
            }

            highScoreData.bossNames1p = new string[10];
            highScoreData.bossNames2p = new string[20];
            highScoreData.bossNames3p = new string[30];
            highScoreData.bossNames4p = new string[40];

            highScoreData.bossTimes1p = new int[10];
            highScoreData.bossTimes2p = new int[10];
            highScoreData.bossTimes3p = new int[10];
            highScoreData.bossTimes4p = new int[10];

            for (int i = 0; i < 10; i++)
            {
                highScoreData.bossNames1p[i] = "< Nobody >";
                highScoreData.bossNames2p[2 * i + 0] = "< Nobody >";
                highScoreData.bossNames2p[2 * i + 1] = "< Nobody >";
                highScoreData.bossNames3p[3 * i + 0] = "< Nobody >";
                highScoreData.bossNames3p[3 * i + 1] = "< Nobody >";
                highScoreData.bossNames3p[3 * i + 2] = "< Nobody >";
                highScoreData.bossNames4p[4 * i + 0] = "< Nobody >";
                highScoreData.bossNames4p[4 * i + 1] = "< Nobody >";
                highScoreData.bossNames4p[4 * i + 2] = "< Nobody >";
                highScoreData.bossNames4p[4 * i + 3] = "< Nobody >";

                // Each time is (i + 60) * 300, so it rises by 300 per rank: i = 0 gives 18000 and
                // i = 9 gives 20700.
                highScoreData.bossTimes1p[i] = (i+60)*5*60;
                highScoreData.bossTimes2p[i] = (i + 60) * 5 * 60;
                highScoreData.bossTimes3p[i] = (i + 60) * 5 * 60;
                highScoreData.bossTimes4p[i] = (i + 60) * 5 * 60;
            }
        }
        
        // save data loaded to current campaign progress
        public static void SaveDataToCampaignProgress()
        {
            // Helicopters and weapons are cleared first, so the Add calls below rebuild the lists
            // from index 0 and the slot indexes line up.
            PlayerHelicopterManager.ClearAll();
            PlayerWeaponManager.ClearAll();

            MapObjectManager.Level = savedGameData.Level;
            PlayerHelicopterManager.Credits = savedGameData.Credits;
            // Carrier armor and fuel are set by passing the difference between the saved and
            // current values, not the saved value itself.
            MapObjectManager.mapCarrier.ChangeArmor(savedGameData.BaseArmor - PlayerCarrier.Armor);
            PlayerCarrier.ChangeFuel(savedGameData.BaseFuel - PlayerCarrier.Fuel);

            for (int i = 0; i < PlayerWeaponManager.WeaponCountMax; i++)
            {
                if (savedGameData.Weapons[i] > -1)
                {
                    // The ammo write uses index i. That matches this weapon only if every earlier
                    // slot also held a weapon. CampaignProgressToSaveData fills slots from 0 with
                    // no gaps, so data it produced keeps that true.
                    PlayerWeaponManager.AddWeapon((PlayerWeapon.WeaponType)savedGameData.Weapons[i]);
                    PlayerWeaponManager.playerWeapons[i].Ammo = savedGameData.Ammos[i];
                }
            }
            for (int i = 0; i < 4; i++)
            {
                if (savedGameData.Helicopters[i] > -1)
                {
                    // As with weapons, index i here relies on the helicopter slots before i all
                    // being filled.
                    PlayerHelicopterManager.AddHelicopter((PlayerHelicopter.HelicopterType)savedGameData.Helicopters[i]);
                    PlayerHelicopterManager.playerHelicopters[i].Armor = savedGameData.Armors[i];
                    PlayerHelicopterManager.playerHelicopters[i].Fuel = savedGameData.Fuels[i];
                    PlayerHelicopterManager.playerHelicopters[i].ColorVariation = savedGameData.Paints[i];
                }
            }
            for (int i = 0; i < 3; i++)
            {
                // Each equip entry is looked up as a weapon slot index, so it must be below the
                // rebuilt weapon count. The Count check skips helicopter slots that were not
                // rebuilt.
                if (savedGameData.Heli0Equip[i] > -1 && PlayerHelicopterManager.playerHelicopters.Count > 0)
                    PlayerHelicopterManager.playerHelicopters[0].Weapons[i] = PlayerWeaponManager.playerWeapons[savedGameData.Heli0Equip[i]];
                if (savedGameData.Heli1Equip[i] > -1 && PlayerHelicopterManager.playerHelicopters.Count > 1)
                    PlayerHelicopterManager.playerHelicopters[1].Weapons[i] = PlayerWeaponManager.playerWeapons[savedGameData.Heli1Equip[i]];
                if (savedGameData.Heli2Equip[i] > -1 && PlayerHelicopterManager.playerHelicopters.Count > 2)
                    PlayerHelicopterManager.playerHelicopters[2].Weapons[i] = PlayerWeaponManager.playerWeapons[savedGameData.Heli2Equip[i]];
                if (savedGameData.Heli3Equip[i] > -1 && PlayerHelicopterManager.playerHelicopters.Count > 3)
                    PlayerHelicopterManager.playerHelicopters[3].Weapons[i] = PlayerWeaponManager.playerWeapons[savedGameData.Heli3Equip[i]];
            }
        }
        // revert highscores to default
        public static void ResetHighScores()
        {
            // The defaults replace the in-memory tables at once. The write happens on the next
            // UpdateSavingHighScores, and the request is dropped if a high-score load or save is
            // already pending.
            SetDefaultHighScores();
            SaveHighScores();
        }

        // start loading save data
        public static void LoadHighScores()
        {
            // Only queues the request; the whole read runs during the next
            // UpdateLoadingHighScores. The request is ignored while either high-score machine is
            // busy.
            if (highScoreSavingState == SavingState.NotSaving && highScoreLoadingState == LoadingState.NotLoading)
                highScoreLoadingState = LoadingState.ReadyToLoad;
        }
        // start saving save data
        public static void SaveHighScores()
        {
            if (highScoreSavingState == SavingState.NotSaving && highScoreLoadingState == LoadingState.NotLoading)
                highScoreSavingState = SavingState.ReadyToSave;
        }
        // start loading save data
        public static void LoadGameData(int playerIndex)
        {
            // playerIndex is a player slot, mapped to the controller that will own the selector.
            // Starting at ReadyToOpenStorageContainer reuses a known device, and with a null
            // device that step moves on to the selector. A request made while either game-data
            // machine is busy is ignored.
            if (InputManager.IsPlayerSignedIn(playerIndex))
            {
                ControllerIndex = InputManager.playerIndex[playerIndex];
                if (gameSavingState == SavingState.NotSaving && gameLoadingState == LoadingState.NotLoading)
                {
                    gameLoadingState = LoadingState.ReadyToOpenStorageContainer;
                }
            }
            else
            {
                // A player who is not signed in gets a notice instead, and no load starts.
                MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                MenuObjectManager.notificationPopupMenu.ShowBButton = false;
                MenuObjectManager.notificationPopupMenu.Description = "Warning: primary player\nis not signed in. Game\ndata will not be saved.\nSign in to allow for\nloading and saving.";
            }
        }
        // start saving save data
        public static void SaveGameData(bool overwriteCampaignData)
        {
            // The copy into savedGameData happens even when the save itself will not start, so the
            // in-memory data is current either way.
            if (overwriteCampaignData)
                CampaignProgressToSaveData();

            // Saving requires player slot 0 to be signed in, whichever controller did the last
            // load.
            if (InputManager.IsPlayerSignedIn(0))
            {
                if (gameSavingState == SavingState.NotSaving && gameLoadingState == LoadingState.NotLoading)
                {
                    // A known device goes straight to opening the container; only a null device
                    // goes through the selector.
                    if (storageDevice == null) gameSavingState = SavingState.ReadyToSelectStorageDevice;
                    else gameSavingState = SavingState.ReadyToOpenStorageContainer;
                }
            }
        }

        // copy current campaign progress into saved game data
        public static void CampaignProgressToSaveData()
        {
            // Writes into the arrays already in savedGameData, so they must exist first, created
            // by SetInitialCampaignData or a load. Slots past the current weapon or helicopter
            // counts are reset to -1 and zeros, so both lists are stored from slot 0 with no gaps.
            savedGameData.Level = MapObjectManager.Level;

            savedGameData.Credits = PlayerHelicopterManager.Credits;
            savedGameData.BaseArmor = PlayerCarrier.Armor;
            savedGameData.BaseFuel = PlayerCarrier.Fuel;

            for (int i = 0; i < PlayerWeaponManager.WeaponCountMax; i++)
            {
                if (i < PlayerWeaponManager.playerWeapons.Count)
                {
                    savedGameData.Weapons[i] = (int)(PlayerWeaponManager.playerWeapons[i].weaponType);
                    savedGameData.Ammos[i] = PlayerWeaponManager.playerWeapons[i].Ammo;
                }
                else
                {
                    savedGameData.Weapons[i] = -1;
                    savedGameData.Ammos[i] = 0;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                if (i < PlayerHelicopterManager.playerHelicopters.Count)
                {
                    savedGameData.Helicopters[i] = (int)(PlayerHelicopterManager.playerHelicopters[i].helicopterType);
                    savedGameData.Armors[i] = PlayerHelicopterManager.playerHelicopters[i].Armor;
                    savedGameData.Fuels[i] = PlayerHelicopterManager.playerHelicopters[i].Fuel;
                    savedGameData.Paints[i] = PlayerHelicopterManager.playerHelicopters[i].ColorVariation;
                }
                else
                {
                    savedGameData.Helicopters[i] = -1;
                    savedGameData.Armors[i] = 0f;
                    savedGameData.Fuels[i] = 0f;
                    savedGameData.Paints[i] = 0;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (PlayerHelicopterManager.playerHelicopters.Count > 0)
                {
                    // A filled weapon mount is stored as that weapon's index in playerWeapons,
                    // which IndexOf gives as -1 if the weapon is not in the list. The equip values
                    // of helicopter slots that do not exist are left unchanged.
                    if (PlayerHelicopterManager.playerHelicopters[0].Weapons[i] == null) savedGameData.Heli0Equip[i] = -1;
                    else savedGameData.Heli0Equip[i] = PlayerWeaponManager.playerWeapons.IndexOf(PlayerHelicopterManager.playerHelicopters[0].Weapons[i]);
                }
                if (PlayerHelicopterManager.playerHelicopters.Count > 1)
                {
                    if (PlayerHelicopterManager.playerHelicopters[1].Weapons[i] == null) savedGameData.Heli1Equip[i] = -1;
                    else savedGameData.Heli1Equip[i] = PlayerWeaponManager.playerWeapons.IndexOf(PlayerHelicopterManager.playerHelicopters[1].Weapons[i]);
                }
                if (PlayerHelicopterManager.playerHelicopters.Count > 2)
                {
                    if (PlayerHelicopterManager.playerHelicopters[2].Weapons[i] == null) savedGameData.Heli2Equip[i] = -1;
                    else savedGameData.Heli2Equip[i] = PlayerWeaponManager.playerWeapons.IndexOf(PlayerHelicopterManager.playerHelicopters[2].Weapons[i]);
                }
                if (PlayerHelicopterManager.playerHelicopters.Count > 3)
                {
                    if (PlayerHelicopterManager.playerHelicopters[3].Weapons[i] == null) savedGameData.Heli3Equip[i] = -1;
                    else savedGameData.Heli3Equip[i] = PlayerWeaponManager.playerWeapons.IndexOf(PlayerHelicopterManager.playerHelicopters[3].Weapons[i]);
                }
            }
        }

        // warning message box closed
        static void ConfirmGenericWarning(IAsyncResult result)
        {
            // Ending the dialog and clearing the flag lets Update stop showing the warning.
            Guide.EndShowMessageBox(result);

            ShowGenericWarning = false;
        }
        // forget drive logic
        static void SavingStorageRemoved(IAsyncResult result)
        {
            // Option 0 is Select Storage Device. Forgetting the device and returning to
            // ReadyToOpenStorageContainer makes the next Update show the selector. Any other
            // result, including no choice at all, ends the save.
            int? chosenOption = Guide.EndShowMessageBox(result);

            if (chosenOption == 0)
            {
                storageDevice = null;
                gameSavingState = SavingState.ReadyToOpenStorageContainer;
            }
            else
                gameSavingState = SavingState.NotSaving;
        }
        // forget drive logic
        static void LoadingStorageRemoved(IAsyncResult result)
        {
            // Same choice as for saving; any result other than 0 ends the load without reading.
            int? chosenOption = Guide.EndShowMessageBox(result);

            if (chosenOption == 0)
            {
                storageDevice = null;
                gameLoadingState = LoadingState.ReadyToOpenStorageContainer;
            }
            else
                gameLoadingState = LoadingState.NotLoading;
        }

        // log into hard drive for loading/saving
        public static void Update()
        {
            // Each machine is stepped once per call, in this order. The warning comes last and is
            // shown only while no Guide dialog is up, because the Guide shows one dialog at a
            // time.
            UpdateLoadingGameData();
            UpdateSavingGameData();
            UpdateLoadingHighScores();
            UpdateSavingHighScores();
            // The flag stays set while the box is open, so Guide.IsVisible is what keeps the box
            // from being opened again on each call.
            if (ShowGenericWarning && !Guide.IsVisible)
                Guide.BeginShowMessageBox("Warning", Warning.Message, new string[] { "Accept" }, 0,
                                            MessageBoxIcon.Warning, ConfirmGenericWarning, null);
        }
        // loadin game phases
        public static void UpdateLoadingGameData()
        {
            // NotLoading has no case, so an idle machine does nothing here.
            switch (gameLoadingState)
            {
                case LoadingState.ReadyToSelectStorageDevice:
                    // The selector is a Guide dialog, so it waits for any other Guide UI to close.
                    if (!Guide.IsVisible)
                    {
                        asyncResult = StorageDevice.BeginShowSelector(ControllerIndex, null, null);
                        gameLoadingState = LoadingState.SelectingStorageDevice;
                    }
                    break;
                case LoadingState.SelectingStorageDevice:
                    // Polled on each call instead of blocking. The next step checks the returned
                    // device for null.
                    if (asyncResult.IsCompleted)
                    {
                        storageDevice = StorageDevice.EndShowSelector(asyncResult);
                        gameLoadingState = LoadingState.ReadyToOpenStorageContainer;
                    }
                    break;
                case LoadingState.ReadyToOpenStorageContainer:
                    // A null device means none has been chosen, so the selector comes next. A
                    // known but unplugged device is reported to the user instead of being replaced
                    // without asking.
                    if (storageDevice == null)
                        gameLoadingState = LoadingState.ReadyToSelectStorageDevice;
                    else if (storageDevice.IsConnected)
                    {
                        asyncResult = storageDevice.BeginOpenContainer("Chopper Storm Save Data", null, null);
                        gameLoadingState = LoadingState.OpeningStorageContainer;
                    }
                    else
                    {
                        gameLoadingState = LoadingState.FailedToFindStorage;
                    }
                    break;
                case LoadingState.FailedToFindStorage:
                    // Waits for the previous async operation to finish and for the Guide to be
                    // free. The state drops to NotLoading right away, and LoadingStorageRemoved
                    // may later restart the machine, depending on the user's choice.
                    if (asyncResult.IsCompleted && !Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox("Warning",
                                                   "Previously selected storage device was not found. Make sure it is still plugged in, then select storage device. If only one storage device is available, that device will be selected automatically.",
                                                   new string[] { "Select Storage Device", "Continue Without Loading" }, 0,
                                                   MessageBoxIcon.Warning, LoadingStorageRemoved, null);
                        gameLoadingState = LoadingState.NotLoading;
                    }
                    break;
                case LoadingState.OpeningStorageContainer:
                    // Checked before IsCompleted, so a device unplugged during the open is caught
                    // while the operation is still pending.
                    if (storageDevice == null || !storageDevice.IsConnected)
                    {
                        gameLoadingState = LoadingState.FailedToFindStorage;
                        storageContainer = null;
                    }
                    else if (asyncResult.IsCompleted)
                    {
                        storageContainer = storageDevice.EndOpenContainer(asyncResult);
                        gameLoadingState = LoadingState.ReadyToLoad;
                    }
                    break;
                case LoadingState.ReadyToLoad:
                    // If the device or container was lost since opening, the machine steps back to
                    // reopen the container instead of reading.
                    if (storageContainer == null || storageDevice == null || !(storageDevice.IsConnected))
                        gameLoadingState = LoadingState.ReadyToOpenStorageContainer;
                    else
                    {
                        try
                        {
                            // ReadGameDataStream also applies the loaded data to audio, display
                            // and campaign, so failures in those steps land in this catch too.
                            ReadGameDataStream();
                        }
                        // A file that does not parse is reported like one that cannot be read.
                        catch (Exception e) when (e is IOException || e is InvalidOperationException)
                        {
                            ShowGenericWarning = true;
                            Warning = e;
                        }
                        finally
                        {
                            // The container is always closed and the machine returns to idle,
                            // whether the read succeeded or failed. A later load must open the
                            // container again.
                            storageContainer.Dispose();
                            storageContainer = null;
                            gameLoadingState = LoadingState.NotLoading;
                        }
                    }
                    break;
            }
        }
        // saving game phases
        public static void UpdateSavingGameData()
        {
            // Follows UpdateLoadingGameData step for step, with SavingStorageRemoved handling the
            // missing-device dialog.
            switch (gameSavingState)
            {
                case SavingState.ReadyToSelectStorageDevice:
                    if (!Guide.IsVisible)
                    {
                        asyncResult = StorageDevice.BeginShowSelector(ControllerIndex, null, null);
                        gameSavingState = SavingState.SelectingStorageDevice;
                    }
                    break;
                case SavingState.SelectingStorageDevice:
                    if (asyncResult.IsCompleted)
                    {
                        storageDevice = StorageDevice.EndShowSelector(asyncResult);
                        gameSavingState = SavingState.ReadyToOpenStorageContainer;
                    }
                    break;
                case SavingState.ReadyToOpenStorageContainer:
                    if (storageDevice == null)
                        gameSavingState = SavingState.ReadyToSelectStorageDevice;
                    else if (storageDevice.IsConnected)
                    {
                        asyncResult = storageDevice.BeginOpenContainer("Chopper Storm Save Data", null, null);
                        gameSavingState = SavingState.OpeningStorageContainer;
                    }
                    else
                    {
                        gameSavingState = SavingState.FailedToFindStorage;
                    }
                    break;
                case SavingState.FailedToFindStorage:
                    if (asyncResult.IsCompleted && !Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox("Warning",
                                                   "Previously selected storage device was not found. Make sure it is still plugged in, then select storage device. If only one storage device is available, that device will be selected automatically.",
                                                   new string[] { "Select Storage Device", "Continue Without Saving" }, 0,
                                                   MessageBoxIcon.Warning, SavingStorageRemoved, null);
                        gameSavingState = SavingState.NotSaving;
                    }
                    break;
                case SavingState.OpeningStorageContainer:
                    if (storageDevice == null || !storageDevice.IsConnected)
                    {
                        gameSavingState = SavingState.FailedToFindStorage;
                        storageContainer = null;
                    }
                    else if (asyncResult.IsCompleted)
                    {
                        storageContainer = storageDevice.EndOpenContainer(asyncResult);
                        gameSavingState = SavingState.ReadyToSave;
                    }
                    break;
                case SavingState.ReadyToSave:
                    if (storageContainer == null || storageDevice == null || !storageDevice.IsConnected)
                        gameSavingState = SavingState.ReadyToOpenStorageContainer;
                    else
                    {
                        try
                        {
                            // Only IOException is caught here, while the load also catches
                            // InvalidOperationException. Other exceptions leave after the finally
                            // block runs.
                            WriteGameDataStream();
                        }
                        catch (IOException e)
                        {
                            Warning = e;
                            ShowGenericWarning = true;
                        }
                        finally
                        {
                            // Disposing the container ends the save; the next save opens it again
                            // from the remembered device.
                            storageContainer.Dispose();
                            storageContainer = null;
                            gameSavingState = SavingState.NotSaving;
                        }
                    }
                    break;
            }
        }
        // load high scores in these phases
        public static void UpdateLoadingHighScores()
        {
            // The whole load runs within one call: it opens the user store, reads, and disposes
            // it. So this machine is away from idle for only one Update.
            switch (highScoreLoadingState)
            {
                case LoadingState.ReadyToLoad:
                    highScoreTables = IsolatedStorageFile.GetUserStoreForApplication();
                    try
                    {
                        ReadHighScoreStream();
                    }
                    catch (Exception e) when (e is IOException || e is InvalidOperationException)
                    {
                        // Queued like the game data's warnings, so it waits for any open Guide
                        // dialog.
                        ShowGenericWarning = true;
                        Warning = e;
                    }
                    finally
                    {
                        // The store is disposed and the state returns to idle even if reading
                        // threw. Only IO and parse errors are caught, so other exceptions still
                        // leave through here.
                        highScoreTables.Dispose();
                        highScoreTables = null;
                        highScoreLoadingState = LoadingState.NotLoading;
                    }
                    break;
            }
        }
        // save high scores in these phases
        public static void UpdateSavingHighScores()
        {
            switch (highScoreSavingState)
            {
                case SavingState.ReadyToSave:
                    // Synchronous like the load. The store is opened for each write and disposed
                    // in finally even when the write throws.
                    highScoreTables = IsolatedStorageFile.GetUserStoreForApplication();
                    try { WriteHighScoreStream(); }
                    catch (IOException e)
                    {
                        ShowGenericWarning = true;
                        Warning = e;
                    }
                    finally
                    {
                        highScoreTables.Dispose();
                        highScoreTables = null;
                        highScoreSavingState = SavingState.NotSaving;
                    }
                    break;
            }
        }

        // delete save data from hard drive
        private static void DeleteExistingGameData()
        {
            // Called only while storageContainer is open, inside a save or a first-time load.
            if (storageContainer.FileExists(gameDataFileName))
                storageContainer.DeleteFile(gameDataFileName);
        }
        // delete highscore data from hard drive
        private static void DeleteExistingHighScores()
        {
            if (highScoreTables.FileExists(highScoreFileName))
                highScoreTables.DeleteFile(highScoreFileName);
        }

        // save highscores to hard drive
        private static void WriteHighScoreStream()
        {
            // The old file is removed before CreateFile, so the new file holds only this
            // serialization.
            DeleteExistingHighScores();

            using (Stream stream = highScoreTables.CreateFile(highScoreFileName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                serializer.Serialize(stream, highScoreData);
            }
        }
        // load high scores from hard drive
        private static void ReadHighScoreStream()
        {
            // If there is no file yet, the current in-memory tables are written out to create it,
            // and nothing is read.
            if (!highScoreTables.FileExists(highScoreFileName))
            {
                WriteHighScoreStream();
            }
            else
            {
                using (Stream stream = highScoreTables.OpenFile(highScoreFileName, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                    // The deserialized struct replaces every table at once, with array lengths
                    // taken from the file.
                    highScoreData = (HighScoreData)serializer.Deserialize(stream);
                }
            }
        }

        // save game data to hard drive
        private static void WriteGameDataStream()
        {
            DeleteExistingGameData();
            using (Stream stream = storageContainer.CreateFile(gameDataFileName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SavedGameData));
                serializer.Serialize(stream, savedGameData);
            }
        }
        // load game data from hard drive
        private static void ReadGameDataStream()
        {
            if (!storageContainer.FileExists(gameDataFileName))
            {
                // A missing save file is created from the current savedGameData. In that case none
                // of the audio, display or campaign settings below are applied.
                WriteGameDataStream();
            }
            else
            {
                using (Stream stream = storageContainer.OpenFile(gameDataFileName, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SavedGameData));
                    savedGameData = (SavedGameData)serializer.Deserialize(stream);

                    // Settings reach the game only after a successful deserialize, so a parse
                    // failure leaves both savedGameData and the current settings unchanged.
                    SoundEffect.MasterVolume = savedGameData.SoundVolume;
                    MediaPlayer.Volume = savedGameData.MusicVolume;

                    // Scales the screen around its center (640, 360), then shifts it by the
                    // offsets. With scale 0.9 and zero offsets, point (0, 0) goes to (-640 * 0.9 +
                    // 640, -360 * 0.9 + 360) = (64, 36).
                    Game1.MainDisplayMatrix = Matrix.CreateTranslation(-640, -360, 0) *
                                               Matrix.CreateScale(savedGameData.DisplayScale, savedGameData.DisplayScale, 1) *
                                               Matrix.CreateTranslation(savedGameData.DisplayOffsetX + 640, savedGameData.DisplayOffsetY + 360, 0);

                    // Campaign state is rebuilt last, after the file has been fully read.
                    SaveDataToCampaignProgress(); // apply campaign data
                }
            }
        }

        // draw temporary save icon if progress writing in progress
        public static void Draw(SpriteBatch spriteBatch)
        {
            // The icon shows whenever any machine is away from idle, including states that wait on
            // a dialog or on a missing device.
            if (gameLoadingState != LoadingState.NotLoading ||
                gameSavingState != SavingState.NotSaving ||
                highScoreLoadingState != LoadingState.NotLoading ||
                highScoreSavingState != SavingState.NotSaving)
            {
                // At 8 degrees per call, one full pulse takes 45 calls.
                GlowAngle += MathHelper.ToRadians(8f);
                GlowAngle = MathHelper.WrapAngle(GlowAngle);
                // Brightness ranges from .334 to 1.0: a sine of 1 at 90 degrees gives 1.0, and a
                // sine of -1 at -90 degrees gives .667 - .333 = .334.
                float glowBrightness = .667f + .333f * (float)Math.Sin(GlowAngle);
                // The texture point at origin (28, 28) is placed at (1180, 620), and the color
                // tints all three channels equally.
                spriteBatch.Draw(GameObjectManager.AutoSaveIcon, new Vector2(1180, 620), null, new Color(glowBrightness, glowBrightness, glowBrightness, 1), 0, new Vector2(28), 1, 0, 0);
            }
        }
    }
}
