/*
 * Each update, keeps the player marker and the carrier at least 10 units inside the room edges.
 * Once the boss is inactive and no entry of MapObjectManager.mapBases is active, it awards the
 * medals whose static condition flags are set and initializes the boss at a fixed point. The three
 * public static flags are only read here, never set.
 */
using System;
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class MapStage : Stage
    {
        public static bool KineticsConditionsMet;
        public static bool PyrotechnicsConditionsMet;
        public static bool AdvancedWeaponryConditionsMet;

        public MapStage(int width, int height) : base(width, height, false)
        {
        }

        public override void Update()
        {
            if (MapObjectManager.mapPlayers.Active)
            {
                // Each axis is clamped separately to [10, Room size − 10]. With a RoomWidth of
                // 1000, an X of 995 becomes 990. The clamped vector is then passed back through
                // SetPosition.
                MapObjectManager.mapPlayers.Position.X = MathHelper.Clamp(MapObjectManager.mapPlayers.Position.X, 10f, RoomWidth - 10f);
                MapObjectManager.mapPlayers.Position.Y = MathHelper.Clamp(MapObjectManager.mapPlayers.Position.Y, 10f, RoomHeight - 10f);
                MapObjectManager.mapPlayers.SetPosition(MapObjectManager.mapPlayers.Position);
            }
            if (MapObjectManager.mapCarrier.Active)
            {
                MapObjectManager.mapCarrier.Position.X = MathHelper.Clamp(MapObjectManager.mapCarrier.Position.X, 10f, RoomWidth - 10f);
                MapObjectManager.mapCarrier.Position.Y = MathHelper.Clamp(MapObjectManager.mapCarrier.Position.Y, 10f, RoomHeight - 10f);
                MapObjectManager.mapCarrier.SetPosition(MapObjectManager.mapCarrier.Position);
            }

            if (!MapObjectManager.mapBoss.Active)
            {
                // Starts true and is cleared by the first active base found. An empty mapBases
                // array leaves it true, so the medal and boss branch runs.
                bool allBasesDead = true;
                for (int b = 0; b < MapObjectManager.mapBases.Length; b++)
                {
                    if (MapObjectManager.mapBases[b].Active)
                    {
                        allBasesDead = false;
                        break;
                    }
                }

                if (allBasesDead)
                {
                    if (MapStage.KineticsConditionsMet)
                        MedalManager.AwardMedal(13);

                    if (MapStage.PyrotechnicsConditionsMet)
                        MedalManager.AwardMedal(14);

                    if (MapStage.AdvancedWeaponryConditionsMet)
                        MedalManager.AwardMedal(15);

                    // The boss starts at a fixed spot with an angle of π radians.
                    MapObjectManager.mapBoss.Initialize(new Vector2(1300f, 640f), (float)Math.PI);
                }
            }
        }
    }
}
