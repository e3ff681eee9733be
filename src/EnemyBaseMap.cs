/*
 * Acts as a world-map marker for a cluster of enemy bases and owns the StageBases layout built in
 * InitializeEnd. Each Update counts the stored bases whose armor is still above zero and destroys
 * the marker when none remain. Otherwise it drains the map carrier's armor when the carrier is in
 * range. If a player is deployed and the map players' box overlaps the marker, it opens the stage
 * from the side their velocity points to. Draw shows the live count and the damage radius, and
 * Destroy pays out cash, may award a medal and sends an enemy squad toward the players.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
namespace ChopperStormV1_5
{
    class EnemyBaseMap : GameObject
    {
        /// <summary>
        /// Layout and enemy counts for the battle this marker opens. Its bases' Armor values,
        /// written back when the stage is left, decide when the marker is cleared.
        /// </summary>
        StageBases stage;
        public int Level;
        /// <summary>
        /// Greatest armor drained from the carrier in one update, reached at zero distance.
        /// </summary>
        float Power = 10;
        /// <summary>
        /// Radius inside which the carrier takes damage; Draw also uses it for the red ring around
        /// the marker.
        /// </summary>
        float DamageCarrierRange = 300;
        /// <summary>
        /// Recounted every Update and shown by Draw as live/total.
        /// </summary>
        int ActiveBases;

        public EnemyBaseMap() :
            base(GameObjectManager.EnemySpriteSheet, new Rectangle(0, 480, 32, 32))
        {
            // Half of the markers use the neighbouring 32×32 sprite cell instead.
            if (Game1.random.Next(2) == 0)
                AssignSprite(Sprite, new Rectangle(32, 480, 32, 32), true);
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            // Set after the base call so that this depth is the one in effect.
            LayerDepth = 0.9f;
            // The stage grows with the map level: a scale of 0.8 at level 0 gives 5632×3168, and
            // 1.0 at level 3 gives 7040×3960.
            float stageScale = MathHelper.Lerp(0.8f, 1f, MapObjectManager.Level / 3f);
            // Random.Next has an exclusive upper bound, so level 0 always gets 5 bases and level 1
            // gets 6 or 7. The turret and enemy counts add up to 6 at level 3 on top of a random
            // 9–12 and 10–12.
            stage = new StageBases((int)(stageScale * 5.5f * 1280),
                (int)(stageScale * 5.5f * 720), Game1.random.Next(5 + Level, 6 + 2 * Level),
                (int)Math.Round(MathHelper.Lerp(0, 6, Level / 3f) + Game1.random.Next(9, 13)),
                (int)Math.Round(MathHelper.Lerp(0, 6, Level / 3f) + Game1.random.Next(10, 13)));
        }

        public override void Update()
        {
            base.Update();

            // Counted from the stored layout, not from live game objects. Bases lost in battle
            // only count once StageBases.ExitToMap has zeroed their armor.
            ActiveBases = 0;

            for (int i = 0; i < stage.BaseCount; i++)
            {
                if (stage.bases[i].Armor > 0)
                    ActiveBases++;
            }

            if (ActiveBases == 0)
            {
                // With every base gone the marker destroys itself and skips the carrier damage and
                // entry checks for this update.
                Destroy();
            }

            else
            {
                #region Damage Carrier
                if (MapObjectManager.mapCarrier.Active)
                {
                    float Distance = Game1.GetDistance(MapObjectManager.mapCarrier.Position, Position);

                    if (Distance < DamageCarrierRange)
                    {
                        // One-in-eight chance per update of a thin streak that starts near the
                        // marker and points at the carrier. The Arctic environment gets an opaque
                        // orange streak, every other environment a translucent one.
                        if (Game1.random.Next(8) == 0)
                        {
                            Vector2 ParticlePosition = Position + new Vector2(
                                Game1.RandomBetween(-20, 20),
                                Game1.RandomBetween(-20, 20));
                            if (BackgroundManager.environment == BackgroundManager.Environment.Arctic)
                                ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.LineThin,
                                20,
                                new Color(255, 128, 000, 255), new Color(255, 128, 000, 255), Game1.ColorClear,
                                0.75f,
                                ParticlePosition,
                                0f,
                                Game1.AngleToVector(9, Game1.VectorToAngle(MapObjectManager.mapCarrier.Position - ParticlePosition)),
                                Vector2.Zero,
                                0f,
                                Vector2.One,
                                Vector2.Zero);

                            else
                                ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.LineThin,
                                20,
                                new Color(255, 192, 128, 064), new Color(255, 192, 128, 064), Game1.ColorClear,
                                0.75f,
                                ParticlePosition,
                                0f,
                                Game1.AngleToVector(9, Game1.VectorToAngle(MapObjectManager.mapCarrier.Position - ParticlePosition)),
                                Vector2.Zero,
                                0f,
                                Vector2.One,
                                Vector2.Zero);
                        }

                        // The chance of an impact flash on the carrier rises as it comes closer.
                        // At 150 units this is Random.Next(30), about one in 30 per update; within
                        // 5 units the argument is 0, and Random.Next(0) always returns 0.
                        if (Game1.random.Next((int)(Distance / 5f)) == 0)
                        {
                            Vector2 ParticlePosition = MapObjectManager.mapCarrier.Position + new Vector2(
                                Game1.RandomBetween(-20, 20),
                                Game1.RandomBetween(-20, 20));
                            ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.ExplosionFlash,
                                15,
                                new Color(255, 255, 255, 000),
                                new Color(255, 255, 064, 000),
                                Game1.ColorClear,
                                0.5f,
                                ParticlePosition,
                                0,
                                Vector2.Zero,
                                Vector2.Zero,
                                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                                new Vector2(0.025f), new Vector2(0.0125f));
                            ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.ExplosionFlash,
                                15,
                                new Color(255, 255, 255, 000),
                                new Color(255, 064, 064, 000),
                                Game1.ColorClear,
                                0.5f,
                                ParticlePosition,
                                0,
                                Vector2.Zero,
                                Vector2.Zero,
                                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                                new Vector2(0.025f), new Vector2(0.01f));
                            ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.RingThick,
                                20,
                                new Color(064, 064, 064, 000), new Color(064, 064, 064, 000), Game1.ColorClear,
                                0.5f,
                                ParticlePosition,
                                0f,
                                Vector2.Zero,
                                Vector2.Zero,
                                0f,
                                new Vector2(0.025f),
                                new Vector2(0.0125f));
                            ParticleManager.InitializeParticle(
                                ParticleManager.particleShapes.SmokeSmall,
                                30,
                                Color.DimGray,
                                Color.DimGray,
                                Game1.ColorClear,
                                0.5f,
                                ParticlePosition,
                                0.1f,
                                Vector2.Zero,
                                Vector2.Zero,
                                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                                new Vector2(0.05f), new Vector2(0.0125f));
                        }

                        // The drain falls off linearly with distance. At 150 of 300 units the
                        // carrier loses 10 × 0.5 = 5 armor this update, and close to nothing near
                        // the edge.
                        MapObjectManager.mapCarrier.ChangeArmor(
                            -Power * (1 - Distance / DamageCarrierRange));
                    }
                }
                #endregion

                #region Check for Crash
                // The stage can only be entered while at least one player is deployed.
                bool noPlayerDeployed = true;
                for (int i = 0; i < GameObjectManager.players.Length; i++)
                {
                    if (GameObjectManager.players[i].Deployed)
                    {
                        noPlayerDeployed = false;
                        break;
                    }
                }

                if (!noPlayerDeployed)
                {
                    if (this.BoundingBox.Intersects(MapObjectManager.mapPlayers.BoundingBox))
                    {
                        Stage.EntryLocation location;

                        // The larger velocity component picks the axis; a tie, including standing
                        // still, takes the horizontal branch.
                        if (Math.Abs(MapObjectManager.mapPlayers.Velocity.Y) >
                            Math.Abs(MapObjectManager.mapPlayers.Velocity.X))
                        {//vertical
                            // Positive Y velocity enters at Top, otherwise Bottom. Positive X
                            // enters at Left, otherwise Right, which includes zero X velocity.
                            if (MapObjectManager.mapPlayers.Velocity.Y > 0)
                                location = Stage.EntryLocation.Top;

                            else
                                location = Stage.EntryLocation.Bottom;
                        }

                        else
                        {//horizontal
                            if (MapObjectManager.mapPlayers.Velocity.X > 0)
                                location = Stage.EntryLocation.Left;

                            else
                                location = Stage.EntryLocation.Right;
                        }

                        stage.Resume(location);
                    }
                }
                #endregion
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Live over total bases, drawn just below and left of the marker.
            spriteBatch.DrawString(FontManager.HUDFont, ActiveBases + "/" + stage.BaseCount, Position + new Vector2(-15, 15), Color.Red);

            // A dotted ring at DamageCarrierRange, one red-tinted pixel scaled by 4 every 5
            // degrees, marking where the carrier starts taking damage.
            for (float angle = 0; angle < 2 * (float)Math.PI; angle += MathHelper.ToRadians(5))
                spriteBatch.Draw(Game1.WhitePixel, Position + Game1.AngleToVector(DamageCarrierRange, angle),
                    null, Color.Red, Angle, Vector2.Zero, 4, SpriteEffects.None, 0f);
        }

        public override void Destroy()
        {
            // Medal 17 is granted only when the stage was not nuked and its pacifist conditions
            // held.
            if ((!stage.Nuked) && (stage.PacifistConditionsMet))
                MedalManager.AwardMedal(17);//Pacifist

            // Lowered before the explosion because CreateExplosionEffect places every particle at
            // depths relative to LayerDepth.
            LayerDepth = 0.5f;
            CreateExplosionEffect(Position, 0.5f, 180);
            // The reward scales with base count and level: 5 bases at level 0 pay 5 × 10000 × 2 =
            // 100000.
            AddedCashManager.AddCash(Position + new Vector2(0, -20), stage.BaseCount * 10000 * (2 + Level));

            Vector2 MapEnemySquadLocation;

            // The squad enters on the side away from the players. If they are left of x 880 it
            // comes from the right at x 1330; if they are above y 360 it comes from below at y
            // 770; otherwise it comes from above at y -50. In every case it starts facing the
            // players.
            if (MapObjectManager.mapPlayers.Position.X < 880)
                MapEnemySquadLocation = new Vector2(1330, Game1.RandomBetween(100, 620));

            else if (MapObjectManager.mapPlayers.Position.Y < 360)
                MapEnemySquadLocation = new Vector2(Game1.RandomBetween(300, 580), 770);

            else
                MapEnemySquadLocation = new Vector2(Game1.RandomBetween(300, 580), -50);

            MapObjectManager.InitializeMapObject(MapObjectManager.mapEnemySquads, MapEnemySquadLocation, Game1.VectorToAngle(MapObjectManager.mapPlayers.Position - MapEnemySquadLocation));

            base.Destroy();
        }

        private void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            // Every layer's final argument is scale divided by that particle's life, so each
            // layer's total over its life is a fixed multiple of scale. From Destroy the outer
            // flash gets 0.5 / 180.
            Vector2 ScaleVector = new Vector2(scale);

            ParticleManager.InitializeParticle(
            ParticleManager.particleShapes.ExplosionFlash,
            lifeTime,
            Game1.ColorWhiteClear, new Color(255, 000, 000, 000), Game1.ColorClear,
            0.66f,
            position,
            LayerDepth,
            Vector2.Zero,
            Vector2.Zero,
            0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
            new Vector2(0.3f),
            ScaleVector / lifeTime);
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.ExplosionFlash,
                lifeTime,
                Game1.ColorWhiteClear, new Color(255, 255, 000, 000), Game1.ColorClear,
                0.66f,
                position,
                LayerDepth,
                Vector2.Zero,
                Vector2.Zero,
                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                0.75f * new Vector2(0.3f),
                0.75f * ScaleVector / lifeTime);
            // This flash lives one update less, and its last argument is divided by the same
            // shortened life.
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.ExplosionFlash,
                lifeTime - 1,
                Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
                0.66f,
                position,
                LayerDepth,
                Vector2.Zero,
                Vector2.Zero,
                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                0.5f * new Vector2(0.3f),
                0.5f * ScaleVector / (lifeTime - 1));
            // The gradient sits 0.101 below LayerDepth and the large smoke 0.2 above it, so they
            // sort apart from the flashes and rings.
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.Gradient125,
                lifeTime,
                Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
                0.5f,
                position,
                LayerDepth - 0.101f,
                Vector2.Zero,
                Vector2.Zero,
                0f, 0.5f * ScaleVector, Vector2.Zero);
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.RingThick,
                lifeTime / 2,
                new Color(064, 064, 064, 000), Game1.ColorClear,
                position,
                LayerDepth,
                Vector2.Zero,
                Vector2.Zero,
                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                new Vector2(0.01f),
                4f * ScaleVector / lifeTime);
            // The outer ring's X part is multiplied by a random 0.01–1, and the whole vector by
            // 1.5–1.85, so each explosion's ring is stretched differently.
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.RingThick,
                lifeTime,
                new Color(127, 127, 127, 000), Game1.ColorClear,
                position,
                LayerDepth,
                Vector2.Zero,
                Vector2.Zero,
                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                new Vector2(0.3f),
                Game1.RandomBetween(1.5f, 1.85f) * new Vector2(ScaleVector.X * Game1.RandomBetween(0.01f, 1f), ScaleVector.Y) / lifeTime);
            ParticleManager.InitializeParticle(
                ParticleManager.particleShapes.SmokeBig,
                (int)(1.5f * lifeTime),
                Color.DimGray,
                Color.Gray,
                Game1.ColorClear,
                0.5f,
                position,
                LayerDepth + 0.2f,
                Vector2.Zero,
                Vector2.Zero,
                0f, Game1.RandomBetween(0, (float)Math.PI * 2), 0, 0, 0,
                new Vector2(0.5f),
                0.5f * ScaleVector / lifeTime);
        }
    }
}
