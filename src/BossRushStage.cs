using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    /*
     * Boss rush Individual Stage (not global stage)
     */
    /// <summary>
    /// Boss rush stage for a single boss. It hands every pilot a fixed loadout and times the
    /// boss fights.
    /// </summary>
    class BossRushStage : Stage
    {
        public static int InitialPlayerCount = 4;

        bool CountedDown = false;
        public static int ScoreTimer = 0;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="initialPlayerCount">The number of players in this stage</param>
        /// <param name="bossNumber">The 0-3 index of which boss this stage has</param>
        public BossRushStage(int initialPlayerCount, int bossNumber) : base(2560, 2560, false)
        {
            //If it's the first boss then start the song, initialize the boss rush timer, and count down
            if (bossNumber == 0)
            {
                MusicManager.Play(MusicManager.BossTheme, true);
                ScoreTimer = 0;
                CountedDown = false;
            }
            else CountedDown = true;
            InitialPlayerCount = initialPlayerCount;
            PlayerHelicopterManager.Credits = 0;
            //Set the environment of the boss
            BackgroundManager.SetEnvironment((BackgroundManager.Environment)bossNumber);
            // Replaces up to the first four helicopters with the types chosen in the chopper
            // selector.
            PlayerHelicopterManager.playerHelicopters.RemoveRange(0, MathHelper.Min(4, PlayerHelicopterManager.playerHelicopters.Count));
            for(int i=0; i<4; i++)
                PlayerHelicopterManager.AddHelicopter((PlayerHelicopter.HelicopterType)FreeChopperSelector.Hover[i]);
            PlayerWeaponManager.ClearAll();
            for (int i = 0; i < 4; i++)
            {
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.GunExplosive);
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.Rockets2);
                PlayerWeaponManager.AddWeapon(PlayerWeapon.WeaponType.Missiles2);
            }
            //Refill every weapon and give each helicopter three of them
            for (int i = 0; i < PlayerWeaponManager.playerWeapons.Count; i++)
            {
                PlayerWeaponManager.playerWeapons[i].Ammo = PlayerWeaponManager.playerWeapons[i].AmmoMax;
                PlayerHelicopterManager.playerHelicopters[i / 3].Weapons[i % 3] = PlayerWeaponManager.playerWeapons[i];
            }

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
            //Deploy all players in the squad
            for (int i = 0; i < 4; i++)
            {
                if (PlayerHelicopterManager.SquadIncludes[i])
                    GameObjectManager.players[i].Deploy(PlayerHelicopterManager.playerHelicopters[i]);
            }


            // Players must already be deployed before Resume places them at the left entry.
            Resume(EntryLocation.Left);

            //Spawn in the boss
            GameObjectManager.bosses[bossNumber].Initialize(new Vector2(0.9f * RoomWidth, 0.5f * RoomHeight), Game1.RandomBetween(0, MathHelper.Pi * 2));
            BackgroundManager.RandomizeBackgroundElements();
            System.GC.Collect();
        }

        public override void Update()
        {
            base.Update();
            //Count down on the first boss so that all the players can see what's happening
            if (!CountedDown)
            {
                Game1.StageCountDown = 180;
                CountedDown = true;
            }
            //If a boss is active, increment the boss rush timer
            if (GameObjectManager.bosses[0].Active || GameObjectManager.bosses[1].Active 
                || GameObjectManager.bosses[2].Active || GameObjectManager.bosses[3].Active)
                ScoreTimer += 1;
        }
        //Ends the game
        public override void ExitToMap()
        {
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.GameOver, 0);
        }
    }
}
