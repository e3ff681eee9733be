/*
 * Keeps static squad state: a roster of at most four PlayerHelicopter entries, four flags marking
 * which slots are in the squad, and a clamped credit balance. ClearAll resets all of it and needs
 * GameObjectManager.Load to have created the players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class PlayerHelicopterManager
    {
        public static List<PlayerHelicopter> playerHelicopters = new List<PlayerHelicopter>(4);
        public static bool[] SquadIncludes = new bool[4];
        public const int MaxSquadSize = 4;
        public static float SaleDivisor = 2;

        private static int credits;

        public static int Credits
        {
            get { return credits; }
            set 
            {
                // Clamps to 0 to 999,999,999; any set that lands at 2,000,000 or more calls
                // AwardMedal(20) again.
                if (value > 999999999)
                    credits = 999999999;
                else if (value < 0)
                    credits = 0;
                else
                    credits = value;

                if (credits >= 2000000)
                    MedalManager.AwardMedal(20);
            }
        }

        public static int SquadSize
        {
            get
            {
                int size = 0;

                for (int i = 0; i < SquadIncludes.Length; i++)
                {
                    if (SquadIncludes[i])
                        size++;
                }

                return size;
            }
        }

        public static int SquadLeaderDOA
        {
            get
            {
                // Scans from 3 down so the last match is the lowest included slot: {F, T, F, T}
                // gives 1, and an empty squad gives 3.
                int leader = 3;

                for (int i = 3; i >= 0; i--)
                {
                    if (SquadIncludes[i])
                        leader = i;
                }

                return leader;
            }
        }

        public static void AddHelicopter(PlayerHelicopter.HelicopterType helicopterType)
        {
            // A fifth request is ignored without notice.
            if (playerHelicopters.Count < 4)
                playerHelicopters.Add(new PlayerHelicopter(helicopterType));
        }

        public static void ClearAll()
        {
            // Goes through the setter; 0 is below the medal threshold.
            Credits = 0;

            for (int i = 0; i < 4; i++)
            {
                GameObjectManager.players[i].Deployed = false;
                PlayerHelicopterManager.SquadIncludes[i] = false;
            }

            playerHelicopters.RemoveRange(0, playerHelicopters.Count);
        }
    }
}
