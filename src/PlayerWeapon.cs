/*
 * Holds one player weapon slot and the fixed stats for every weapon kind, and fires shots. Each
 * static Get method maps a WeaponType to a constant through its own switch, and the instance
 * properties pass the stored weaponType to them. Shoot is the only code that changes instance
 * state: it checks ammo, records the kind in the saved WeaponsFired flags, plays sound and
 * vibration, spends one round and resets ReloadTimer. It then builds one projectile from a
 * GameObjectManager pool, styles it by kind, clears two of the three MapStage condition flags and
 * copies Power and ExplosionRadius onto it. Any WeaponType value outside the enum gets Gun20mm's
 * values from every lookup.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion
namespace ChopperStormV1_5
{
    /// <summary>
    /// An instance is a weapon kind plus its live Ammo and ReloadTimer; every other stat is looked
    /// up from weaponType each time it is read, so nothing is cached.
    /// </summary>
    public class PlayerWeapon
    {
        /// <summary>
        /// Public and writable, so every derived property follows a reassignment at once; Ammo and
        /// ReloadTimer are not adjusted when it changes.
        /// </summary>
        public PlayerWeapon.WeaponType weaponType;
        /// <summary>
        /// Rounds left; starts at 0 from the constructor, so Shoot does nothing until a caller sets
        /// it, and each successful Shoot takes exactly one.
        /// </summary>
        public int Ammo;
        /// <summary>
        /// Shoot sets this to ReloadTime after every shot but never reads it, so any wait between
        /// shots must be enforced by the caller.
        /// </summary>
        public int ReloadTimer;

        /// <summary>
        /// The declaration order is load-bearing: Shoot uses (int)weaponType as the index into
        /// WeaponsFired, and the names array is read by that same order, so members 0 to 17 must
        /// stay aligned with both.
        /// </summary>
        public enum WeaponType
        {
            Gun20mm,
            Gun30mm,
            GunExplosive,
            FlameThrower,
            NapalmStream,
            RedLaser,
            GreenLaser,
            BlueLaser,
            Rockets1,
            Rockets2,
            Rockets3,
            Missiles1,
            Missiles2,
            Missiles3,
            Bombs1,
            Bombs2,
            Bomblets,
            Nuke
        };

        /// <summary>
        /// Hand-kept count of the 18 enum members; Shoot's all-fired loop reads WeaponsFired
        /// indices 0 to WeaponTypeCount - 1, so it must change with the enum and with the names
        /// array.
        /// </summary>
        public static int WeaponTypeCount = 18;

        /// <summary>
        /// Display names in enum order; GetName reaches them only through its switch, so a
        /// reordered array changes the names shown without changing any other stat.
        /// </summary>
        private static string[] names = new string[]
            {
                "20mm Gun",
                "30mm Gun",
                "Explosive Gun",
                "Flame Thrower",
                "Napalm Stream",
                "Red Laser",
                "Green Laser",
                "Blue Laser",
                "Rockets I",
                "Rockets II",
                "Rockets III",
                "Missiles I",
                "Missiles II",
                "Missiles III",
                "Bombs I",
                "Bombs II",
                "Bomblets",
                "A-Bomb"
            };

        /// <summary>
        /// Returns the display name by a fixed enum-to-index switch; for example, Rockets1 returns
        /// names[8], which is "Rockets I".
        /// </summary>
        public static string GetName(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // An unknown value shares the Gun20mm branch and gets names[0] instead of
                // throwing.
                case PlayerWeapon.WeaponType.Gun20mm:
                default:
                    return names[0];

                case PlayerWeapon.WeaponType.Gun30mm:
                    return names[1];

                case PlayerWeapon.WeaponType.GunExplosive:
                    return names[2];

                case PlayerWeapon.WeaponType.FlameThrower:
                    return names[3];

                case PlayerWeapon.WeaponType.NapalmStream:
                    return names[4];

                case PlayerWeapon.WeaponType.RedLaser:
                    return names[5];

                case PlayerWeapon.WeaponType.GreenLaser:
                    return names[6];

                case PlayerWeapon.WeaponType.BlueLaser:
                    return names[7];

                case PlayerWeapon.WeaponType.Rockets1:
                    return names[8];

                case PlayerWeapon.WeaponType.Rockets2:
                    return names[9];

                case PlayerWeapon.WeaponType.Rockets3:
                    return names[10];

                case PlayerWeapon.WeaponType.Missiles1:
                    return names[11];

                case PlayerWeapon.WeaponType.Missiles2:
                    return names[12];

                case PlayerWeapon.WeaponType.Missiles3:
                    return names[13];

                case PlayerWeapon.WeaponType.Bombs1:
                    return names[14];

                case PlayerWeapon.WeaponType.Bombs2:
                    return names[15];

                case PlayerWeapon.WeaponType.Bomblets:
                    return names[16];

                case PlayerWeapon.WeaponType.Nuke:
                    return names[17];
            }
        }

        /// <summary>
        /// Picks the 32 by 32 symbol tile for a weapon kind; the first 16 members sit on row y =
        /// 448 at x = 32 * member index, so Rockets1, index 8, begins at x = 256.
        /// </summary>
        public static Rectangle GetSymbolSourceRectangle(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // An out-of-range value draws the Gun20mm tile.
                case PlayerWeapon.WeaponType.Gun20mm:
                default:
                    return new Rectangle(0, 448, 32, 32);

                case PlayerWeapon.WeaponType.Gun30mm:
                    return new Rectangle(32, 448, 32, 32);

                case PlayerWeapon.WeaponType.GunExplosive:
                    return new Rectangle(64, 448, 32, 32);

                case PlayerWeapon.WeaponType.FlameThrower:
                    return new Rectangle(96, 448, 32, 32);

                case PlayerWeapon.WeaponType.NapalmStream:
                    return new Rectangle(128, 448, 32, 32);

                case PlayerWeapon.WeaponType.RedLaser:
                    return new Rectangle(160, 448, 32, 32);

                case PlayerWeapon.WeaponType.GreenLaser:
                    return new Rectangle(192, 448, 32, 32);

                case PlayerWeapon.WeaponType.BlueLaser:
                    return new Rectangle(224, 448, 32, 32);

                case PlayerWeapon.WeaponType.Rockets1:
                    return new Rectangle(256, 448, 32, 32);

                case PlayerWeapon.WeaponType.Rockets2:
                    return new Rectangle(288, 448, 32, 32);

                case PlayerWeapon.WeaponType.Rockets3:
                    return new Rectangle(320, 448, 32, 32);

                case PlayerWeapon.WeaponType.Missiles1:
                    return new Rectangle(352, 448, 32, 32);

                case PlayerWeapon.WeaponType.Missiles2:
                    return new Rectangle(384, 448, 32, 32);

                case PlayerWeapon.WeaponType.Missiles3:
                    return new Rectangle(416, 448, 32, 32);

                case PlayerWeapon.WeaponType.Bombs1:
                    return new Rectangle(448, 448, 32, 32);

                case PlayerWeapon.WeaponType.Bombs2:
                    return new Rectangle(480, 448, 32, 32);

                // Row 448 runs out after Bombs2 at x = 480, so the last two kinds use x = 448 and
                // x = 480 on row y = 480. DrawNullWeapon uses x = 0 and x = 32 on that same row.
                case PlayerWeapon.WeaponType.Bomblets:
                    return new Rectangle(448, 480, 32, 32);

                case PlayerWeapon.WeaponType.Nuke:
                    return new Rectangle(480, 480, 32, 32);
            }
        }

        /// <summary>
        /// True for the eight gun, flame and laser kinds and false for rockets, missiles, bombs,
        /// bomblets and the nuke, which splits the weapons into two groups.
        /// </summary>
        public static bool GetPrimary(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // Unlike most lookups here, this switch has its own default at the end; it returns
                // true, which again matches Gun20mm.
                case PlayerWeapon.WeaponType.Gun20mm:
                    return true;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return true;

                case PlayerWeapon.WeaponType.GunExplosive:
                    return true;

                case PlayerWeapon.WeaponType.FlameThrower:
                    return true;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return true;

                case PlayerWeapon.WeaponType.RedLaser:
                    return true;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return true;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return true;

                // Everything from Rockets1 to the end of the enum returns false.
                case PlayerWeapon.WeaponType.Rockets1:
                    return false;

                case PlayerWeapon.WeaponType.Rockets2:
                    return false;

                case PlayerWeapon.WeaponType.Rockets3:
                    return false;

                case PlayerWeapon.WeaponType.Missiles1:
                    return false;

                case PlayerWeapon.WeaponType.Missiles2:
                    return false;

                case PlayerWeapon.WeaponType.Missiles3:
                    return false;

                case PlayerWeapon.WeaponType.Bombs1:
                    return false;

                case PlayerWeapon.WeaponType.Bombs2:
                    return false;

                case PlayerWeapon.WeaponType.Bomblets:
                    return false;

                case PlayerWeapon.WeaponType.Nuke:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Damage per shot; Shoot copies it onto each projectile, and GetDPS scales it by the shot
        /// rate.
        /// </summary>
        public static float GetPower(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                case PlayerWeapon.WeaponType.Gun20mm:
                    return 50f;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return 100f;

                case PlayerWeapon.WeaponType.GunExplosive:
                    return 120f;

                // The two flame kinds have tiny per-shot values; GetDPS multiplies them by a fixed
                // 750 rather than dividing by their one-tick reload.
                case PlayerWeapon.WeaponType.FlameThrower:
                    return 2.85f;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return 3.3f;

                case PlayerWeapon.WeaponType.RedLaser:
                    return 125f;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return 216f;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return 272f;

                case PlayerWeapon.WeaponType.Rockets1:
                    return 250f;

                case PlayerWeapon.WeaponType.Rockets2:
                    return 350f;

                case PlayerWeapon.WeaponType.Rockets3:
                    return 400f;

                case PlayerWeapon.WeaponType.Missiles1:
                    return 700f;

                case PlayerWeapon.WeaponType.Missiles2:
                    return 1000f;

                case PlayerWeapon.WeaponType.Missiles3:
                    return 1100f;

                // Bomb-type powers climb by orders of magnitude, up to 1,000,000 for the nuke.
                case PlayerWeapon.WeaponType.Bombs1:
                    return 20000f;

                case PlayerWeapon.WeaponType.Bombs2:
                    return 30000f;

                case PlayerWeapon.WeaponType.Bomblets:
                    return 5000f;

                case PlayerWeapon.WeaponType.Nuke:
                    return 1000000f;

                default:
                    return 50f;
            }
        }

        /// <summary>
        /// Blast radius copied onto each projectile; 0 for every gun except GunExplosive, for every
        /// flame and laser, for the nuke, and for the default.
        /// </summary>
        public static float GetExplosionRadius(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                case PlayerWeapon.WeaponType.Gun20mm:
                    return 0f;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return 0f;

                // GunExplosive is the only gun with a nonzero radius.
                case PlayerWeapon.WeaponType.GunExplosive:
                    return 16f;

                case PlayerWeapon.WeaponType.FlameThrower:
                    return 0f;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return 0f;

                case PlayerWeapon.WeaponType.RedLaser:
                    return 0f;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return 0f;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return 0f;

                case PlayerWeapon.WeaponType.Rockets1:
                    return 32f;

                case PlayerWeapon.WeaponType.Rockets2:
                    return 48f;

                case PlayerWeapon.WeaponType.Rockets3:
                    return 64f;

                case PlayerWeapon.WeaponType.Missiles1:
                    return 48f;

                case PlayerWeapon.WeaponType.Missiles2:
                    return 64f;

                case PlayerWeapon.WeaponType.Missiles3:
                    return 70f;

                // Integer literals here are widened to float by the float return type, so 128
                // returns 128f.
                case PlayerWeapon.WeaponType.Bombs1:
                    return 128;

                case PlayerWeapon.WeaponType.Bombs2:
                    return 192;

                case PlayerWeapon.WeaponType.Bomblets:
                    return 64f;

                case PlayerWeapon.WeaponType.Nuke:
                    return 0f;

                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Ticks of ReloadTimer after a shot; it is also the divisor in GetDPS and GetRPS, and the
        /// values shown are all positive, which keeps those divisions finite.
        /// </summary>
        public static int GetReloadTime(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // Unknown values fall to the Gun20mm reload of 5.
                case PlayerWeapon.WeaponType.Gun20mm:
                default:
                    return 5;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return 6;

                case PlayerWeapon.WeaponType.GunExplosive:
                    return 6;

                case PlayerWeapon.WeaponType.FlameThrower:
                    return 1;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return 1;

                case PlayerWeapon.WeaponType.RedLaser:
                    return 15;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return 20;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return 20;

                case PlayerWeapon.WeaponType.Rockets1:
                    return 10;

                case PlayerWeapon.WeaponType.Rockets2:
                    return 10;

                case PlayerWeapon.WeaponType.Rockets3:
                    return 10;

                case PlayerWeapon.WeaponType.Missiles1:
                    return 30;

                case PlayerWeapon.WeaponType.Missiles2:
                    return 30;

                case PlayerWeapon.WeaponType.Missiles3:
                    return 30;

                case PlayerWeapon.WeaponType.Bombs1:
                    return 30;

                case PlayerWeapon.WeaponType.Bombs2:
                    return 30;

                case PlayerWeapon.WeaponType.Bomblets:
                    return 5;

                case PlayerWeapon.WeaponType.Nuke:
                    return 60;
            }
        }

        /// <summary>
        /// Ammo capacity per kind; Shoot does not read it, and the nuke holds a single round.
        /// </summary>
        public static int GetAmmoMax(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // Unknown values fall to Gun20mm's 1500.
                case PlayerWeapon.WeaponType.Gun20mm:
                default:
                    return 1500;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return 1125;

                case PlayerWeapon.WeaponType.GunExplosive:
                    return 975;

                case PlayerWeapon.WeaponType.FlameThrower:
                    return 4000;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return 3500;

                case PlayerWeapon.WeaponType.RedLaser:
                    return 240;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return 210;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return 180;

                case PlayerWeapon.WeaponType.Rockets1:
                    return 300;

                case PlayerWeapon.WeaponType.Rockets2:
                    return 255;

                case PlayerWeapon.WeaponType.Rockets3:
                    return 225;

                case PlayerWeapon.WeaponType.Missiles1:
                    return 60;

                case PlayerWeapon.WeaponType.Missiles2:
                    return 50;

                case PlayerWeapon.WeaponType.Missiles3:
                    return 45;

                case PlayerWeapon.WeaponType.Bombs1:
                    return 30;

                case PlayerWeapon.WeaponType.Bombs2:
                    return 30;

                case PlayerWeapon.WeaponType.Bomblets:
                    return 360;

                case PlayerWeapon.WeaponType.Nuke:
                    return 1;
            }
        }

        /// <summary>
        /// Purchase price of the weapon itself, apart from the per-round price in GetAmmoCost.
        /// </summary>
        public static int GetGunCost(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // Gun20mm and any unknown value share a price of 10000.
                case PlayerWeapon.WeaponType.Gun20mm:

                default:

                    return 10000;

                case PlayerWeapon.WeaponType.Gun30mm:

                    return 30000;

                case PlayerWeapon.WeaponType.GunExplosive:

                    return 120000;

                case PlayerWeapon.WeaponType.FlameThrower:

                    return 30000;

                case PlayerWeapon.WeaponType.NapalmStream:

                    return 120000;

                case PlayerWeapon.WeaponType.RedLaser:

                    return 30000;

                case PlayerWeapon.WeaponType.GreenLaser:

                    return 50000;

                case PlayerWeapon.WeaponType.BlueLaser:

                    return 150000;

                case PlayerWeapon.WeaponType.Rockets1:

                    return 20000;

                case PlayerWeapon.WeaponType.Rockets2:

                    return 60000;

                case PlayerWeapon.WeaponType.Rockets3:

                    return 160000;

                case PlayerWeapon.WeaponType.Missiles1:

                    return 20000;

                case PlayerWeapon.WeaponType.Missiles2:

                    return 80000;

                case PlayerWeapon.WeaponType.Missiles3:

                    return 160000;

                case PlayerWeapon.WeaponType.Bombs1:

                    return 10000;

                case PlayerWeapon.WeaponType.Bombs2:

                    return 40000;

                case PlayerWeapon.WeaponType.Bomblets:

                    return 10000;

                case PlayerWeapon.WeaponType.Nuke:

                    return 250000;
            }
        }

        /// <summary>
        /// Price per round of ammo; the nuke's 1,000,000 matches its single round from GetAmmoMax.
        /// </summary>
        public static int GetAmmoCost(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                // Gun20mm and any unknown value share a round price of 2.
                case PlayerWeapon.WeaponType.Gun20mm:
                default:
                    return 2;

                case PlayerWeapon.WeaponType.Gun30mm:
                    return 15;

                case PlayerWeapon.WeaponType.GunExplosive:
                    return 30;

                case PlayerWeapon.WeaponType.FlameThrower:
                    return 2;

                case PlayerWeapon.WeaponType.NapalmStream:
                    return 3;

                case PlayerWeapon.WeaponType.RedLaser:
                    return 10;

                case PlayerWeapon.WeaponType.GreenLaser:
                    return 30;

                case PlayerWeapon.WeaponType.BlueLaser:
                    return 40;

                case PlayerWeapon.WeaponType.Rockets1:
                    return 50;

                case PlayerWeapon.WeaponType.Rockets2:
                    return 75;

                case PlayerWeapon.WeaponType.Rockets3:
                    return 100;

                case PlayerWeapon.WeaponType.Missiles1:
                    return 200;

                case PlayerWeapon.WeaponType.Missiles2:
                    return 300;

                case PlayerWeapon.WeaponType.Missiles3:
                    return 400;

                case PlayerWeapon.WeaponType.Bombs1:
                    return 150;

                case PlayerWeapon.WeaponType.Bombs2:
                    return 200;

                case PlayerWeapon.WeaponType.Bomblets:
                    return 20;

                case PlayerWeapon.WeaponType.Nuke:
                    return 1000000;
            }
        }

        /// <summary>
        /// Computes a damage rate for display from the other tables, with no table of its own. The
        /// two flame kinds use a different formula; every other kind, and any unknown value, uses
        /// power times 60 over reload time.
        /// </summary>
        public static int GetDPS(PlayerWeapon.WeaponType weaponType)
        {
            switch (weaponType)
            {
                case PlayerWeapon.WeaponType.Bombs1:
                case PlayerWeapon.WeaponType.Bombs2:
                case PlayerWeapon.WeaponType.Missiles1:
                case PlayerWeapon.WeaponType.Missiles2:
                case PlayerWeapon.WeaponType.Missiles3:
                case PlayerWeapon.WeaponType.Nuke:
                case PlayerWeapon.WeaponType.Rockets1:
                case PlayerWeapon.WeaponType.Rockets2:
                case PlayerWeapon.WeaponType.Rockets3:
                default:
                    // Example: Gun20mm gives 50 * 60 / 5 = 600, and Rockets1 gives 250 * 60 / 10 =
                    // 1500. Math.Round, then the int cast, makes the result whole.
                    return (int)Math.Round(GetPower(weaponType) * 60f / GetReloadTime(weaponType));

                // The flame kinds skip the reload divisor and scale power by 750 instead.
                case PlayerWeapon.WeaponType.FlameThrower:
                case PlayerWeapon.WeaponType.NapalmStream:
                    // Example: NapalmStream gives 3.3 * 750, which rounds to 2475.
                    return (int)Math.Round(GetPower(weaponType) * 750f);
            }
        }

        /// <summary>
        /// 60 divided by the reload time, rounded: Gun20mm gives 60 / 5 = 12, GreenLaser 60 / 20 =
        /// 3, the flame kinds 60 / 1 = 60, and the nuke 60 / 60 = 1.
        /// </summary>
        public static int GetRPS(PlayerWeapon.WeaponType weaponType)
        {
            return (int)Math.Round(60f / GetReloadTime(weaponType));
        }

        /// <summary>
        /// These read-only wrappers call the static lookups with the stored weaponType, so each
        /// read repeats the switch.
        /// </summary>
        public string Name { get { return GetName(weaponType); } }

        public Rectangle SymbolSourceRectangle { get { return GetSymbolSourceRectangle(weaponType); } }

        public bool Primary { get { return GetPrimary(weaponType); } }

        public float Power { get { return GetPower(weaponType); } }

        public float ExplosionRadius { get { return GetExplosionRadius(weaponType); } }

        public int ReloadTime { get { return GetReloadTime(weaponType); } }

        public int AmmoMax { get { return GetAmmoMax(weaponType); } }

        public int GunCost { get { return GetGunCost(weaponType); } }

        public int AmmoCost { get { return GetAmmoCost(weaponType); } }

        public int DPS { get { return GetDPS(weaponType); } }

        public int RPS { get { return GetRPS(weaponType); } }

        /// <summary>
        /// Only the kind is set; Ammo and ReloadTimer stay at their int default of 0.
        /// </summary>
        public PlayerWeapon(WeaponType weaponType)
        {
            this.weaponType = weaponType;
        }

        /// <summary>
        /// A call with no ammo, or a nuke outside the allowed stages, returns with no sound, no
        /// state change and no projectile. Otherwise it spends one round, resets ReloadTimer and
        /// spawns a single projectile; a laser also deals its hit through PlayerLaser.Shoot before
        /// this method returns.
        /// </summary>
        public void Shoot(int playerIndex, Vector2 position, float angle)
        {
            // The nuke may fire only while Game1.CurrentStage is a MapStage or a StageBases; the
            // other kinds are gated by ammo alone.
            if (Ammo > 0 && (weaponType != PlayerWeapon.WeaponType.Nuke || Game1.CurrentStage is MapStage || Game1.CurrentStage is StageBases))
            {
                // The cast to int relies on the enum order matching the WeaponsFired slots.
                SaveManager.savedGameData.WeaponsFired[(int)weaponType] = true;

                // Checked on every successful shot: it stays true only if all WeaponTypeCount
                // slots are set, and the loop stops at the first unset one.
                bool allWeaponsFired = true;

                for (int i = 0; i < WeaponTypeCount; i++)
                {
                    if (!SaveManager.savedGameData.WeaponsFired[i])
                    {
                        allWeaponsFired = false;
                        break;
                    }
                }

                // Medal 19 is requested on each shot fired after every kind has been fired at
                // least once.
                if (allWeaponsFired)
                    MedalManager.AwardMedal(19);

                // Sound and vibration play before the projectile exists; both depend only on the
                // kind, the position and the player index.
                PlayShotSound(position, playerIndex);

                // Ammo is above zero here, so it cannot go negative.
                Ammo--;
                // Read through the ReloadTime property, so the timer follows the current
                // weaponType.
                ReloadTimer = ReloadTime;

                PlayerProjectile projectile = null;

                // The static helper is passed this weapon's kind and the firing player's index.
                ShootVibrate(weaponType, playerIndex);

                // Each branch takes an object from its pool in GameObjectManager, styles it, and
                // clears two of the three MapStage condition flags: Kinetics, Pyrotechnics and
                // AdvancedWeaponry. Guns and bombs keep Kinetics, flames and rockets keep
                // Pyrotechnics, and lasers and missiles keep AdvancedWeaponry. A flag can stay
                // true only while every shot comes from weapons that keep it.
                switch (weaponType)
                {
                    case PlayerWeapon.WeaponType.Gun20mm:
                    case PlayerWeapon.WeaponType.Gun30mm:
                    case PlayerWeapon.WeaponType.GunExplosive:

                        // The three gun kinds share one pooled bullet type and differ only in
                        // sprite and in the stats copied at the end.
                        PlayerBullet playerBullet = (PlayerBullet)GameObjectManager.InitializeGameObject(GameObjectManager.playerBullets, position, angle, 35);
                        projectile = playerBullet;
                        // Gun20mm uses a smaller 28 by 7 sprite; Gun30mm and GunExplosive share a
                        // 38 by 9 one.
                        if (weaponType == PlayerWeapon.WeaponType.Gun20mm)
                            playerBullet.SourceRectangle = new Rectangle(0, 256, 28, 7);
                        else
                            playerBullet.SourceRectangle = new Rectangle(0, 272, 38, 9);

                        // The bullet takes the player's current TargetEnemy at the moment of
                        // firing, as rockets and missiles also do.
                        playerBullet.Target = GameObjectManager.players[playerIndex].TargetEnemy;

                        // Guns leave only KineticsConditionsMet untouched.
                        MapStage.PyrotechnicsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.FlameThrower:
                    case PlayerWeapon.WeaponType.NapalmStream:
                        // The last argument is a random value between 15 and 17 for each flame,
                        // while the other pools get fixed values.
                        PlayerFlame playerFlame = (PlayerFlame)GameObjectManager.InitializeGameObject(GameObjectManager.playerFlames, position, angle, Game1.RandomBetween(15, 17));
                        projectile = playerFlame;
                        // Each flame gets a ScaleRate of 0.05 on both axes; the two flame kinds
                        // differ only in their 64 by 32 sprite.
                        playerFlame.ScaleRate = new Vector2(0.05f);
                        if (weaponType == PlayerWeapon.WeaponType.FlameThrower)
                            playerFlame.SourceRectangle = new Rectangle(128, 224, 64, 32);
                        else
                            playerFlame.SourceRectangle = new Rectangle(192, 224, 64, 32);

                        // Flames leave only PyrotechnicsConditionsMet untouched.
                        MapStage.KineticsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.RedLaser:
                    case PlayerWeapon.WeaponType.GreenLaser:
                    case PlayerWeapon.WeaponType.BlueLaser:

                        // Lasers are the only pool initialized without a fourth argument; the
                        // branch then sets colour and two widths, which grow with the tier: red 9
                        // and 6, green 11 and 7, blue 12 and 8.
                        PlayerLaser playerLaser = (PlayerLaser)GameObjectManager.InitializeGameObject(GameObjectManager.playerLasers, position, angle);
                        projectile = playerLaser;
                        if (weaponType == PlayerWeapon.WeaponType.RedLaser)
                        {
                            playerLaser.OuterColorInitial = new Color(255, 0, 0, 0);
                            playerLaser.OuterWidthInitial = 9;
                            playerLaser.InnerWidthInitial = 6;
                        }
                        else if (weaponType == PlayerWeapon.WeaponType.GreenLaser)
                        {
                            playerLaser.OuterColorInitial = new Color(0, 255, 0, 0);
                            playerLaser.OuterWidthInitial = 11;
                            playerLaser.InnerWidthInitial = 7;
                        }
                        else
                        {
                            playerLaser.OuterColorInitial = new Color(0, 0, 255, 0);
                            playerLaser.OuterWidthInitial = 12;
                            playerLaser.InnerWidthInitial = 8;
                        }

                        // Widths, colour and power must be assigned before this call: Shoot
                        // deals the laser's damage at once.
                        playerLaser.Power = Power;
                        playerLaser.Shoot(GameObjectManager.players[playerIndex], angle);

                        // Lasers leave only AdvancedWeaponryConditionsMet untouched.
                        MapStage.KineticsConditionsMet = MapStage.PyrotechnicsConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.Rockets1:
                    case PlayerWeapon.WeaponType.Rockets2:
                    case PlayerWeapon.WeaponType.Rockets3:

                        // The three rocket tiers share one setup here; they differ only in the
                        // Power and ExplosionRadius copied after the switch.
                        PlayerRocket playerRocket = (PlayerRocket)GameObjectManager.InitializeGameObject(GameObjectManager.playerRockets, position, angle, 20);
                        projectile = playerRocket;

                        playerRocket.Target = GameObjectManager.players[playerIndex].TargetEnemy;

                        MapStage.KineticsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.Missiles1:
                    case PlayerWeapon.WeaponType.Missiles2:
                    case PlayerWeapon.WeaponType.Missiles3:

                        // Missiles differ from rockets in the fixed fourth argument, 10 instead of
                        // 20, and in the Agility set below.
                        PlayerMissile playerMissile = (PlayerMissile)GameObjectManager.InitializeGameObject(GameObjectManager.playerMissiles, position, angle, 10);
                        projectile = playerMissile;

                        playerMissile.Target = GameObjectManager.players[playerIndex].TargetEnemy;

                        // Agility is given in degrees and stored as radians: 2, 2.5 and 3 degrees
                        // for the three tiers.
                        switch (weaponType)
                        {
                            case PlayerWeapon.WeaponType.Missiles1:
                                playerMissile.Agility = MathHelper.ToRadians(2);
                                break;
                            case PlayerWeapon.WeaponType.Missiles2:
                                playerMissile.Agility = MathHelper.ToRadians(2.5f);
                                break;
                            case PlayerWeapon.WeaponType.Missiles3:
                                playerMissile.Agility = MathHelper.ToRadians(3);
                                break;
                        }

                        MapStage.KineticsConditionsMet = MapStage.PyrotechnicsConditionsMet = false;
                        break;

                    // Bombs1, Bombs2 and the nuke start with the player's own Velocity, so they
                    // inherit the helicopter's motion.
                    case PlayerWeapon.WeaponType.Bombs1:
                        PlayerBomb playerBomb1 = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs, position, angle,
                            GameObjectManager.players[playerIndex].Velocity);
                        projectile = playerBomb1;
                        playerBomb1.ExplosionRadius = ExplosionRadius;
                        playerBomb1.SourceRectangle = new Rectangle(256, 240, 28, 11);
                        MapStage.PyrotechnicsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.Bombs2:
                        PlayerBomb playerBomb2 = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs, position, angle,
                            GameObjectManager.players[playerIndex].Velocity);
                        projectile = playerBomb2;
                        playerBomb2.ExplosionRadius = ExplosionRadius;
                        playerBomb2.SourceRectangle = new Rectangle(256, 224, 30, 11);
                        MapStage.PyrotechnicsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.Bomblets:
                        // Each bomblet adds a random offset to the player's velocity, built by
                        // Game1.AngleToVector from a random value between 0 and 2.5 and a random
                        // value between 0 and 2π. This spreads successive bomblets apart, and it
                        // is the only bomb path with randomness.
                        PlayerBomb playerBomblet = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs, position, angle,
                            Game1.AngleToVector(Game1.RandomBetween(0, 2.5f), Game1.RandomBetween(0, MathHelper.TwoPi)) +
                            GameObjectManager.players[playerIndex].Velocity);
                        projectile = playerBomblet;
                        playerBomblet.ExplosionRadius = ExplosionRadius;
                        playerBomblet.SourceRectangle = new Rectangle(256, 256, 11, 7);
                        MapStage.PyrotechnicsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;

                    case PlayerWeapon.WeaponType.Nuke:
                        PlayerBomb playerNukeBomb = (PlayerBomb)GameObjectManager.InitializeGameObject(GameObjectManager.playerBombs, position, angle,
                            GameObjectManager.players[playerIndex].Velocity);
                        projectile = playerNukeBomb;
                        playerNukeBomb.ExplosionRadius = ExplosionRadius;
                        playerNukeBomb.SourceRectangle = new Rectangle(288, 224, 96, 19);
                        // Firing the nuke marks the current stage as Nuked; this can happen only
                        // in the two stage types the gate at the top allows.
                        Game1.CurrentStage.Nuked = true;
                        MapStage.PyrotechnicsConditionsMet = MapStage.AdvancedWeaponryConditionsMet = false;
                        break;
                }

                // Every enum member sets projectile above, so null is reached only for a value
                // outside the enum; then nothing is spawned, but the ammo and timer changes above
                // still stand.
                if (projectile != null)
                {
                    projectile.playerIndex = playerIndex;
                    projectile.Power = Power;
                    projectile.ExplosionRadius = ExplosionRadius;
                }
            }
        }

        /// <summary>
        /// Vibration pattern per group, sent for the given player index: lasers send none, flames,
        /// rockets and missiles each have their own call, and guns, bombs, bomblets, the nuke and
        /// unknown values share the default call.
        /// </summary>
        public static void ShootVibrate(PlayerWeapon.WeaponType weaponType, int playerIndex)
        {
            switch (weaponType)
            {
                // The three laser kinds break without calling VibrationManager at all.
                case PlayerWeapon.WeaponType.RedLaser:
                case PlayerWeapon.WeaponType.GreenLaser:
                case PlayerWeapon.WeaponType.BlueLaser:
                    break;
                // Flames fire every tick, given their reload of 1, and get their own, smaller
                // first value than the default call.
                case PlayerWeapon.WeaponType.FlameThrower:
                case PlayerWeapon.WeaponType.NapalmStream:
                    VibrationManager.Vibrate(playerIndex, 0, 0.042f, 0f, -0.01f, 0f);
                    break;
                case PlayerWeapon.WeaponType.Rockets1:
                case PlayerWeapon.WeaponType.Rockets2:
                case PlayerWeapon.WeaponType.Rockets3:
                    VibrationManager.Vibrate(playerIndex, 0, 0f, 0.45f, 0f, -0.05f);
                    break;
                case PlayerWeapon.WeaponType.Missiles1:
                case PlayerWeapon.WeaponType.Missiles2:
                case PlayerWeapon.WeaponType.Missiles3:
                    VibrationManager.Vibrate(playerIndex, 0, 0f, 0.5f, 0f, -0.045f);
                    break;
                default:
                    VibrationManager.Vibrate(playerIndex, 0, 0.265f, 0f, -0.05f, 0f);
                    break;
            }
        }

        /// <summary>
        /// Chooses the shot sound by kind and plays it at the shot position; bomblets are silent.
        /// </summary>
        private void PlayShotSound(Vector2 position, int playerIndex)
        {
            switch (weaponType)
            {
                case PlayerWeapon.WeaponType.Gun20mm:
                case PlayerWeapon.WeaponType.Gun30mm:
                case PlayerWeapon.WeaponType.GunExplosive:
                    SoundManager.bullets.Play(position, 0f, Game1.RandomBetween(0.9f, 1f));
                    break;
                case PlayerWeapon.WeaponType.FlameThrower:
                case PlayerWeapon.WeaponType.NapalmStream:
                    // The flame sound starts only when the previous gamepad state shows the left
                    // trigger at 0, so it fires once on the first shot of a burst and not on every
                    // tick. The loop then runs on this player's own instance, chosen by
                    // playerIndex.
                    if (InputManager.previousGamePadState[playerIndex].Triggers.Left == 0f)
                    {
                        SoundManager.flameThrowerOns.Play(position, 0f, 0.5f);
                        // Pan is the horizontal offset from the camera, scaled by 0.75 and clamped
                        // to the range -1 to 1. For example, a shot a full half-view to the right
                        // of the camera pans to 0.75, and one a full half-view to the left to -0.75.
                        SoundManager.flameThrowerLoops.Instances[playerIndex].Pan = MathHelper.Clamp((0.75f *
                            (position.X - Camera.Position.X)) / Camera.HalfViewWidth, -1f, 1f);
                        SoundManager.flameThrowerLoops.Instances[playerIndex].Volume = 0.5f;
                        SoundManager.flameThrowerLoops.Instances[playerIndex].Play();
                    }
                    break;
                case PlayerWeapon.WeaponType.RedLaser:
                case PlayerWeapon.WeaponType.GreenLaser:
                case PlayerWeapon.WeaponType.BlueLaser:
                    // Lasers pass 1 as the second argument where the other kinds pass 0 or a small
                    // random range, with a fixed 0.5 volume.
                    SoundManager.lasers.Play(position, 1f, 0.5f);
                    break;
                case PlayerWeapon.WeaponType.Rockets1:
                case PlayerWeapon.WeaponType.Rockets2:
                case PlayerWeapon.WeaponType.Rockets3:
                    SoundManager.rockets.Play(position, 0f, 1f);
                    break;
                case PlayerWeapon.WeaponType.Missiles1:
                case PlayerWeapon.WeaponType.Missiles2:
                case PlayerWeapon.WeaponType.Missiles3:
                    SoundManager.missiles.Play(position, Game1.RandomBetween(-0.15f, 0.15f), Game1.RandomBetween(0.7f, 0.85f));
                    break;
                case PlayerWeapon.WeaponType.Bombs1:
                case PlayerWeapon.WeaponType.Bombs2:
                case PlayerWeapon.WeaponType.Nuke:
                    SoundManager.dropBombs.Play(position, Game1.RandomBetween(-0.1f, 0f), 0.25f);
                    break;
                // Bomblets deliberately play nothing; this differs from the other bombs, which use
                // the drop sound.
                case PlayerWeapon.WeaponType.Bomblets:
                    break;
            }
        }

        /// <summary>
        /// Draws the tile for an empty slot: x = 32 when primary and x = 0 otherwise, on row y =
        /// 480 of PlayerSpriteSheet, left of the Bomblets and Nuke symbols.
        /// </summary>
        public static void DrawNullWeapon(SpriteBatch spriteBatch, Vector2 position, bool primary)
        {
            // The tile is drawn untinted at its full 32 by 32 size; the sprite batch must already
            // be in its Begin state.
            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, position,
                new Rectangle(primary ? 32 : 0, 480, 32, 32), Color.White);
        }
    }
}
