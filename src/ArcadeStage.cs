/*
 * Runs the endless arcade mode. The constructor resets the static run state, equips every
 * helicopter with the same loadout and deploys the squad. Update counts down the trial timer,
 * starts the stage countdown once and spawns enemies around the screen at a rate that rises over
 * time. ChangeMultiplier keeps a score streak by enemy type, which DrawInfo shows. ExitToMap files
 * the final Credits into the high score table for the starting player count. Most state lives in
 * static fields here and in the manager classes, so the constructor must reset it for each run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class ArcadeStage : Stage
    {
        #region Declarations

        /// <summary>
        /// Spawn odds denominator: each Update gives a 1 in (int)enemyProbability chance of one
        /// enemy, so 120 means about one spawn per 120 updates on average.
        /// </summary>
        private float enemyProbability = 120.0f;
        /// <summary>
        /// Added to enemyProbability on each Update while it is above the minimum; falling from 120
        /// to 30 takes 90 / 0.0025 = 36000 updates.
        /// </summary>
        private float enemyProbabilityRate = -0.0025f;
        /// <summary>
        /// Floor for the decay: the decrement stops once enemyProbability is no longer above this,
        /// so the value settles at or just below 30.
        /// </summary>
        private int minEnemyProbability = 30;

        public enum EnemyType { Humvee, Helicopter, Tank, Plane }

        /// <summary>
        /// Player count at the start of the run; ExitToMap uses it to pick the 1p, 2p, 3p or 4p
        /// high score table.
        /// </summary>
        public static int InitialPlayerCount = 4;
        /// <summary>
        /// Remaining lives per player slot; the constructor gives each squad member 2 and leaves
        /// other slots at 0.
        /// </summary>
        public static int[] Lives = new int[4];
        /// <summary>
        /// Streak multiplier, kept from 1 to 5 by ChangeMultiplier and shown by DrawInfo.
        /// </summary>
        public static int ScoreMultiplier;
        /// <summary>
        /// Type of the previous enemy passed to ChangeMultiplier, also shown in the HUD text.
        /// </summary>
        public static EnemyType lastEnemy;
        /// <summary>
        /// False until the first Update, which uses it to start the 180-tick stage countdown
        /// exactly once.
        /// </summary>
        private bool CountedDown = false;

        /// <summary>
        /// Counts down once per Update, in trial mode only.
        /// </summary>
        private int DemoTimer;

        #endregion

        #region Initialization

        public ArcadeStage(int initialPlayerCount) : base(1280, 720, false)
        {
            enemyProbability = 120.0f;
            InitialPlayerCount = initialPlayerCount;
            ScoreMultiplier = 1;
            lastEnemy = EnemyType.Humvee;
            // Credits serves as the run's score, since ExitToMap compares it to the high score
            // tables, so it starts from zero.
            PlayerHelicopterManager.Credits = 0;

            MusicManager.Play(MusicManager.CombatLoop, true);

            // Random.Next(4) yields 0 to 3, which is cast directly to an environment value.
            BackgroundManager.SetEnvironment((BackgroundManager.Environment)Game1.random.Next(4));
            PlayerWeaponManager.ClearAll();
            // Adds four sets of GunExplosive, Rockets2 and Missiles2 in that order, one set per
            // helicopter.
            for (int i = 0; i < 4; i++)
            { 
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.GunExplosive);
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.Rockets2);
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.Missiles2);
            }
            // Steps by 3 to hit the GunExplosive of each set (indices 0, 3, 6, 9) and starts it at
            // half its AmmoMax.
            for (int i = 0; i < PlayerWeaponManager.playerWeapons.Count; i += 3)
                PlayerWeaponManager.playerWeapons[i].Ammo = PlayerWeaponManager.playerWeapons[i].AmmoMax/2;
            // Maps list index i to helicopter i / 3, slot i % 3; for example, index 7 lands on
            // helicopter 2, slot 1, which is that set's Rockets2.
            for (int i = 0; i < PlayerWeaponManager.playerWeapons.Count; i++)
                PlayerHelicopterManager.playerHelicopters[i / 3].Weapons[i % 3] = PlayerWeaponManager.playerWeapons[i];

            // Each environment gives a different permutation of variations 0 to 3, so the four
            // helicopters get four distinct variations; an environment not listed keeps the
            // previous values.
            switch (BackgroundManager.environment)
            {
                case BackgroundManager.Environment.Desert:
                    PlayerHelicopterManager.playerHelicopters[0].ColorVariation = 2;
                    PlayerHelicopterManager.playerHelicopters[1].ColorVariation = 0;
                    PlayerHelicopterManager.playerHelicopters[2].ColorVariation = 1;
                    PlayerHelicopterManager.playerHelicopters[3].ColorVariation = 3;
                    break;
                case BackgroundManager.Environment.Jungle:
                    PlayerHelicopterManager.playerHelicopters[0].ColorVariation = 0;
                    PlayerHelicopterManager.playerHelicopters[1].ColorVariation = 2;
                    PlayerHelicopterManager.playerHelicopters[2].ColorVariation = 3;
                    PlayerHelicopterManager.playerHelicopters[3].ColorVariation = 1;
                    break;
                case BackgroundManager.Environment.Grassland:
                    PlayerHelicopterManager.playerHelicopters[0].ColorVariation = 1;
                    PlayerHelicopterManager.playerHelicopters[1].ColorVariation = 3;
                    PlayerHelicopterManager.playerHelicopters[2].ColorVariation = 2;
                    PlayerHelicopterManager.playerHelicopters[3].ColorVariation = 0;
                    break;
                case BackgroundManager.Environment.Arctic:
                    PlayerHelicopterManager.playerHelicopters[0].ColorVariation = 3;
                    PlayerHelicopterManager.playerHelicopters[1].ColorVariation = 1;
                    PlayerHelicopterManager.playerHelicopters[2].ColorVariation = 0;
                    PlayerHelicopterManager.playerHelicopters[3].ColorVariation = 2;
                    break;
            }

            // A fresh array, so slots outside the squad stay at 0 lives.
            Lives = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerHelicopterManager.SquadIncludes[i])
                {
                    Lives[i] = 2;

                    // Only squad members are deployed, each with the helicopter at its own slot
                    // index.
                    GameObjectManager.players[i].Deploy(PlayerHelicopterManager.playerHelicopters[i]);
                }
            }
            Resume(Stage.EntryLocation.Center);
            BackgroundManager.RandomizeBackgroundElements();

            CountedDown = false;

            // 60 * 210 = 12600 trial updates before the limitation message appears.
            DemoTimer = 60 * 210;
            // Forces a full garbage collection during stage setup, before play begins.
            System.GC.Collect();
        }

        #endregion

        #region Update

        public override void Update()
        {
            // The message fires only on the update where DemoTimer is exactly 0; the counter keeps
            // going negative afterwards, so it is not shown again.
            if (MarketplaceManager.IsTrialMode)
            {
                DemoTimer--;
                if (DemoTimer == 0)
                {
                    MarketplaceManager.ShowTrialLimitationMessage("The trial version of this game only allows for a limited amount of time in arcade mode. Please purchase the full game to continue.");
                }
            }

            // Done on the first Update rather than in the constructor, so the countdown begins
            // from the stage's first tick.
            if (!CountedDown)
            {
                CountedDown = true;
                Game1.StageCountDown = 180;
            }

            base.Update();

            // The float odds are truncated, so 119.9975 becomes 119.
            GenerateEnemy((int)enemyProbability);

            if (enemyProbability > minEnemyProbability)
                enemyProbability += enemyProbabilityRate;
        }

        /// <summary>
        /// Picks a spawn point and heading on every call, then with chance 1 in probability creates
        /// one enemy. Types split 30% helicopter, 30% tank, 30% humvee and 10% plane, and each gets
        /// a weapon chosen at random.
        /// </summary>
        void GenerateEnemy(int probability)
        {
            // A point on a circle of radius 750 around (640, 360) at a random angle; with angle 0
            // it is (1390, 360).
            Vector2 position = new Vector2(640.0f, 360.0f) + Game1.AngleToVector(750.0f, Game1.RandomBetween(0.0f, MathHelper.TwoPi));
            // Clamps the point to no more than 64 pixels outside each room edge; with angle 0 and
            // a room 1280 wide, X becomes 1344.
            if (position.Y < -64.0f) position.Y = -64.0f;
            if (position.Y > RoomHeight + 64.0f) position.Y = RoomHeight + 64.0f;
            if (position.X < -64.0f) position.X = -64.0f;
            if (position.X > RoomWidth + 64.0f) position.X = RoomWidth + 64.0f;
            // Heads toward (640, 480), plus a random offset of up to 45 degrees either side.
            float angle = Game1.VectorToAngle(new Vector2(640.0f, 480.0f) - position) + MathHelper.ToRadians(Game1.RandomBetween(-45,45));

            // Random.Next(0, probability) returns 0 to probability - 1, so this succeeds with
            // chance 1 / probability.
            if (Game1.random.Next(0, probability) == 0)
            {
                float enemyType = Game1.RandomBetween(0.0f, 1.0f);
                if (enemyType < 0.3f)
                {
                    EnemyHelicopter helicopter;
                    // Next(3) == 0 takes a third, and Next(2) splits the remaining two thirds
                    // evenly, so MiniGun, Rockets and Missiles each get 1/3.
                    if (Game1.random.Next(3) == 0)
                    {
                        // A null result is skipped, so the call then spawns nothing.
                        helicopter = (EnemyHelicopter)GameObjectManager.InitializeGameObject(GameObjectManager.enemyHelicopters, position, angle);
                        if (helicopter != null) helicopter.Gun.weaponType = EnemyWeapon.WeaponType.MiniGun;

                    }
                    else if (Game1.random.Next(2) == 0)
                    {
                        helicopter = (EnemyHelicopter)GameObjectManager.InitializeGameObject(GameObjectManager.enemyHelicopters, position, angle);
                        if (helicopter != null) helicopter.Gun.weaponType = EnemyWeapon.WeaponType.Rockets;
                    }
                    else
                    {
                        helicopter = (EnemyHelicopter)GameObjectManager.InitializeGameObject(GameObjectManager.enemyHelicopters, position, angle);
                        if (helicopter != null) helicopter.Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
                    }
                }
                else if (enemyType < 0.6f)
                {
                    Tank tank;
                    // Same thirds split here: AAGun, Missiles and Cannon each get 1/3.
                    if (Game1.random.Next(3) == 0)
                    {
                        tank = (Tank)GameObjectManager.InitializeGameObject(GameObjectManager.tanks, position, angle);
                        if (tank != null) tank.Gun.weaponType = EnemyWeapon.WeaponType.AAGun;
                    }
                    else if (Game1.random.Next(2) == 0)
                    {
                        tank = (Tank)GameObjectManager.InitializeGameObject(GameObjectManager.tanks, position, angle);
                        if (tank != null) tank.Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
                    }
                    else
                    {
                        tank = (Tank)GameObjectManager.InitializeGameObject(GameObjectManager.tanks, position, angle);
                        if (tank != null) tank.Gun.weaponType = EnemyWeapon.WeaponType.Cannon;
                    }
                }
                else if (enemyType < 0.9f)
                {
                    Humvee humvee;
                    // Even split between MiniGun and Rockets.
                    if (Game1.random.Next(2) == 0)
                    {
                        humvee = (Humvee)GameObjectManager.InitializeGameObject(GameObjectManager.humvees, position, angle);
                        if (humvee != null) humvee.Gun.weaponType = EnemyWeapon.WeaponType.MiniGun;
                    }
                    else 
                    {
                        humvee = (Humvee)GameObjectManager.InitializeGameObject(GameObjectManager.humvees, position, angle);
                        if (humvee != null) humvee.Gun.weaponType = EnemyWeapon.WeaponType.Rockets;
                    }
                }
                else
                {
                    Plane plane;
                    // Even split between Missiles and Bomblets.
                    if (Game1.random.Next(2) == 0)
                    {
                        plane = (Plane)GameObjectManager.InitializeGameObject(GameObjectManager.planes, position, angle);
                        if (plane != null) plane.Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
                    }
                    else
                    {
                        plane = (Plane)GameObjectManager.InitializeGameObject(GameObjectManager.planes, position, angle);
                        if (plane != null) plane.Gun.weaponType = EnemyWeapon.WeaponType.Bomblets;
                    }
                }
            }
        }

        /// <summary>
        /// A kill of the same type as the previous one raises the multiplier by 1, and a different
        /// type resets it to 1. At 5 this reverses: another kill of the same type resets it to 1,
        /// while a different type leaves it at 5. Example from 1 with lastEnemy Humvee: a Tank
        /// gives 1, four more Tanks give 2, 3, 4, 5, and a sixth Tank gives 1.
        /// </summary>
        public static void ChangeMultiplier(EnemyType enemyType)
        {
            if (ScoreMultiplier == 5)
            {
                if (enemyType == lastEnemy)
                    ScoreMultiplier = 1;
            }
            else
            {
                if (enemyType == lastEnemy)
                    ScoreMultiplier++;
                else
                    ScoreMultiplier = 1;
            }

            // Recorded on every call, including resets, so the next kill is compared against this
            // one.
            lastEnemy = enemyType;
        }

        /// <summary>
        /// Draws a line such as "Score x 3  (Tank)" centred on x = 640 near the bottom of the
        /// screen, over a translucent black box.
        /// </summary>
        public override void DrawInfo(SpriteBatch spriteBatch)
        {
            string text = "Score x " + ScoreMultiplier.ToString() + "  (" + lastEnemy.ToString() + ")";
            Vector2 size = FontManager.HUDFont.MeasureString(text);
            Vector2 position;
            // Picks the vertical anchor from the HUD aspect settings. Below an aspect ratio of 1.4
            // with IsNarrowScreen set, the text sits 45 pixels higher.
            if (HUDManager.AspectRatio < 1.4f)
            {
                if (HUDManager.IsNarrowScreen)
                    position = new Vector2(640.0f - 0.5f * size.X, 665.0f - size.Y);
                else
                    position = new Vector2(640.0f - 0.5f * size.X, 710.0f - size.Y);
            }
            else
            {
                position = new Vector2(640.0f - 0.5f * size.X, 710.0f - size.Y);
            }

            // The box runs from 5 pixels above the text down to y = 720, with 10 pixels of padding
            // on each side. For example, text 30 high at y = 680 gives height 45 and a box top at
            // 675.
            int height = (int)(725.0f - position.Y);
            spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)position.X - 10, 720 - height, (int)(size.X + 20.0f), height), new Color(0, 0, 0, 64));

            // At the maximum multiplier, a red copy drawn first and a white copy drawn offset by
            // Vector2.One give a coloured shadow.
            if (ScoreMultiplier == 5)
            {
                spriteBatch.DrawString(FontManager.HUDFont, text, position, Color.Red);
                spriteBatch.DrawString(FontManager.HUDFont, text, position + Vector2.One, Color.White);
            }
            else
                spriteBatch.DrawString(FontManager.HUDFont, text, position, Color.White);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts PlayerHelicopterManager.Credits into the top-ten table for InitialPlayerCount
        /// players and saves, then opens the game over menu. On a new entry it also shows a popup
        /// naming the place. A player count outside 1 to 4 matches no case and records nothing.
        /// </summary>
        public override void ExitToMap()
        {
            bool newHighScore = false;
            // 10 means no placement; it is read only when newHighScore is true, and then holds the
            // 0-based slot.
            int index = 10;

            switch (InitialPlayerCount)
            {
                case 1:
                    for (int i = 0; i < 10; i++)
                    {
                        // Scans from the top and takes the first slot whose score is strictly
                        // below Credits, so a tie with an existing score places below it.
                        if (SaveManager.highScoreData.arcadeScores1p[i] < PlayerHelicopterManager.Credits)
                        {
                            newHighScore = true;
                            index = i;

                            // Shifts rows i to 8 down one slot, working from the bottom up so each
                            // row is copied before it is overwritten; the old 10th entry is
                            // dropped.
                            for (int j = 9; j > i; j--)
                            {
                                SaveManager.highScoreData.arcadeScores1p[j] = SaveManager.highScoreData.arcadeScores1p[j - 1];
                                SaveManager.highScoreData.arcadeNames1p[j] = SaveManager.highScoreData.arcadeNames1p[j - 1];
                            }

                            string name = "";

                            // Keeps the name of the last squad member in slot order.
                            for (int j = 0; j < 4; j++)
                            {
                                if (PlayerHelicopterManager.SquadIncludes[j])
                                    name = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                            }

                            SaveManager.highScoreData.arcadeNames1p[i] = name;
                            SaveManager.highScoreData.arcadeScores1p[i] = PlayerHelicopterManager.Credits;
                            // Saved right after the insert; the break below ends the scan, so the
                            // score is entered only once.
                            SaveManager.SaveHighScores();

                            break;
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < 10; i++)
                    {
                        if (SaveManager.highScoreData.arcadeScores2p[i] < PlayerHelicopterManager.Credits)
                        {
                            newHighScore = true;
                            index = i;

                            for (int j = 9; j > i; j--)
                            {
                                SaveManager.highScoreData.arcadeScores2p[j] = SaveManager.highScoreData.arcadeScores2p[j - 1];
                                // Two names per row: row j uses indices 2j and 2j + 1, so each
                                // move copies both names from row j - 1.
                                SaveManager.highScoreData.arcadeNames2p[2*j] = SaveManager.highScoreData.arcadeNames2p[2*j - 2];
                                SaveManager.highScoreData.arcadeNames2p[2*j + 1] = SaveManager.highScoreData.arcadeNames2p[2*j - 1];
                            }

                            string[] names = new string[2];
                            int n = 0;

                            // Collects squad members' names in slot order, filling names[0] and
                            // then names[1].
                            for (int j = 0; j < 4; j++)
                            {
                                if (PlayerHelicopterManager.SquadIncludes[j])
                                {
                                    names[n] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                                    n++;
                                }
                            }

                            SaveManager.highScoreData.arcadeNames2p[2 * i] = names[0];
                            SaveManager.highScoreData.arcadeNames2p[2 * i + 1] = names[1];
                            SaveManager.highScoreData.arcadeScores2p[i] = PlayerHelicopterManager.Credits;
                            SaveManager.SaveHighScores();

                            break;
                        }
                    }
                    break;
                case 3:
                    for (int i = 0; i < 10; i++)
                    {
                        if (SaveManager.highScoreData.arcadeScores3p[i] < PlayerHelicopterManager.Credits)
                        {
                            newHighScore = true;
                            index = i;


                            for (int j = 9; j > i; j--)
                            {
                                SaveManager.highScoreData.arcadeScores3p[j] = SaveManager.highScoreData.arcadeScores3p[j - 1];
                                // Three names per row, at indices 3j to 3j + 2.
                                SaveManager.highScoreData.arcadeNames3p[3 * j] = SaveManager.highScoreData.arcadeNames3p[3 * j - 3];
                                SaveManager.highScoreData.arcadeNames3p[3 * j + 1] = SaveManager.highScoreData.arcadeNames3p[3 * j - 2];
                                SaveManager.highScoreData.arcadeNames3p[3 * j + 2] = SaveManager.highScoreData.arcadeNames3p[3 * j - 1];
                            }

                            string[] names = new string[3];
                            int n = 0;
                            for (int j = 0; j < 4; j++)
                            {
                                if (PlayerHelicopterManager.SquadIncludes[j])
                                {
                                    names[n] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                                    n++;
                                }
                            }

                            SaveManager.highScoreData.arcadeNames3p[3 * i] = names[0];
                            SaveManager.highScoreData.arcadeNames3p[3 * i + 1] = names[1];
                            SaveManager.highScoreData.arcadeNames3p[3 * i + 2] = names[2];
                            SaveManager.highScoreData.arcadeScores3p[i] = PlayerHelicopterManager.Credits;
                            SaveManager.SaveHighScores();

                            break;
                        }
                    }
                    break;
                case 4:
                    for (int i = 0; i < 10; i++)
                    {
                        if (SaveManager.highScoreData.arcadeScores4p[i] < PlayerHelicopterManager.Credits)
                        {
                            newHighScore = true;
                            index = i;


                            for (int j = 9; j > i; j--)
                            {
                                SaveManager.highScoreData.arcadeScores4p[j] = SaveManager.highScoreData.arcadeScores4p[j - 1];
                                // Four names per row, at indices 4j to 4j + 3.
                                SaveManager.highScoreData.arcadeNames4p[4 * j] = SaveManager.highScoreData.arcadeNames4p[4 * j - 4];
                                SaveManager.highScoreData.arcadeNames4p[4 * j + 1] = SaveManager.highScoreData.arcadeNames4p[4 * j - 3];
                                SaveManager.highScoreData.arcadeNames4p[4 * j + 2] = SaveManager.highScoreData.arcadeNames4p[4 * j - 2];
                                SaveManager.highScoreData.arcadeNames4p[4 * j + 3] = SaveManager.highScoreData.arcadeNames4p[4 * j - 1];
                            }

                            string[] names = new string[4];

                            // Takes the names of all four player slots without checking
                            // SquadIncludes.
                            for (int j = 0; j < 4; j++)
                                names[j] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);


                            SaveManager.highScoreData.arcadeNames4p[4 * i] = names[0];
                            SaveManager.highScoreData.arcadeNames4p[4 * i + 1] = names[1];
                            SaveManager.highScoreData.arcadeNames4p[4 * i + 2] = names[2];
                            SaveManager.highScoreData.arcadeNames4p[4 * i + 3] = names[3];
                            SaveManager.highScoreData.arcadeScores4p[i] = PlayerHelicopterManager.Credits;
                            SaveManager.SaveHighScores();

                            break;
                        }
                    }
                    break;
            }

            // The game over menu opens whether or not a score was recorded.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.GameOver, 0);
            if (newHighScore)
            {
                MusicManager.Play(MusicManager.Victory, false);
                MenuObjectManager.notificationPopupMenu.Initialize(PlayerHelicopterManager.SquadLeaderDOA);

                string ordinal = (index + 1).ToString();
                // index + 1 is 1 to 10 here, so only 1, 2 and 3 need special suffixes; for
                // example, index 3 gives "4th".
                switch (index + 1)
                {
                    default:
                        ordinal += "th";
                        break;
                    case 1:
                        ordinal += "st";
                        break;
                    case 2:
                        ordinal += "nd";
                        break;
                    case 3:
                        ordinal += "rd";
                        break;
                }

                MenuObjectManager.GameOverTimer = -1;
                // Builds a four-line message such as "Congratulations! You / are 2nd place on the
                // / 3 player arcade mode / high score table.", where each slash marks a line
                // break.
                MenuObjectManager.notificationPopupMenu.Description = "Congratulations! You" + '\n' + "are " + ordinal + " place on the" + '\n' + InitialPlayerCount.ToString() + " player arcade mode" + '\n' + "high score table.";
            }
        }

        #endregion
    }
}
