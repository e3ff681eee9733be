/*
 * Describes one base-assault stage. The constructor places the bases and turrets at random without
 * overlap and rolls how many humvees, helicopters, tanks and planes the stage holds. The arrays
 * keep the stage's lasting state between visits. Resume copies each still-armored base and turret
 * into the GameObjectManager pool slot with the same index and spawns the vehicles, Update counts
 * live pool bases for the HUD, and ExitToMap writes the pool's losses back into the arrays.
 * Because index i links the arrays to the pools, the pools need at least BaseCount and TurretCount
 * slots.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
namespace ChopperStormV1_5
{
    class StageBases : Stage
    {
        public int BaseCount;
        public int HumveeCount;
        public int HeliCount;
        public int TankCount;
        public int PlaneCount;
        public int TurretCount;
        /// <summary>
        /// Live bases in the running stage, shown by DrawInfo; turrets are not counted.
        /// </summary>
        int ActiveTargets;

        public EnemyBase[] bases;
        public Turret[] turrets;

        public StageBases(int width, int height, int baseCount, int turretCount, int enemyCount)
            : base(width, height, true)
        {
            BaseCount = baseCount;
            TurretCount = turretCount;

            bases = new EnemyBase[BaseCount];
            bool Collides;
            int tries;
            Rectangle paddedBox;
            Rectangle otherPaddedBox;

            for (int i = 0; i < BaseCount; i++)
            {
                bases[i] = new EnemyBase();
                bases[i].Scale = Vector2.One;

                tries = 0;
                do
                {//if it intersects, then we reset position, and try again
                    Collides = false;
                    // Positions stay at least 1000 units from the left and right edges and 800
                    // from the top and bottom.
                    bases[i].SetPosition(new Vector2(Game1.RandomBetween(1000, RoomWidth - 1000), Game1.RandomBetween(800, RoomHeight - 800)));

                    // Each box is grown by 16 on every side. Two objects closer than about 32
                    // units therefore collide, and the position is rolled again.
                    paddedBox = new Rectangle(bases[i].BoundingBox.X - 16, bases[i].BoundingBox.Y - 16, bases[i].BoundingBox.Width + 32, bases[i].BoundingBox.Height + 32);

                    for (int j = 0; j < i; j++)
                    {
                        otherPaddedBox = new Rectangle(bases[j].BoundingBox.X - 16, bases[j].BoundingBox.Y - 16, bases[j].BoundingBox.Width + 32, bases[j].BoundingBox.Height + 32);

                        if (paddedBox.Intersects(otherPaddedBox))
                            Collides = true;
                    }

                    tries++;
                    // After 1000 attempts the last position is kept even if it overlaps, so
                    // construction always ends.
                    if (tries >= 1000)
                        Collides = false;

                } while (Collides);
            }

            turrets = new Turret[TurretCount];

            for (int i = 0; i < TurretCount; i++)
            {
                turrets[i] = new Turret();
                // A third of the turrets get cannons; the rest split evenly between AA guns and
                // missiles, a third each overall.
                if (Game1.random.Next(3) == 0)
                    turrets[i].Gun.weaponType = EnemyWeapon.WeaponType.Cannon;

                else if (Game1.random.Next(2) == 0)
                    turrets[i].Gun.weaponType = EnemyWeapon.WeaponType.AAGun;

                else
                    turrets[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;

                tries = 0;
                do
                {//if it intersects, then we reset position, and try again
                    Collides = false;
                    turrets[i].SetPosition(new Vector2(Game1.RandomBetween(1000, RoomWidth - 1000), Game1.RandomBetween(800, RoomHeight - 800)));

                    paddedBox = new Rectangle(turrets[i].BoundingBox.X - 16, turrets[i].BoundingBox.Y - 16, turrets[i].BoundingBox.Width + 32, turrets[i].BoundingBox.Height + 32);

                    for (int j = 0; j < i; j++)
                    {
                        otherPaddedBox = new Rectangle(turrets[j].BoundingBox.X - 16, turrets[j].BoundingBox.Y - 16, turrets[j].BoundingBox.Width + 32, turrets[j].BoundingBox.Height + 32);

                        if (paddedBox.Intersects(otherPaddedBox))
                            Collides = true;
                    }

                    // Turrets also keep clear of every base, all of which are already placed.
                    for (int j = 0; j < BaseCount; j++)
                    {
                        otherPaddedBox = new Rectangle(bases[j].BoundingBox.X - 16, bases[j].BoundingBox.Y - 16, bases[j].BoundingBox.Width + 32, bases[j].BoundingBox.Height + 32);

                        if (paddedBox.Intersects(otherPaddedBox))
                            Collides = true;
                    }

                    tries++;
                    if (tries >= 1000)
                        Collides = false;

                } while (Collides);
            }

            for (int i = 0; i < enemyCount; i++)
            {
                // Planes occur only above map level 0, taking about one roll in ten. The other
                // rolls split evenly among tanks, helicopters and humvees: about 30% each above
                // level 0, and a third each at level 0.
                if (Game1.random.Next(10) == 0 && MapObjectManager.Level > 0)
                    PlaneCount++;

                else if (Game1.random.Next(3) == 0)
                    TankCount++;

                else if (Game1.random.Next(2) == 0)
                    HeliCount++;

                else
                    HumveeCount++;
            }
        }

        public override void Resume(EntryLocation entryLocation)
        {
            MusicManager.Play(MusicManager.CombatLoop, true);
            base.Resume(entryLocation);

            BackgroundManager.RandomizeBackgroundElements();

            for (int i = 0; i < BaseCount; i++)
            {
                // A destroyed base is not re-created; its pool slot only gets Armor 0.
                if (bases[i].Armor > 0)
                {
                    GameObjectManager.enemyBases[i].Initialize(bases[i].Position);
                    GameObjectManager.enemyBases[i].SetBaseType(bases[i].baseType);
                }

                else
                    GameObjectManager.enemyBases[i].Armor = 0f;
            }

            for (int i = 0; i < turrets.Length; i++)
            {
                if (turrets[i].Armor > 0)
                {
                    GameObjectManager.turrets[i].Initialize(turrets[i].Position);
                    // The turret keeps the weapon type rolled in the constructor across visits.
                    GameObjectManager.turrets[i].Gun = turrets[i].Gun;
                }

                else
                    GameObjectManager.turrets[i].Armor = 0f;
            }

            // Vehicles are not stored. Each visit spawns the full rolled counts again, at random
            // headings in the same inner area used for bases and turrets.
            for (int i = 0; i < HumveeCount; i++)
            {
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.humvees, new Vector2(Game1.RandomBetween(1000, RoomWidth - 1000), Game1.RandomBetween(800, RoomHeight - 800)), Game1.RandomBetween(0f, (float)Math.PI * 2));

                // The weapon is written to the pool slot at the loop index. Humvees get an even
                // split of minigun and rockets.
                if (Game1.random.Next(2) == 0)
                    GameObjectManager.humvees[i].Gun.weaponType = EnemyWeapon.WeaponType.MiniGun;
                else
                    GameObjectManager.humvees[i].Gun.weaponType = EnemyWeapon.WeaponType.Rockets;
            }

            for (int i = 0; i < HeliCount; i++)
            {
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.enemyHelicopters, new Vector2(Game1.RandomBetween(1000, RoomWidth - 1000), Game1.RandomBetween(800, RoomHeight - 800)), Game1.RandomBetween(0f, (float)Math.PI * 2));

                // Helicopters get minigun, rockets or missiles, and tanks below get AA gun, cannon
                // or missiles, a third each.
                if (Game1.random.Next(3) == 0)
                    GameObjectManager.enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.MiniGun;
                else if (Game1.random.Next(2) == 0)
                    GameObjectManager.enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.Rockets;
                else
                    GameObjectManager.enemyHelicopters[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
            }

            for (int i = 0; i < TankCount; i++)
            {
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.tanks, new Vector2(Game1.RandomBetween(1000, RoomWidth - 1000), Game1.RandomBetween(800, RoomHeight - 800)), Game1.RandomBetween(0f, (float)Math.PI * 2));

                if (Game1.random.Next(3) == 0)
                    GameObjectManager.tanks[i].Gun.weaponType = EnemyWeapon.WeaponType.AAGun;
                else if (Game1.random.Next(2) == 0)
                    GameObjectManager.tanks[i].Gun.weaponType = EnemyWeapon.WeaponType.Cannon;
                else
                    GameObjectManager.tanks[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
            }

            for (int i = 0; i < PlaneCount; i++)
            {
                // Planes spawn at the origin with angle 0, then get bomblets or missiles at even
                // odds.
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.planes, Vector2.Zero, 0);

                if (Game1.random.Next(2) == 0)
                    GameObjectManager.planes[i].Gun.weaponType = EnemyWeapon.WeaponType.Bomblets;
                else
                    GameObjectManager.planes[i].Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
            }
        }

        public override void Update()
        {
            base.Update();

            ActiveTargets = 0;
            for (int i = 0; i < BaseCount; i++)
            {
                if (GameObjectManager.enemyBases[i].Active)
                    ActiveTargets++;
            }
        }

        public override void DrawInfo(SpriteBatch spriteBatch)
        {
            string statement = "Targets Left: " + ActiveTargets + "/" + BaseCount;
            Vector2 statementSize = FontManager.HUDFont.MeasureString(statement);
            Vector2 statementLocation;

            // Below an aspect ratio of 1.4 with the narrow-screen flag, the label sits higher, at 665
            // instead of 710, clear of other HUD items.
            if (HUDManager.AspectRatio < 1.4f)
            {
                if (HUDManager.IsNarrowScreen)
                    statementLocation = new Vector2(640f - 0.5f * statementSize.X, 665 - statementSize.Y);
                else
                    statementLocation = new Vector2(640f - 0.5f * statementSize.X, 710f - statementSize.Y);
            }
            else
                statementLocation = new Vector2(640f - 0.5f * statementSize.X, 710 - statementSize.Y);

            // The dark strip runs from 5 units above the label down to 720, with 10 units of
            // padding on each side. For a 30-unit-high label at baseline 710, the text starts at
            // 680 and the strip covers 675 to 720.
            int height = (int)(725 - statementLocation.Y);
            spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)statementLocation.X - 10, 720 - height, (int)(statementSize.X + 20), height), new Color(000, 000, 000, 064));

            spriteBatch.DrawString(FontManager.HUDFont, statement, statementLocation, Color.White);
        }

        public override void ExitToMap()
        {
            BackgroundManager.BackgroundElementsOn = false;

            // When nuked, every base and turret still active is zeroed and destroyed first, so the
            // write-back below records them as lost.
            if (Nuked)
            {
                for (int i = 0; i < BaseCount; i++)
                {
                    if (GameObjectManager.enemyBases[i].Active)
                    {
                        GameObjectManager.enemyBases[i].Armor = 0;
                        GameObjectManager.enemyBases[i].Destroy();
                    }
                }
                for (int i = 0; i < TurretCount; i++)
                {
                    if (GameObjectManager.turrets[i].Active)
                    {
                        GameObjectManager.turrets[i].Armor = 0;
                        GameObjectManager.turrets[i].Destroy();
                    }
                }
            }

            // An inactive pool slot means that base was destroyed. Zeroing its stored armor keeps
            // Resume from re-creating it and lets EnemyBaseMap count it as gone.
            for (int i = 0; i < BaseCount; i++)
            {
                if (!GameObjectManager.enemyBases[i].Active)
                {
                    bases[i].Armor = 0;
                    bases[i].Deactivate();
                }
            }

            for (int i = 0; i < TurretCount; i++)
            {
                if (!GameObjectManager.turrets[i].Active)
                {
                    turrets[i].Armor = 0;
                    turrets[i].Deactivate();
                }
            }

            base.ExitToMap();
        }
    }
}
