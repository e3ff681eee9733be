/*
 * A static manager for the map screen. Load builds a fixed pool of map objects once and flattens
 * it into the single mapObjects array, which Update, Draw and ClearAll then walk. NewMap sets up a
 * level and switches the game into map state, and NextMap advances from one level to the next, or
 * ends the run after level 3 or in trial mode. Initialize must run before NewMap, because NewMap
 * builds clouds through the stored Game1 instance. Load must run before Update, Draw or ClearAll,
 * since those dereference every slot without a null check. The InitializeMapObject overloads reuse
 * the first inactive object of a pool instead of allocating new ones.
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
    class MapObjectManager
    {
        /// <summary>
        /// Stored by Initialize so that NewMap can call CreateStaticMap on the game instance.
        /// </summary>
        private static Game1 ThisGame;

        /// <summary>
        /// One 1280 by 720 stage reused for every level. Its RoomWidth and RoomHeight bound where
        /// bases may be placed.
        /// </summary>
        public static MapStage mapStage = new MapStage(1280, 720);

        /// <summary>
        /// Set by NewMap to 2 + level, so 2 bases on level 0 and 5 on level 3. It must not exceed
        /// the 10 entries of mapBases.
        /// </summary>
        public static int InitialBaseCount;
        /// <summary>
        /// The level index. It selects the environment, the cloud settings and the squad and base
        /// counts, and NextMap treats 3 as the final level.
        /// </summary>
        public static int Level;

        #region ObjectLists

        /// <summary>
        /// Sized to hold every pooled object exactly once: 1 carrier + 1 dead carrier + 1 players +
        /// 4 dead players + 10 bases + 10 squads + 1 boss = 28. Growing any pool below requires
        /// growing this array too, or AddMapObject writes past its end.
        /// </summary>
        public static GameObject[] mapObjects = new GameObject[28];

        public static PlayerCarrier mapCarrier;
        public static DeadCarrier deadCarrier;

        public static MapPlayers mapPlayers;
        public static DeadMapPlayer[] deadMapPlayers = new DeadMapPlayer[4];

        public static EnemyBaseMap[] mapBases = new EnemyBaseMap[10];

        public static MapEnemySquad[] mapEnemySquads = new MapEnemySquad[10];

        public static MapBoss mapBoss;

        #endregion

        public static void Initialize(Game1 thisGame)
        {
            ThisGame = thisGame;
            Game1.CurrentStage = mapStage;
        }

        public static void Load(ContentManager content)
        {
            LoadMapObjectsList();
        }

        /// <summary>
        /// Creates every pooled object, then appends them to mapObjects in a fixed order. That
        /// order is also the order in which they are updated and drawn.
        /// </summary>
        private static void LoadMapObjectsList()
        {
            mapCarrier = new PlayerCarrier();
            mapPlayers = new MapPlayers();
            deadCarrier = new DeadCarrier();

            for (int j = 0; j < deadMapPlayers.Length; j++)
                deadMapPlayers[j] = new DeadMapPlayer(j);

            for (int j = 0; j < mapBases.Length; j++)
                mapBases[j] = new EnemyBaseMap();

            for (int j = 0; j < mapEnemySquads.Length; j++)
                mapEnemySquads[j] = new MapEnemySquad();

            mapBoss = new MapBoss();

            // A running write index shared by both AddMapObject overloads through ref. It ends at
            // 28 after the last call.
            int next = 0;

            AddMapObject(mapCarrier, ref next);
            AddMapObject(deadCarrier, ref next);
            AddMapObject(mapPlayers, ref next);
            AddMapObject(deadMapPlayers, ref next);
            AddMapObject(mapBases, ref next);
            AddMapObject(mapEnemySquads, ref next);
            AddMapObject(mapBoss, ref next);

        }

        /// <summary>
        /// Stores one object at slot j and advances j so that the next call appends after it.
        /// </summary>
        private static void AddMapObject(GameObject mapObject, ref int j)
        {
            mapObjects[j] = mapObject;
            j++;
        }

        /// <summary>
        /// Copies the pool element by element, advancing j once per element, so each pool occupies
        /// a contiguous run of slots.
        /// </summary>
        private static void AddMapObject(GameObject[] mapObject, ref int j)
        {
            for (int k = 0; k < mapObject.Length; k++)
            {
                mapObjects[j] = mapObject[k];
                j++;
            }
        }

        /// <summary>
        /// In trial mode the game quits instead of advancing. Otherwise, finishing level 3 shows
        /// the victory menu, unlocks boss rush, awards medals 3 and 4, and saves. Finishing any
        /// earlier level awards the medal numbered by that level, builds the next map, and saves.
        /// </summary>
        public static void NextMap()
        {
            if (MarketplaceManager.IsTrialMode)
            {
                Game1.QuitGame(0, false, false);
            }
            else
            {
                // The boss is deactivated before either branch, so it is inactive both on the
                // victory screen and on the next map.
                mapBoss.Deactivate();

                if (Level == 3)
                {
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Victory, 0);

                    // The notify flag is raised only when the unlock is new, so replaying the
                    // final level does not announce it again.
                    if (!SaveManager.savedGameData.BossRushUnlocked)
                    {
                        SaveManager.savedGameData.BossRushUnlocked = true;
                        MenuObjectManager.NotifyBossRushModeUnlocked = true;
                    }

                    MedalManager.AwardMedal(3);
                    MedalManager.AwardMedal(4);

                    SaveManager.SaveGameData(false);
                }
                else
                {
                    MedalManager.AwardMedal(Level);

                    NewMap(Level + 1);

                    SaveManager.SaveGameData(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the map for the given level. It sets music, sounds and environment, places the
        /// carrier at (200, 200) and the players at (250, 250), then sets up clouds, squads and
        /// bases, and finally switches the game into map state.
        /// </summary>
        public static void NewMap(int level)
        {
            Level = level;

            MusicManager.Play(MusicManager.Wind, true);

            SoundManager.StopSounds();

            // The level number is cast directly to a BackgroundManager.Environment value, so level
            // n selects the environment with ordinal n.
            BackgroundManager.SetEnvironment((BackgroundManager.Environment)level);
            BackgroundManager.BackgroundElementsOn = false;

            mapCarrier.Initialize(new Vector2(200));
            mapPlayers.Initialize(new Vector2(250));

            MapStage.KineticsConditionsMet = true;
            MapStage.PyrotechnicsConditionsMet = true;
            MapStage.AdvancedWeaponryConditionsMet = true;

            // Levels 0 to 3 each get their own cloud map and cloud effect settings. Any other
            // level leaves Game1.Clouds and the cloud effect as they were.
            switch (Level)
            {
                case 0:
                    Game1.Clouds = ThisGame.CreateStaticMap(128, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 1f);
                    RenderEffectManager.InitializeCloudEffect(Game1.Clouds, 32f, 0f, Vector2.Zero, Game1.AngleToVector(0.1f, Game1.RandomBetween(0f, MathHelper.TwoPi)), new Vector4(0.35f), 2f, 0.05f, 0.1f);
                    break;
                case 1:
                    Game1.Clouds = ThisGame.CreateStaticMap(128, 1f, 1f, 1f, 0.5f, 1f, 1f, 1f, 1f, 0f, 1f);
                    RenderEffectManager.InitializeCloudEffect(Game1.Clouds, 16f, 0f, Vector2.Zero, Game1.AngleToVector(0.15f, Game1.RandomBetween(0f, MathHelper.TwoPi)), new Vector4(0.6f, 0.6f, 0.6f, 0.2f), 0.6f, -0.2f, 0.1f);
                    break;
                case 2:
                    Game1.Clouds = ThisGame.CreateStaticMap(128, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 1f);
                    RenderEffectManager.InitializeCloudEffect(Game1.Clouds, 32f, 0f, Vector2.Zero, Game1.AngleToVector(0.1f, Game1.RandomBetween(0f, MathHelper.TwoPi)), new Vector4(0.5f), 1.75f, 0.05f, 0.1f);
                    break;
                case 3:
                    Game1.Clouds = ThisGame.CreateStaticMap(128, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 1f);
                    RenderEffectManager.InitializeCloudEffect(Game1.Clouds, 16f, 0f, Vector2.Zero, Game1.AngleToVector(0.5f, Game1.RandomBetween(0f, MathHelper.TwoPi)), new Vector4(0.75f, 0.75f, 0.75f, 0.85f), 1.25f, 0.1f, 0.1f);
                    break;
            }

            // Every active squad is deactivated first, so the whole pool is free for the new
            // squads.
            for (int j = 0; j < mapEnemySquads.Length; j++)
            {
                if (mapEnemySquads[j].Active)
                    mapEnemySquads[j].Deactivate();
            }

            // Spawns 2 + level / 2 squads using integer division: 2 on levels 0 and 1, and 3 on
            // levels 2 and 3.
            for (int j = 0; j < 2 + level / 2; j++)
            {
                Vector2 position;
                // Squads start off-screen, away from the players. If the players are left of x
                // 880, squads enter from past the right edge. Otherwise they enter from below when
                // the players are in the top half (y < 360) and from above when they are not. Each
                // squad is aimed at the players' position.
                if (mapPlayers.Position.X < 880)
                    position = new Vector2(1330, Game1.RandomBetween(100, 620));

                else if (mapPlayers.Position.Y < 360)
                    position = new Vector2(Game1.RandomBetween(300, 580), 770);

                else
                    position = new Vector2(Game1.RandomBetween(300, 580), -50);

                InitializeMapObject(mapEnemySquads, position, Game1.VectorToAngle(mapPlayers.Position - position));
            }

            InitialBaseCount = 2 + level;

            for (int j = 0; j < InitialBaseCount; j++)
            {
                mapBases[j].Level = level;
                // The base is initialized at the origin and then repositioned by the loop below,
                // so BoundingBox reflects each trial position.
                mapBases[j].Initialize(Vector2.Zero);
                mapBases[j].Scale = Vector2.One;

                bool badPosition;

                // An attempt counter that bounds the retry loop below.
                int k = 0;

                // Rerolls a position at least 100 from every room edge until two conditions hold.
                // The base must be 300 or more from the carrier, and its bounding box, padded by
                // 50 on each side, must not overlap the padded box of any base already placed.
                // Together the two paddings keep bases at least 100 apart.
                do
                {
                    badPosition = false;

                    mapBases[j].SetPosition(new Vector2(
                        Game1.RandomBetween(100, mapStage.RoomWidth - 100),
                        Game1.RandomBetween(100, mapStage.RoomHeight - 100)));

                    if (Game1.GetDistance(mapBases[j].Position, mapCarrier.Position) < 300)
                    {
                        badPosition = true;
                    }
                    else
                    {
                        for (int l = 0; l < j; l++)
                        {
                            Rectangle rect = mapBases[j].BoundingBox;

                            rect.X -= 50;
                            rect.Y -= 50;
                            rect.Width += 100;
                            rect.Height += 100;

                            Rectangle rect2 = mapBases[l].BoundingBox;

                            rect2.X -= 50;
                            rect2.Y -= 50;
                            rect2.Width += 100;
                            rect2.Height += 100;

                            if (rect.Intersects(rect2))
                                badPosition = true;
                        }
                    }

                    k++;
                    // After 1000 attempts the last rolled position is accepted even if it fails
                    // the checks, so placement always finishes.
                    if (k >= 1000)
                        badPosition = false;

                }
                while (badPosition);


            }
            // The state and current stage are switched only after all placement is done.
            Game1.gameState = Game1.GameState.Map;
            Game1.CurrentStage = mapStage;
        }

        /// <summary>
        /// Activates the first inactive object in the pool with the given arguments and returns it.
        /// It returns null when every object is already active. The overloads below do the same
        /// with fewer initialization arguments.
        /// </summary>
        public static GameObject InitializeMapObject(GameObject[] objects, Vector2 position, float angle, Vector2 velocity)
        {
            for (int j = 0; j < objects.Length; j++)
            {
                if (!objects[j].Active)
                {
                    objects[j].Initialize(position, angle, velocity);
                    return objects[j];
                }
            }

            return null;
        }
        public static GameObject InitializeMapObject(GameObject[] objects, Vector2 position, float angle, float speed)
        {
            for (int j = 0; j < objects.Length; j++)
            {
                if (!objects[j].Active)
                {
                    objects[j].Initialize(position, angle, speed);
                    return objects[j];
                }
            }

            return null;
        }
        public static GameObject InitializeMapObject(GameObject[] objects, Vector2 position, float angle)
        {
            for (int j = 0; j < objects.Length; j++)
            {
                if (!objects[j].Active)
                {
                    objects[j].Initialize(position, angle);
                    return objects[j];
                }
            }

            return null;
        }
        public static GameObject InitializeMapObject(GameObject[] objects, Vector2 position)
        {
            for (int j = 0; j < objects.Length; j++)
            {
                if (!objects[j].Active)
                {
                    objects[j].Initialize(position);
                    return objects[j];
                }
            }

            return null;
        }

        /// <summary>
        /// Updates active objects in the fixed mapObjects order.
        /// </summary>
        public static void Update()
        {
            for (int j = 0; j < mapObjects.Length; j++)
            {
                if (mapObjects[j].Active)
                    mapObjects[j].Update();

                // Stops as soon as an update has taken the game out of map state, so the remaining
                // map objects are not updated after the switch.
                if (Game1.gameState != Game1.GameState.Map)
                    return;
            }
        }

        /// <summary>
        /// Deactivates every slot, whether or not it is currently active.
        /// </summary>
        public static void ClearAll()
        {
            for (int j = 0; j < mapObjects.Length; j++)
                mapObjects[j].Deactivate();
        }

        /// <summary>
        /// Draws only the active objects, in the same order used by Update.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            for (int j = 0; j < mapObjects.Length; j++)
            {
                if (mapObjects[j].Active)
                    mapObjects[j].Draw(spriteBatch);
            }
        }


    }
}
