/*
 * Runs one squad encounter: a roster of enemy helicopters and planes that persists when the stage
 * is left and re-entered. The constructor rolls the roster's size and weapons from the level.
 * Resume copies the surviving members' armor and guns onto the shared GameObjectManager pools, and
 * Update counts which of those pool entries are still active. ExitToMap copies armor back so
 * damage carries over to the next visit. Roster index i always maps to pool index i, so the pools
 * must hold at least as many entries as the roster.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class StageSquad : Stage
    {
        public enum EnemySquadPosition
        {
            Top,
            Bottom,
            Left,
            Right
        }
        int ActiveTargets = 0;
        int TargetCount = 0;

        public int EnemyHelicopterCount = 0;
        public int PlaneCount = 0;
        public EnemyHelicopter[] enemyHelicopters;
        public Plane[] planes;
        public StageSquad(int width, int height, int level) : base (width, height, true)
        {
            // The helicopter count grows by 3 per level. Level 0 gives 8 to 10 and level 3 gives
            // 17 to 19. Lerp is not clamped, so higher levels keep growing.
            EnemyHelicopterCount = (int)Math.Round(MathHelper.Lerp(0, 9, level / 3f) + Game1.random.Next(8, 11));
            // Next(-2, 3) yields -2 to 2, which is clamped to 0 to level. Level 0 never has
            // planes, no level has more than 2, and at level 1 or above there is a 3 in 5 chance
            // of none.
            PlaneCount = MathHelper.Clamp(Game1.random.Next(-2, 3), 0, level);
            //Create enemy helicopters with random weapon types
            enemyHelicopters = new EnemyHelicopter[EnemyHelicopterCount];
            for (int i = 0; i < EnemyHelicopterCount; i++)
            {
                enemyHelicopters[i] = new EnemyHelicopter();
                // The weapon odds are one in three MiniGun, with the rest split evenly, so Rockets
                // and Missiles also get one in three each.
                if (Game1.random.Next(3) == 0)
                    enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.MiniGun;
                else if (Game1.random.Next(2) == 0)
                    enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.Rockets;
                else enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
            }
            planes = new Plane[PlaneCount];
            for (int i = 0; i < PlaneCount; i++)
            {
                planes[i] = new Plane();
                if (Game1.random.Next(2) == 0)
                    planes[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
                else planes[i].Gun.weaponType = EnemyWeapon.WeaponType.Bomblets;
            }

            TargetCount = EnemyHelicopterCount + PlaneCount;
        }
        public override void Resume(EntryLocation entryLocation)
        {
            MusicManager.Play(MusicManager.Encounter, true);
            base.Resume(entryLocation);
            BackgroundManager.RandomizeBackgroundElements();
            //Loop through all the enemy helicopters and if they are alive, deploy them with the correct stats
            for (int i = 0; i < EnemyHelicopterCount; i++)
            {
                if (enemyHelicopters[i].Armor > 0)
                {
                    // Armor is read into a local before Initialize and written back after it, so a
                    // damaged survivor returns with its remaining armor rather than the value
                    // Initialize sets.
                    float armor = enemyHelicopters[i].Armor;
                    // Survivors respawn at random points at least 300 px inside each room edge,
                    // not where they were left.
                    GameObjectManager.enemyHelicopters[i].Initialize(new Vector2(Game1.RandomBetween(300, RoomWidth - 300), Game1.RandomBetween(300, RoomHeight - 300)));
                    GameObjectManager.enemyHelicopters[i].Armor = armor;
                    GameObjectManager.enemyHelicopters[i].Gun = enemyHelicopters[i].Gun;
                }
                else
                    GameObjectManager.enemyHelicopters[i].Armor = 0;
            }
            for (int i = 0; i < PlaneCount; i++)
            {
                if (planes[i].Armor > 0)
                {
                    float armor = planes[i].Armor;
                    // Planes are initialized at the origin rather than at a random point.
                    GameObjectManager.planes[i].Initialize(Vector2.Zero);
                    GameObjectManager.planes[i].Armor = armor;
                    GameObjectManager.planes[i].Gun = planes[i].Gun;
                }
                else
                    GameObjectManager.planes[i].Armor = 0;
            }
        }
        public override void Update()
        {
            base.Update();
            //Count how many targets are still active
            ActiveTargets = 0;
            for (int i = 0; i < EnemyHelicopterCount; i++)
            {
                if (GameObjectManager.enemyHelicopters[i].Active)
                    ActiveTargets++;
            }
            for (int i = 0; i < PlaneCount; i++)
            {
                if (GameObjectManager.planes[i].Active)
                    ActiveTargets++;
            }
        }
        public override void DrawInfo(SpriteBatch spriteBatch)
        {

            // TargetCount never changes, so with 17 helicopters and 2 planes of which 5 are
            // active, the label reads Targets Left: 5/19.
            string targetString = "Targets Left: " + ActiveTargets + "/" + TargetCount;
            Vector2 size = FontManager.HUDFont.MeasureString(targetString);
            Vector2 position;
            // The label is centred on x = 640 with its bottom at y = 710, or at 665 on narrow
            // screens below aspect 1.4. The backing box reaches 10 px past each side and runs from
            // 5 px above the text down to y = 720.
            if (HUDManager.AspectRatio < 1.4f)
            {
                if (HUDManager.IsNarrowScreen)
                    position = new Vector2(640f - 0.5f * size.X, 665 - size.Y);
                else position = new Vector2(640f - 0.5f * size.X, 710 - size.Y);
            }
            else position = new Vector2(640f - 0.5f * size.X, 710 - size.Y);
            int height = (int)(725f - position.Y);
            spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)position.X - 10, 720 - height, (int)(size.X + 20), height), new Color(0, 0, 0, 64));
            spriteBatch.DrawString(FontManager.HUDFont, targetString, position, Color.White);
        }
        public override void ExitToMap()
        {
            BackgroundManager.BackgroundElementsOn = false;
            //Checks to see what enemies are still alive
            if (Nuked)
            {
                for (int i = 0; i < EnemyHelicopterCount; i++)
                {
                    if (GameObjectManager.enemyHelicopters[i].Active)
                    {
                        GameObjectManager.enemyHelicopters[i].Armor = 0;
                        GameObjectManager.enemyHelicopters[i].Destroy();
                    }
                }
                for (int i = 0; i < PlaneCount; i++)
                {
                    if (GameObjectManager.planes[i].Active)
                    {
                        GameObjectManager.planes[i].Armor = 0;
                        GameObjectManager.planes[i].Destroy();
                    }
                }
            }
            // Roster entries whose pool slot is inactive are marked dead. The rest keep their
            // current armor for the next Resume.
            for (int i = 0; i < EnemyHelicopterCount; i++)
            {
                if (!GameObjectManager.enemyHelicopters[i].Active)
                {
                    enemyHelicopters[i].Armor = 0;
                    enemyHelicopters[i].Destroy();
                }
                else enemyHelicopters[i].Armor = GameObjectManager.enemyHelicopters[i].Armor;
            }
            for (int i = 0; i < PlaneCount; i++)
            {
                if (!GameObjectManager.planes[i].Active)
                {
                    planes[i].Armor = 0;
                    planes[i].Destroy();
                }
                else
                    planes[i].Armor = GameObjectManager.planes[i].Armor;
            }

            // base.ExitToMap runs only after the roster has been saved.
            base.ExitToMap();
        }
    }
}
