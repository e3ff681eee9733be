/*
 * Owns the list of weapons the player holds, capped at 24, and answers which helicopters carry a
 * weapon by scanning their Weapons slot arrays and comparing with ==. Unequipping nulls every
 * matching slot across all helicopters and leaves the weapon in the list. Each equipped check has
 * overloads that take the weapon or its list index, against all helicopters, one helicopter by
 * index or object, or a player's helicopter. The list can be sorted by type, then ammo, then
 * whether the weapon is equipped.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PlayerWeaponManager
    {
        public static float GunSaleFactor = 0.75f;
        public static float AmmoSaleFactor = 0.75f;

        public static int WeaponCountMax = 24;

        public static List<PlayerWeapon> playerWeapons = new List<PlayerWeapon>(WeaponCountMax);

        public static void AddWeapon(PlayerWeapon.WeaponType weaponType)
        {
            // When the list is full the request is dropped without notice: at 24 weapons nothing
            // is added.
            if (playerWeapons.Count < WeaponCountMax) playerWeapons.Add(new PlayerWeapon(weaponType));
        }

        public static void ClearAll()
        {
            // Only the list is emptied; helicopter slots are not touched, so they keep whatever
            // weapons they held.
            playerWeapons.RemoveRange(0, playerWeapons.Count);
        }

        /// <summary>
        /// Looks the weapon up in the list at every comparison; an out-of-range index throws as
        /// soon as any slot is compared.
        /// </summary>
        public static void UnequipWeapon(int index)
        {
            for (int i = 0; i < PlayerHelicopterManager.playerHelicopters.Count; i++)
            {
                for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[i].Weapons.Length; j++)
                {
                    if (PlayerHelicopterManager.playerHelicopters[i].Weapons[j] == playerWeapons[index])
                        PlayerHelicopterManager.playerHelicopters[i].Weapons[j] = null;
                }
            }
        }
        public static void UnequipWeapon(PlayerWeapon weapon)
        {
            for (int i = 0; i < PlayerHelicopterManager.playerHelicopters.Count; i++)
            {
                for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[i].Weapons.Length; j++)
                {
                    if (PlayerHelicopterManager.playerHelicopters[i].Weapons[j] == weapon)
                        PlayerHelicopterManager.playerHelicopters[i].Weapons[j] = null;
                }
            }
        }

        /// <summary>
        /// Keeps scanning after a match; the result is true if any slot on any helicopter holds the
        /// weapon.
        /// </summary>
        public static bool WeaponIsEquipped(PlayerWeapon weapon)
        {
            bool weaponIsEquipped = false;
            for (int i = 0; i < PlayerHelicopterManager.playerHelicopters.Count; i++)
            {
                for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[i].Weapons.Length; j++)
                {
                    if (PlayerHelicopterManager.playerHelicopters[i].Weapons[j] == weapon) weaponIsEquipped = true;
                }
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(PlayerWeapon weapon, int helicopterIndex)
        {
            bool weaponIsEquipped = false;
            for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[helicopterIndex].Weapons.Length; j++)
            {
                if (PlayerHelicopterManager.playerHelicopters[helicopterIndex].Weapons[j] == weapon) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(PlayerWeapon weapon, PlayerHelicopter helicopter)
        {
            bool weaponIsEquipped = false;
            for (int j = 0; j < helicopter.Weapons.Length; j++)
            {
                if (helicopter.Weapons[j] == weapon) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(PlayerWeapon weapon, Player player)
        {
            // Uses the player's current helicopter, which must be set.
            PlayerHelicopter helicopter = player.helicopter;
            bool weaponIsEquipped = false;
            for (int j = 0; j < helicopter.Weapons.Length; j++)
            {
                if (helicopter.Weapons[j] == weapon) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }

        public static bool WeaponIsEquipped(int weaponIndex)
        {
            bool weaponIsEquipped = false;
            for (int i = 0; i < PlayerHelicopterManager.playerHelicopters.Count; i++)
            {
                for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[i].Weapons.Length; j++)
                {
                    // Looks the weapon up by index on every comparison; an out-of-range index
                    // throws once any slot is compared.
                    if (PlayerHelicopterManager.playerHelicopters[i].Weapons[j] == playerWeapons[weaponIndex]) weaponIsEquipped = true;
                }
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(int weaponIndex, int helicopterIndex)
        {
            bool weaponIsEquipped = false;
            for (int j = 0; j < PlayerHelicopterManager.playerHelicopters[helicopterIndex].Weapons.Length; j++)
            {
                if (PlayerHelicopterManager.playerHelicopters[helicopterIndex].Weapons[j] == playerWeapons[weaponIndex]) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(int weaponIndex, PlayerHelicopter helicopter)
        {
            bool weaponIsEquipped = false;
            for (int j = 0; j < helicopter.Weapons.Length; j++)
            {
                if (helicopter.Weapons[j] == playerWeapons[weaponIndex]) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }
        public static bool WeaponIsEquipped(int weaponIndex, Player player)
        {
            PlayerHelicopter helicopter = player.helicopter;
            bool weaponIsEquipped = false;
            for (int j = 0; j < helicopter.Weapons.Length; j++)
            {
                if (helicopter.Weapons[j] == playerWeapons[weaponIndex]) weaponIsEquipped = true;
            }
            return weaponIsEquipped;
        }

        /// <summary>
        /// Puts nulls last, then orders by ascending weaponType value, then by higher ammo first,
        /// then equipped before unequipped. For example, two weapons of the same type with ammo 50
        /// and 80 sort with the 80 first.
        /// </summary>
        private static int CompareByWeaponType(PlayerWeapon x, PlayerWeapon y)
        {
            if (x == null)
            {
                if (y == null) return 0;
                else return 1;
            }
            else
            {
                if (y == null) return -1;
                else
                {
                    int xResult = (int)x.weaponType;
                    int yResult = (int)y.weaponType;

                    if (xResult < yResult) return -1;
                    else if (xResult > yResult) return 1;
                    else
                    {
                        if (x.Ammo > y.Ammo) return -1;
                        else if (x.Ammo < y.Ammo) return 1;
                        else
                        {
                            // Each tie here triggers a full scan of every helicopter's slots, so
                            // sorting costs more as the fleet grows.
                            if (WeaponIsEquipped(x))
                            {
                                if (WeaponIsEquipped(y)) return 0;
                                else return -1;
                            }
                            else if (WeaponIsEquipped(y)) return 1;
                            else return 0;
                        }
                    }
                }
            }
        }

        public static void SortByType()
        {
            // List.Sort is not stable, so weapons the comparer calls equal may swap places.
            playerWeapons.Sort(CompareByWeaponType);
        }
    }
}
