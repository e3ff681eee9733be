/*
 * Fires a hit-scan laser from a player. Shoot fixes the beam's end point, applies damage if the
 * beam lands inside the target's box, and spawns the impact and muzzle effects. After that, Update
 * keeps the start on the player and, after a hit, the end on the enemy. Over 10 updates it fades
 * the colours and widths of an outer and an inner beam, then destroys itself. Shoot must run
 * before the first Update, because Update reads the player stored there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Linq;

namespace ChopperStormV1_5
{
    class PlayerLaser : PlayerProjectile
    {
        /// <summary>
        /// The target taken from the player at firing time. It is null when there is no target.
        /// </summary>
        Enemy enemy;
        /// <summary>
        /// True only when the end point fell inside the enemy's bounding box. Update then follows
        /// that enemy.
        /// </summary>
        bool Hit;
        Player player;
        Vector2 PositionFinal;
        /// <summary>
        /// Counts down from LifeTime, which is 10. Reaching zero destroys the laser.
        /// </summary>
        int LifeTimer;
        int LifeTime = 10;
        public Color InnerColor, OuterColor;
        /// <summary>
        /// The owner sets these starting colours and widths. The fade in Update always eases from
        /// them toward transparent and zero.
        /// </summary>
        public Color InnerColorInitial = Game1.ColorWhiteClear, OuterColorInitial;
        public float InnerWidth, OuterWidth;
        public float InnerWidthInitial, OuterWidthInitial;

        public PlayerLaser() : base(Game1.WhitePixel, null) {}

        public override void Update()
        {
            //Follow player
            Position = player.Position;

            //Track enemy once hit
            if (Hit)
                PositionFinal = enemy.Position;

            base.Update();
            // The fade factor is 2 * LifeTimer / 10, clamped to 1. It stays at 1 for timer values
            // of 5 or more, then drops through 0.8, 0.6, 0.4 and 0.2 for timer values 4 down to 1.
            InnerColor = Game1.ColorBetween(Game1.ColorClear, InnerColorInitial, MathHelper.Clamp(2f * LifeTimer / LifeTime, 0, 1));
            OuterColor = Game1.ColorBetween(Game1.ColorClear, OuterColorInitial, MathHelper.Clamp(2f * LifeTimer / LifeTime, 0, 1));
            InnerWidth = MathHelper.Clamp(2f * LifeTimer / LifeTime, 0, 1);
            OuterWidth = MathHelper.Lerp(0, OuterWidthInitial, MathHelper.Clamp(2f * LifeTimer / LifeTime, 0, 1));
            InnerWidth = MathHelper.Lerp(0, InnerWidthInitial, MathHelper.Clamp(2f * LifeTimer / LifeTime, 0, 1));
            if (LifeTimer > 0)
            {
                LifeTimer--;
                if (LifeTimer == 0)
                    Destroy();
            }
        }

        /// <summary>
        /// Reads Position as the muzzle, so Position has to be set before this call.
        /// </summary>
        public void Shoot(Player player, float angle)
        {
            this.player = player;
            enemy = player.TargetEnemy;
            if (enemy == null)
            {
                // With no target, the beam runs 640 pixels along the firing angle.
                PositionFinal = Position + Game1.AngleToVector(640, angle);
                Hit = false;
                HitGroundEffect();
            }
            else
            {
                // The end point is the enemy's distance along the firing angle, not the enemy's
                // position. A shot aimed away from the target lands beside it and is treated as a
                // ground hit.
                PositionFinal = Position + Game1.AngleToVector(Game1.GetDistance(Position, enemy.Position), angle);
                if (enemy.BoundingBox.Contains((int)PositionFinal.X, (int)PositionFinal.Y))
                {
                    Hit = true;
                    HitEnemyEffect();
                }
                else
                {
                    Hit = false;
                    HitGroundEffect();
                }
            }

            //Check if laser hit an enemy
            if (Hit)
            {
                // Damage is applied once here, at firing. Later updates only move the visible
                // beam.
                enemy.Damage(Power);
            }

            // Starting the countdown here keeps the beam alive for 10 updates after Shoot.
            LifeTimer = LifeTime;

            //Begin effect
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.GradientParabola61, 1, OuterColorInitial, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Angle, 0, 0, 0, new Vector2(2.7f, 1.8f), Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Game1.ColorClear, Position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, new Vector2(2), Vector2.Zero);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The outer beam is drawn first and the inner beam second, both at the same depth.
            Game1.DrawLine(spriteBatch, Sprite, Position, PositionFinal, OuterWidth, OuterColor, LayerDepth);
            Game1.DrawLine(spriteBatch, Sprite, Position, PositionFinal, InnerWidth, InnerColor, LayerDepth);
        }

        void HitEnemyEffect()
        {
            // The hit sound plays at the enemy's position, with a random pitch factor from 0.8 to
            // 1.
            SoundManager.laserHits.Play(enemy.Position, 1, Game1.RandomBetween(.8f, 1));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Game1.ColorClear, PositionFinal, LayerDepth, Vector2.Zero, Vector2.Zero, 0, new Vector2(2), Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 4, InnerColorInitial, InnerColorInitial, Game1.ColorClear, .75f, PositionFinal, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.6f), new Vector2(.35f));
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Spark, 5, OuterColorInitial, OuterColorInitial, Game1.ColorClear, .75f, PositionFinal, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.6f), new Vector2(.45f));
            // Nine thin streaks fly out in random directions at speeds from 4 to 7. Each one gets
            // a colour between the inner and outer colours and a life of 8 to 11 updates.
            for (int i = 0; i < 9; i++)
            {
                Color rand = Game1.ColorBetween(InnerColorInitial, OuterColorInitial);
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next(8, 12), rand, rand, Game1.ColorClear, .75f,
                                                   PositionFinal, LayerDepth, Game1.AngleToVector(Game1.RandomBetween(4, 7), Game1.RandomBetween(0, MathHelper.TwoPi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(.2F, .8F)), Vector2.Zero);
            }
        }
        /// <summary>
        /// Used for a miss. It leaves a one-update glow and a brown-to-grey smoke puff at the end
        /// point.
        /// </summary>
        void HitGroundEffect()
        {
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(16, 16, 16, 0), Game1.ColorClear, PositionFinal, LayerDepth, Vector2.Zero, Vector2.Zero, 0, new Vector2(2), Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeSmall, 10, Color.Brown, Color.Gray, Game1.ColorClear, .50f, PositionFinal, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-1f, 1f)), 0, 0, new Vector2(.6f), new Vector2(.1f));
        }
    }
}
