/*
 * Plays a defeated boss's death: the boss shrinks and spins, flashes the screen white, explodes,
 * and then moves the game on. StartDeathSequence places the body and picks the boss's sprite cell.
 * InitializeEnd clears the field and protects the players. Each Update shrinks the sprite until
 * Explode starts a 120-update countdown that ends in Destroy. Destroy either loads the next map,
 * starts the next Boss Rush boss, or, after the last Boss Rush boss, awards medals, inserts the
 * run into the best-times table for its player count, saves it and opens the game-over menu with a
 * notification.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Sprite starts on the first 225x186 cell of the shared boss sheet; StartDeathSequence
    /// replaces the cell to match the defeated boss.
    /// </summary>
    class DeadBoss : GameObject
    {
        /// <summary>
        /// Added to Scale each update while Scale.X is positive, so a drop of 0.25 takes 100
        /// updates.
        /// </summary>
        Vector2 ScaleRate = new Vector2(-0.0025f);

        /// <summary>
        /// Brightness of the full-screen white flash, from 255 down to 0 in steps of 3, which takes
        /// 85 updates.
        /// </summary>
        int FlashWhite;

        /// <summary>
        /// Zero until Explode sets it to 120, then counts down to Destroy; while it is nonzero,
        /// Update cannot call Explode again.
        /// </summary>
        int MoveOnTimer;

        /// <summary>
        /// Which boss died (0 to 3); it picks the sprite cell, and in Boss Rush it decides between
        /// loading the next boss and finishing the run.
        /// </summary>
        int BossIndex;

        public DeadBoss() : base(GameObjectManager.BossSpriteSheet, new Rectangle(0, 0, 225, 186))
        {

        }

        /// <summary>
        /// Must be called with the dying boss's motion so the body carries on from where the boss
        /// was. Only indices 0 to 3 change the sprite cell; any other value keeps the current one.
        /// FlashWhite is set last so the flash starts at full brightness.
        /// </summary>
        public void StartDeathSequence(Vector2 position, float angle, Vector2 velocity, int bossIndex)
        {
            Initialize(position, angle, velocity);
            BossIndex = bossIndex;

            switch (BossIndex)
            {
                // Cells sit on a 256-pixel grid: index 0 top-left, 1 top-right, 2 bottom-left, 3
                // bottom-right, each using the same 225x186 size.
                case 0: SourceRectangle = new Rectangle(0, 0, 225, 186); break;
                case 1: SourceRectangle = new Rectangle(256, 0, 225, 186); break;
                case 2: SourceRectangle = new Rectangle(0, 256, 225, 186); break;
                case 3: SourceRectangle = new Rectangle(256, 256, 225, 186); break;
            }

            FlashWhite = 255;
        }

        /// <summary>
        /// In trial mode, counts 60 updates after InitializeEnd before the purchase message is
        /// shown once.
        /// </summary>
        int MarketTimer;

        /// <summary>
        /// Refills fuel, removes all enemies and enemy shots, and gives every player invincibility,
        /// so nothing can hurt the squad during the death sequence.
        /// </summary>
        public override void InitializeEnd()
        {
            base.InitializeEnd();

            MarketTimer = 60;

            for (int i = 0; i < GameObjectManager.players.Length; i++)
            {
                // Players without a helicopter are skipped, so only players still flying get their
                // fuel refilled.
                if (GameObjectManager.players[i].helicopter != null)
                    GameObjectManager.players[i].helicopter.Fuel = GameObjectManager.players[i].helicopter.FuelMax;
            }

            // Enemies and enemy projectiles are held in jagged arrays of pools, and every slot is
            // deactivated whatever its state.
            for (int i = 0; i < GameObjectManager.enemies.Length; i++)
            {
                for (int j = 0; j < GameObjectManager.enemies[i].Length; j++)
                    GameObjectManager.enemies[i][j].Deactivate();
            }

            for (int i = 0; i < GameObjectManager.enemyProjectiles.Length; i++)
            {
                for (int j = 0; j < GameObjectManager.enemyProjectiles[i].Length; j++)
                    GameObjectManager.enemyProjectiles[i][j].Deactivate();
            }

            // Drawn at depth 0.8; the explosion particles and shadow are placed relative to this
            // depth, so changing it moves them too.
            LayerDepth = 0.8f;

            Friction = 0.025f;
            // Spin is 1 to 2 degrees converted to radians, with a random sign, so the body turns
            // either way as it falls.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(1f, 2f));
            if (Game1.random.Next(2) == 0)
                AngularSpeed *= -1f;
            
            MoveOnTimer = 0;

            // Covers four fixed player slots, unlike the loops above, which use players.Length.
            for (int i = 0; i < 4; i++)
            {
                GameObjectManager.players[i].EnableInvincibility();
                GameObjectManager.players[i].InvincibilityTimer = 300;
            }
        }

        /// <summary>
        /// Per-update order: trial countdown, base movement, shrink, explode check, move-on
        /// countdown, then flash fade.
        /// </summary>
        public override void Update()
        {
            if (MarketplaceManager.IsTrialMode)
            {
                // The message is triggered once, at the update where MarketTimer goes from 1 to 0;
                // after that the timer stays at 0 and the branch does nothing.
                if (MarketTimer > 0)
                {
                    MarketTimer--;
                    if (MarketTimer == 0)
                        MarketplaceManager.ShowTrialLimitationMessage("The full version of this game is required in order to save your progress and move on to the next area. Please purchase the full game to continue.");
                }
            }

            base.Update();

            // Only X is tested, and Explode later zeroes only X, which stops the shrinking and
            // hides the shadow drawn in Draw.
            if (Scale.X > 0f)
                Scale += ScaleRate;

            // Fires once the body has shrunk to three quarters; MoveOnTimer being 0 means Explode
            // has not started its countdown.
            if (Scale.X <= 0.75f)
            {
                if (MoveOnTimer == 0)
                {
                    // Setting Scale.X to 0 stops further shrinking and turns off the shadow in
                    // Draw.
                    Scale.X = 0f;
                    Explode();
                }
            }

            if (MoveOnTimer > 0)
            {
                MoveOnTimer--;
                // Destroy runs on the update where the 120-update countdown from Explode reaches
                // 0.
                if (MoveOnTimer == 0)
                {
                    Destroy();
                }
            }

            if (FlashWhite > 0)
            {
                // Starting from 255, steps of 3 land exactly on 0, so the flash never goes
                // negative.
                FlashWhite -= 3;
            }
        }

        /// <summary>
        /// Starts the move-on countdown, sets off the bomb at index 1 of playerArcadeBombs at the
        /// boss position, and draws a large blast with scale 5 over 120 updates.
        /// </summary>
        private void Explode()
        {
            MoveOnTimer = 120;
            
            GameObjectManager.playerArcadeBombs[1].Initialize(Position);

            CreateExplosionEffect(Position, 5f, 120);
        }

        /// <summary>
        /// Builds the blast from layered particles: three flashes, a soft glow, two rings, a smoke
        /// cloud, then shrapnel and sparks whose counts and lifetimes come from scale and lifeTime.
        /// The scorch mark uses this object's Position, while every particle uses the position
        /// argument.
        /// </summary>
        public void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Game1.CurrentStage.AddScorch(Position, 2.1f);

            Vector2 TemporaryScaleVector = new Vector2(scale);

            // The three flashes differ only in size and tint; the second uses 0.75 times the
            // first's values and the third 0.5 times. With scale 5 and lifeTime 120, the first
            // one's final vector is 5/120, about 0.042 on each axis.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.3f * Vector2.One, (1f / lifeTime) * TemporaryScaleVector);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.75f * (0.3f * Vector2.One), 0.75f * (1f / lifeTime) * TemporaryScaleVector);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.5f * (0.3f * Vector2.One), 0.5f * (1f / (lifeTime - 1)) * TemporaryScaleVector);

            // Placed 0.101 below LayerDepth, unlike the other parts of the blast, and it has no
            // random rotation.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f,
                position, LayerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0f, 0.5f * TemporaryScaleVector, Vector2.Zero);

            // This ring lasts half as long as lifeTime and uses a 4/lifeTime factor, so its size
            // factor is larger over a shorter life than the other ring.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.01f * Vector2.One, (4f / lifeTime) * TemporaryScaleVector);

            // The X term is scaled by a random 0.01 to 1 while Y is not, so this ring comes out as
            // an ellipse of random width.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear,
                position, LayerDepth, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.3f * Vector2.One, 
                (Game1.RandomBetween(1.5f, 1.85f) / lifeTime) * new Vector2(TemporaryScaleVector.X * Game1.RandomBetween(0.01f, 1f), TemporaryScaleVector.Y));

            // Smoke lasts 1.5 times lifeTime, truncated to an int, so it outlasts the flashes: 180
            // updates for a lifeTime of 120.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), 
                Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f,
                position, LayerDepth + 0.02f, Vector2.Zero, Vector2.Zero, 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), 0f, 0f, 0f, 0.5f * Vector2.One,
                0.5f * TemporaryScaleVector / lifeTime);

            // Shrapnel count is scale times 10, truncated: scale 5 gives 50 pieces, and a scale
            // below 0.1 gives none.
            int NumberOfParticles = (int)(scale * 10f);

            for (int i = 0; i < NumberOfParticles; i++)
            {
                float Intensity = Game1.RandomBetween(0.15f, 0.35f);
                Color shrapnelColor = new Color(Intensity, Intensity, Intensity, 1f);

                ParticleManager.ParticleShape Shrapnel = ParticleManager.particleShapes.Shrapnel1;
                if (Game1.random.Next(2) == 0)
                    Shrapnel = ParticleManager.particleShapes.Shrapnel2;

                // Each piece lives from lifeTime/2 up to 19 more updates (60 to 79 for lifeTime
                // 120), flies at speed 1 to 9 in a random direction and spins up to 7 degrees
                // either way.
                ParticleManager.InitializeParticle(Shrapnel,
                    Game1.random.Next(lifeTime / 2, 20 + (lifeTime / 2)), Color.Black, shrapnelColor, Game1.ColorClear, 0.75f, position,
                    LayerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(1f, 9f), Game1.RandomBetween(0f, MathHelper.TwoPi)), Vector2.Zero, 0.05f,
                    Game1.RandomBetween(0f, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-7f, 7f)), 0f, 0f, new Vector2(Game1.RandomBetween(0.25f, 0.65f), Game1.RandomBetween(0.25f, 0.65f)), Vector2.Zero);
            }

            // Spark count is 20 to 39, because the upper bound of Random.Next is exclusive.
            NumberOfParticles = Game1.random.Next(20, 40);

            // Large blasts (scale at least 0.4) give sparks lifetimes up to lifeTime; smaller ones
            // stop at lifeTime/2. For lifeTime 120 that is 48 to 119 versus 48 to 59.
            if (scale >= 0.4f)
            {
                for (int i = 0; i < NumberOfParticles; i++)
                {
                    Color sparkColor = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));

                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin,
                        Game1.random.Next((int)(lifeTime / 2.5f), lifeTime), Game1.ColorWhiteClear, sparkColor, Game1.ColorClear,
                        0.5f, position, LayerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(4f, 8f), Game1.RandomBetween(0f, MathHelper.TwoPi)), Vector2.Zero, 0f,
                        new Vector2(Game1.RandomBetween(0.75f, 1f), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1f, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            else
            {
                for (int i = 0; i < NumberOfParticles; i++)
                {
                    Color sparkColor = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));

                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin,
                        Game1.random.Next((int)(lifeTime / 2.5f), lifeTime / 2), Game1.ColorWhiteClear, sparkColor, Game1.ColorClear,
                        0.5f, position, LayerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(4f, 8f), Game1.RandomBetween(0f, MathHelper.TwoPi)), Vector2.Zero, 0f,
                        new Vector2(Game1.RandomBetween(0.75f, 1f), 0.75f) + Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1f, 1.5f), 0.33f), Vector2.Zero);
                }
            }
        }

        /// <summary>
        /// Adds a drop shadow under the falling body and, while FlashWhite is positive, a white
        /// overlay over the view.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (Scale.X > 0f)
            {
                // The shadow's offset shrinks as the body does. At Scale.X 1 it is (-6,6) plus
                // 4*0.25*(-30,30), which is (-36,36). At 0.75 it is only (-6,6), so the shadow
                // meets the body just as it explodes. The shadow itself is always drawn at scale
                // 0.75.
                spriteBatch.Draw(Sprite, Position + new Vector2(-6, 6) + 4f * (Scale.X - 0.75f) * new Vector2(-30, 30), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f, SpriteEffect, LayerDepth + 0.011f);
            }
            // The rectangle starts one pixel above and left of the view's top-left corner and is
            // twice the view size plus 2 pixels, with its colour dimming as FlashWhite falls.
            if (FlashWhite > 0)
                spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)Math.Round(Camera.Position.X - Camera.HalfViewWidth - 1), (int)Math.Round(Camera.Position.Y - Camera.HalfViewHeight - 1), (int)Math.Round(Camera.ViewWidth * 2) + 2, (int)Math.Round(Camera.ViewHeight * 2) + 2),
                    new Color(FlashWhite, FlashWhite, FlashWhite, 0));
        }

        /// <summary>
        /// Called when the move-on countdown ends; base.Destroy runs first, then the stage type
        /// decides what comes next.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            if (Game1.CurrentStage is BossRushStage)
            {
                #region Boss Rush
                // Bosses 0 to 2 lead on to the next boss; only index 3 ends the run.
                if (BossIndex < 3)
                {
                    // Weapons and game objects are cleared before the next BossRushStage is built,
                    // so no object from this fight carries over.
                    PlayerWeaponManager.ClearAll();
                    GameObjectManager.ClearAll();

                    new BossRushStage(PlayerHelicopterManager.SquadSize, (BossIndex + 1));
                }
                else
                {
                    // Medal 9 is awarded for finishing. The time thresholds are checked one by
                    // one, so a lower ScoreTimer earns every medal at and above it: 12300 earns 9,
                    // 10 and 11 but not 12.
                    MedalManager.AwardMedal(9);
                    if (BossRushStage.ScoreTimer <= 13500)
                        MedalManager.AwardMedal(10);
                    if (BossRushStage.ScoreTimer <= 12600)
                        MedalManager.AwardMedal(11);
                    if (BossRushStage.ScoreTimer <= 12000)
                        MedalManager.AwardMedal(12);

                    bool IsNewTopTime = false;
                    // Stays 10, meaning no table place, unless an insertion below sets it to a row
                    // from 0 to 9.
                    int MatchIndex = 10;

                    switch (BossRushStage.InitialPlayerCount)
                    {
                        case 1:
                            // Each table has 10 rows sorted by time, lowest first. The first row
                            // whose time is strictly greater than this run's is replaced; a time
                            // equal to an existing one goes below it. If no row is greater,
                            // nothing is inserted.
                            for (int i = 0; i < 10; i++)
                            {
                                if (SaveManager.highScoreData.bossTimes1p[i] > BossRushStage.ScoreTimer)
                                {
                                    IsNewTopTime = true;
                                    MatchIndex = i;

                                    // Rows from the insertion point are moved down by one from the
                                    // bottom up, so nothing is overwritten before it is copied;
                                    // the old tenth row is dropped.
                                    for (int j = 9; j > i; j--)
                                    {
                                        SaveManager.highScoreData.bossTimes1p[j] = SaveManager.highScoreData.bossTimes1p[j - 1];
                                        SaveManager.highScoreData.bossNames1p[j] = SaveManager.highScoreData.bossNames1p[j - 1];
                                    }

                                    string name = "";
                                    // The loop keeps overwriting name, so the last squad slot
                                    // marked in SquadIncludes supplies the single name; it stays
                                    // empty if none is marked.
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (PlayerHelicopterManager.SquadIncludes[j])
                                            name = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                                    }

                                    SaveManager.highScoreData.bossNames1p[i] = name;
                                    SaveManager.highScoreData.bossTimes1p[i] = BossRushStage.ScoreTimer;

                                    SaveManager.SaveHighScores();
                                    break;
                                }
                            }
                            break;
                        case 2:
                            for (int i = 0; i < 10; i++)
                            {
                                if (SaveManager.highScoreData.bossTimes2p[i] > BossRushStage.ScoreTimer)
                                {
                                    IsNewTopTime = true;
                                    MatchIndex = i;

                                    for (int j = 9; j > i; j--)
                                    {
                                        SaveManager.highScoreData.bossTimes2p[j] = SaveManager.highScoreData.bossTimes2p[j - 1];
                                        // Two names per row are stored side by side, row j at
                                        // indices 2j and 2j+1, so moving a row down moves both
                                        // names.
                                        SaveManager.highScoreData.bossNames2p[2 * j] = SaveManager.highScoreData.bossNames2p[2 * j - 2];
                                        SaveManager.highScoreData.bossNames2p[2 * j + 1] = SaveManager.highScoreData.bossNames2p[2 * j - 1];
                                    }

                                    string[] names = new string[2];
                                    int index = 0;
                                    // Names are taken from the marked squad slots in slot order,
                                    // filling names[0] first.
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (PlayerHelicopterManager.SquadIncludes[j])
                                        {
                                            names[index] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                                            index++;
                                        }
                                    }

                                    SaveManager.highScoreData.bossNames2p[2 * i] = names[0];
                                    SaveManager.highScoreData.bossNames2p[2 * i + 1] = names[1];
                                    SaveManager.highScoreData.bossTimes2p[i] = BossRushStage.ScoreTimer;

                                    SaveManager.SaveHighScores();
                                    break;
                                }
                            }
                            break;
                        case 3:
                            for (int i = 0; i < 10; i++)
                            {
                                if (SaveManager.highScoreData.bossTimes3p[i] > BossRushStage.ScoreTimer)
                                {
                                    IsNewTopTime = true;
                                    MatchIndex = i;

                                    for (int j = 9; j > i; j--)
                                    {
                                        SaveManager.highScoreData.bossTimes3p[j] = SaveManager.highScoreData.bossTimes3p[j - 1];
                                        // Three names per row, row j at indices 3j to 3j+2; the
                                        // three-player and four-player tables use the same layout,
                                        // with a stride of 3 and 4.
                                        SaveManager.highScoreData.bossNames3p[3 * j] = SaveManager.highScoreData.bossNames3p[3 * j - 3];
                                        SaveManager.highScoreData.bossNames3p[3 * j + 1] = SaveManager.highScoreData.bossNames3p[3 * j - 2];
                                        SaveManager.highScoreData.bossNames3p[3 * j + 2] = SaveManager.highScoreData.bossNames3p[3 * j - 1];
                                    }

                                    string[] names = new string[3];
                                    int index = 0;
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (PlayerHelicopterManager.SquadIncludes[j])
                                        {
                                            names[index] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);
                                            index++;
                                        }
                                    }

                                    SaveManager.highScoreData.bossNames3p[3 * i] = names[0];
                                    SaveManager.highScoreData.bossNames3p[3 * i + 1] = names[1];
                                    SaveManager.highScoreData.bossNames3p[3 * i + 2] = names[2];
                                    SaveManager.highScoreData.bossTimes3p[i] = BossRushStage.ScoreTimer;

                                    SaveManager.SaveHighScores();
                                    break;
                                }
                            }
                            break;
                        case 4:
                            for (int i = 0; i < 10; i++)
                            {
                                if (SaveManager.highScoreData.bossTimes4p[i] > BossRushStage.ScoreTimer)
                                {
                                    IsNewTopTime = true;
                                    MatchIndex = i;

                                    for (int j = 9; j > i; j--)
                                    {
                                        SaveManager.highScoreData.bossTimes4p[j] = SaveManager.highScoreData.bossTimes4p[j - 1];
                                        SaveManager.highScoreData.bossNames4p[4 * j] = SaveManager.highScoreData.bossNames4p[4 * j - 4];
                                        SaveManager.highScoreData.bossNames4p[4 * j + 1] = SaveManager.highScoreData.bossNames4p[4 * j - 3];
                                        SaveManager.highScoreData.bossNames4p[4 * j + 2] = SaveManager.highScoreData.bossNames4p[4 * j - 2];
                                        SaveManager.highScoreData.bossNames4p[4 * j + 3] = SaveManager.highScoreData.bossNames4p[4 * j - 1];
                                    }

                                    string[] names = new string[4];
                                    // Unlike the smaller squads, the four-player entry takes the
                                    // names of all four player slots without checking
                                    // SquadIncludes.
                                    for (int j = 0; j < 4; j++)
                                        names[j] = InputManager.GetPlayerName(GameObjectManager.players[j].playerIndex);

                                    SaveManager.highScoreData.bossNames4p[4 * i] = names[0];
                                    SaveManager.highScoreData.bossNames4p[4 * i + 1] = names[1];
                                    SaveManager.highScoreData.bossNames4p[4 * i + 2] = names[2];
                                    SaveManager.highScoreData.bossNames4p[4 * i + 3] = names[3];

                                    SaveManager.highScoreData.bossTimes4p[i] = BossRushStage.ScoreTimer;

                                    SaveManager.SaveHighScores();
                                    break;
                                }
                            }
                            break;
                    }

                    // Runs whether or not a table place was earned; the high-score file is saved
                    // only when a row was inserted.
                    MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.GameOver, 0);
                    MusicManager.Play(MusicManager.Victory, false);
                    MenuObjectManager.GameOverTimer = -1;

                    if (IsNewTopTime)
                    {
                        MenuObjectManager.notificationPopupMenu.Initialize(PlayerHelicopterManager.SquadLeaderDOA);
                        string s = (MatchIndex + 1).ToString();
                        // Only places 1 to 3 get special suffixes; every other place, here 4 to
                        // 10, uses "th". For example, MatchIndex 2 gives "3rd".
                        switch (MatchIndex + 1)
                        {
                            default:
                                s += "th"; break;
                            case 1:
                                s += "st"; break;
                            case 2:
                                s += "nd"; break;
                            case 3:
                                s += "rd"; break;
                        }
                        MenuObjectManager.notificationPopupMenu.Description = "Congratulations! You\nare " + s + " place on the\n" + BossRushStage.InitialPlayerCount + " player boss rush\nmode best times table.";
                    }
                    else
                    {
                        MenuObjectManager.notificationPopupMenu.Initialize(PlayerHelicopterManager.SquadLeaderDOA);
                        MenuObjectManager.notificationPopupMenu.Description = "Congratulations! You\nhave cleared boss rush\nmode! Try again for a\nplace on the best times\ntable.";
                    }                    
                }
                #endregion
            }
            else
            {
                #region Regular mode
                // Outside Boss Rush, the death sequence just moves to the next map, with no medals
                // or best-times tables.
                MapObjectManager.NextMap();
                #endregion
            }
        }
    }
}
