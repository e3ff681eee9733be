/*
 * Runs a versus match in a 2560 by 2560 room. The constructor picks the music and a random
 * environment, then calls Resume, which places and starts each included player's helicopter around
 * the room centre. It then gives each included slot two lives. Update runs the trial-mode timer,
 * starts the stage countdown once and sometimes spawns a power-up. The per-player counters are
 * public static, so they outlive any one stage instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5 {
    class VsStage : Stage {
        /// <summary>
        /// Indexed by player slot. Only included slots get 2 lives in the constructor; other slots
        /// keep their earlier values.
        /// </summary>
        public static int[] Lives = new int[4];
        public static int[] CurrentKills = new int[4];
        public static int[] TotalKills = new int[4];
        public static int[] Wins = new int[4];
        public static int[] Places = new int[4];
        public static Vector2[] StartPositions = new Vector2[4];

        public static int WinnerIndex;
        /// <summary>
        /// Update spawns a power-up when Next(500) returns 0, a 1 in 500 chance on each call.
        /// </summary>
        int PowerUpProbability = 500;
        bool CountedDown;
        int InitialPlayerCount;
        /// <summary>
        /// Decremented once per Update in trial mode. The message shows only when it hits exactly
        /// zero; after that it goes negative and never fires again.
        /// </summary>
        int DemoTimer;

        public VsStage(int initialPlayerCount)
            : base(1280 * 2, 1280 * 2, false) {
            InitialPlayerCount = initialPlayerCount;
            MusicManager.Play(MusicManager.Encounter, true);
            // Next(4) yields 0 to 3, so only the first four Environment values can be chosen.
            BackgroundManager.SetEnvironment((BackgroundManager.Environment)(Game1.random.Next(4)));
            Resume(EntryLocation.Center);
            BackgroundManager.RandomizeBackgroundElements();

            CountedDown = false;
            for (int i = 0; i < PlayerHelicopterManager.MaxSquadSize; i++)
                if (PlayerHelicopterManager.SquadIncludes[i])
                    Lives[i] = 2;

            DemoTimer = 3600;
            GC.Collect();
        }

        public override void Resume(EntryLocation entryLocation) {
            Vector2 desiredTarget;
            int[] colorVariations = new int[PlayerHelicopterManager.MaxSquadSize];

            // Only the current kills are reset on each Resume; TotalKills, Wins and Places carry
            // over.
            CurrentKills = new int[PlayerHelicopterManager.MaxSquadSize];
            HUDManager.DisplayGoTimer = 0;
            ParticleManager.ClearAll();

            Game1.CurrentStage = this;
            // With the 2560 by 2560 room, the camera starts at (1280, 1280).
            Camera.Position = 0.5F * new Vector2(RoomWidth, RoomHeight);
            Game1.gameState = Game1.GameState.InGame;

            Vector2[] relativeStartPositions = new Vector2[PlayerHelicopterManager.MaxSquadSize];
            // A squad size other than 2, 3 or 4 leaves every offset at zero, so all helicopters
            // start at the centre.
            switch (PlayerHelicopterManager.SquadSize) {
                case 2:
                    relativeStartPositions[0] = new Vector2(-400, 0);
                    relativeStartPositions[1] = new Vector2(400, 0);
                    break;
                case 3:
                    relativeStartPositions[0] = new Vector2(-400, -150);
                    relativeStartPositions[1] = new Vector2(400, -150);
                    relativeStartPositions[2] = new Vector2(0, 300);
                    break;
                case 4:
                    relativeStartPositions[0] = new Vector2(-400, -250);
                    relativeStartPositions[1] = new Vector2(400, -250);
                    relativeStartPositions[2] = new Vector2(-400, 250);
                    relativeStartPositions[3] = new Vector2(400, 250);
                    break;
            }
            // Each environment maps the four slots to a distinct colour 0 to 3, so the players
            // stay distinguishable.
            switch (BackgroundManager.environment) {
                case BackgroundManager.Environment.Desert:
                    colorVariations[0] = 2;
                    colorVariations[1] = 0;
                    colorVariations[2] = 1;
                    colorVariations[3] = 3;
                    break;
                case BackgroundManager.Environment.Jungle:
                    colorVariations[0] = 0;
                    colorVariations[1] = 2;
                    colorVariations[2] = 3;
                    colorVariations[3] = 1;
                    break;
                case BackgroundManager.Environment.Grassland:
                    colorVariations[0] = 1;
                    colorVariations[1] = 3;
                    colorVariations[2] = 2;
                    colorVariations[3] = 0;
                    break;
                case BackgroundManager.Environment.Arctic:
                    colorVariations[0] = 3;
                    colorVariations[1] = 1;
                    colorVariations[2] = 0;
                    colorVariations[3] = 2;
                    break;
            }
            // k counts only included slots, so offsets go out in slot order. For example, with
            // slots 0 and 2 in a squad of two, slot 0 gets (-400, 0) and slot 2 gets (400, 0).
            int k = 0;
            for (int i = 0; i < PlayerHelicopterManager.MaxSquadSize; i++) {
                if (PlayerHelicopterManager.SquadIncludes[i]) {
                    StartPositions[i] = relativeStartPositions[k];
                    k++;
                    desiredTarget = Camera.Position + StartPositions[i];
                    // The starting angle points from the helicopter back toward the centre, so all
                    // players face inward.
                    GameObjectManager.vsPlayers[i].StartUp(desiredTarget, Game1.VectorToAngle(Camera.Position - desiredTarget), (PlayerHelicopter.HelicopterType)FreeChopperSelector.Hover[i], colorVariations[i]);
                }
            }
        }
        public override void Update() {
            if (MarketplaceManager.IsTrialMode) {
                DemoTimer--;
                if (DemoTimer == 0) {
                    MarketplaceManager.ShowTrialLimitationMessage("The trial version of this game only allows for a limited amount of time in each versus match. Please purchase the full game to continue.");
                }
            }
            // CountedDown makes this run only on the first Update after construction, since Resume
            // does not clear it.
            if (!CountedDown) {
                CountedDown = true;
                Game1.StageCountDown = 180;
            }
            if (Game1.random.Next(PowerUpProbability) == 0)
                GameObjectManager.InitializeGameObject(GameObjectManager.powerUps, Camera.Position);
        }
        public override void DrawInfo(SpriteBatch spriteBatch) {
            base.DrawInfo(spriteBatch);
        }
    }
}
