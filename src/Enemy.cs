/*
 * An enemy with armor, a minigun and an automatic choice of target. Each Update handles arcade
 * room entry and exit, runs the base update, resolves hits from players and player projectiles,
 * retargets to the nearest active player, then moves, aims and fires its gun when the shot passes
 * the view and angle checks. Damage lowers Armor and calls Destroy at zero or below; Destroy
 * handles power-up drops, the pacifist flag and the kill tally. Draw adds an edge arrow for nearby
 * off-screen enemies and a shadow, and a static helper spawns a layered explosion.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class Enemy : GameObject
    {
        /// <summary>
        /// Set once the enemy has been inside the room in an arcade stage; only after that does
        /// leaving the room deactivate it, so enemies spawned outside can fly in first.
        /// </summary>
        private bool Entered = false;
        public EnemyWeapon Gun;
        /// <summary>
        /// Armor is the remaining hit points; InitialArmor is kept so InitializeEnd can refill
        /// Armor when the object is set up again.
        /// </summary>
        public float Armor, InitialArmor;
        /// <summary>
        /// This initializer runs at construction, so each enemy starts aimed at the first player
        /// slot until GetTargetClosest replaces it.
        /// </summary>
        public Player Target = GameObjectManager.players[0];
        /// <summary>
        /// Grounded enemies cannot be rammed by players and get a small shadow. ArcadeBombed is
        /// cleared every frame and on reinitialization; Plane.Destroy reads it to skip the
        /// multiplier change.
        /// </summary>
        public bool Grounded = false, ArcadeBombed = false;
        /// <summary>
        /// Largest allowed gap, 5 degrees in radians (about 0.087), between the gun angle and the
        /// direction to the target.
        /// </summary>
        private float ShootOffsetThreshold = MathHelper.ToRadians(5);

        public Enemy(Rectangle? sourceRectangle, int armor, bool grounded)
            : base(GameObjectManager.EnemySpriteSheet, sourceRectangle)
        {
            Gun = new EnemyWeapon(this, EnemyWeapon.WeaponType.MiniGun);
            InitialArmor = armor;
            Armor = InitialArmor;
            Grounded = grounded;
            // Ground enemies sit at depth 0.9 and air enemies at 0.5, so the two groups are
            // layered apart; InitializeEnd repeats this choice.
            if (Grounded)
                LayerDepth = 0.9f;
            else
                LayerDepth = 0.5f;
        }

        /// <summary>
        /// Restores per-life state, so a reinitialized enemy starts at full armor, not yet entered
        /// and not marked as bombed.
        /// </summary>
        public override void InitializeEnd()
        {
            base.InitializeEnd();

            ArcadeBombed = false;
            Armor = InitialArmor;
            Entered = false;
            if (Grounded)
                LayerDepth = 0.9f;
            else
                LayerDepth = 0.5f;
        }

        public override void Update()
        {
            ArcadeBombed = false;
            if (Game1.CurrentStage is ArcadeStage)
            {
                // OutsideRoom(0) uses no margin: the first frame inside sets Entered, and the
                // first frame outside after that deactivates the enemy.
                if (!OutsideRoom(0))
                    Entered = true;
                else if (Entered)
                    Deactivate();
            }

            base.Update();

            // Collisions run before targeting and shooting, so an enemy destroyed this frame does
            // not aim or fire below.
            CheckForCollisions();

            GetTargetClosest();

            if (Gun != null && Active)
            {
                // The gun is moved to the enemy and given the current target before its own
                // Update, so its aim and the shot check below use this frame's values.
                Gun.Position = Position;
                Gun.Target = Target;
                Gun.Update();
                if (ShotIsGoodAndAvailable())
                    Gun.Shoot(this);
            }
        }
        /// <summary>
        /// Starts from the distance to the current target and walks the four player slots,
        /// switching to an active player who is closer, or to any active player when the current
        /// target is inactive. Example: with the target inactive, an active player at 800 is taken,
        /// then an active one at 500 replaces it. If no player is active the target stays as it
        /// was.
        /// </summary>
        public virtual void GetTargetClosest()
        {
            float distance;
            distance = (Target.Position - Position).Length();
            for (int i = 0; i < 4; i++)
            {
                if (GameObjectManager.players[i].Active &&
                    (!Target.Active || (GameObjectManager.players[i].Position - Position).Length() < distance))
                {
                    Target = GameObjectManager.players[i];
                    distance = (Target.Position - Position).Length();
                }
            }
        }
        /// <summary>
        /// ShotIsAvailable is checked first; because of the &amp;&amp; short-circuit, ShotIsGood
        /// runs only when the gun can fire.
        /// </summary>
        public bool ShotIsGoodAndAvailable()
        {
            if (Gun.ShotIsAvailable() && ShotIsGood())
                return true;
            else
                return false;
        }
        public bool ShotIsGood()
        {
            // World position of the muzzle: the gun's muzzle offset rotated by the gun angle and
            // added to the gun position.
            Vector2 muzzlePosition = Gun.Position + Game1.RelativePosition(Gun.MuzzlePosition, Gun.Angle);

            // Arcade enemies other than planes need the muzzle at least 64 units inside every
            // camera edge and the gun aimed within the threshold. With the camera at X 1000 and
            // half-width 640, the muzzle X must lie between 424 and 1576, against 360 and 1640 in
            // the other branch.
            if (Game1.CurrentStage is ArcadeStage && !(this is Plane))
            {
                if (muzzlePosition.X < Camera.Position.X + Camera.HalfViewWidth - 64 &&
                    muzzlePosition.X > Camera.Position.X - Camera.HalfViewWidth + 64 &&
                    muzzlePosition.Y < Camera.Position.Y + Camera.HalfViewHeight - 64 &&
                    muzzlePosition.Y > Camera.Position.Y - Camera.HalfViewHeight + 64)
                    {
                    if (Math.Abs(Game1.AngleDifference(Gun.Angle, Game1.VectorToAngle(Target.Position - Gun.Position))) <=
                        ShootOffsetThreshold)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else if (muzzlePosition.X < Camera.Position.X + Camera.HalfViewWidth &&
                muzzlePosition.X > Camera.Position.X - Camera.HalfViewWidth &&
                muzzlePosition.Y < Camera.Position.Y + Camera.HalfViewHeight &&
                muzzlePosition.Y > Camera.Position.Y - Camera.HalfViewHeight)
            {
                // Outside arcade stages, or for planes, any muzzle position strictly inside the
                // view is enough; planes then fire without the angle check, while other enemies
                // still need it.
                if (this is Plane ||
                    Math.Abs(Game1.AngleDifference(Gun.Angle, Game1.VectorToAngle(Target.Position - Gun.Position))) <=
                    ShootOffsetThreshold)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Each candidate passes a cheap bounding-box test before the exact one: pixel overlap for
        /// players, transformed boxes for projectiles. Every overlapping object is handled in the
        /// same frame, so several hits can land at once.
        /// </summary>
        private void CheckForCollisions()
        {
            // Players only ram airborne enemies, and never planes; invincible players are skipped.
            if (!Grounded)
            {
                for (int i = 0; i < GameObjectManager.players.Length; i++)
                {
                    if (GameObjectManager.players[i].Active && !GameObjectManager.players[i].Invincible && !(this is Plane))
                    {
                        if (BoundingBox.Intersects(GameObjectManager.players[i].BoundingBox))
                        {
                            if (IntersectPixels(GameObjectManager.players[i]))
                                Collide(GameObjectManager.players[i]);
                        }
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.playerBullets.Length; i++)
            {
                if (GameObjectManager.playerBullets[i].Active)
                {
                    if (BoundingBox.Intersects(GameObjectManager.playerBullets[i].BoundingBox))
                    {
                        if (IntersectTransformedBBoxes(GameObjectManager.playerBullets[i]))
                            Collide(GameObjectManager.playerBullets[i]);
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.playerRockets.Length; i++)
            {
                if (GameObjectManager.playerRockets[i].Active)
                {
                    if (BoundingBox.Intersects(GameObjectManager.playerRockets[i].BoundingBox))
                    {
                        if (IntersectTransformedBBoxes(GameObjectManager.playerRockets[i]))
                            Collide(GameObjectManager.playerRockets[i]);
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.playerMissiles.Length; i++)
            {
                if (GameObjectManager.playerMissiles[i].Active)
                {
                    if (BoundingBox.Intersects(GameObjectManager.playerMissiles[i].BoundingBox))
                    {
                        if (IntersectTransformedBBoxes(GameObjectManager.playerMissiles[i]))
                            Collide(GameObjectManager.playerMissiles[i]);
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.playerFlames.Length; i++)
            {
                if (GameObjectManager.playerFlames[i].Active)
                {
                    if (BoundingBox.Intersects(GameObjectManager.playerFlames[i].BoundingBox))
                    {
                        if (IntersectTransformedBBoxes(GameObjectManager.playerFlames[i]))
                            Collide(GameObjectManager.playerFlames[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Ramming costs both sides 20 armor and plays the cannon hit sound.
        /// </summary>
        private void Collide(Player other)
        {
            Damage(20);
            other.Damage(20);
            SoundManager.cannonHits.Play(Position, 0.0f, 0.5f);
        }
        /// <summary>
        /// A bullet with no explosion radius deals its Power directly. An explosive bullet deals no
        /// direct damage here; it takes this enemy's Grounded value before being destroyed.
        /// </summary>
        private void Collide(PlayerBullet other)
        {
            if (other.ExplosionRadius == 0)
                Damage(other.Power);
            else
                other.Grounded = Grounded;
            other.Destroy();
        }
        /// <summary>
        /// Rockets, like explosive bullets, deal no direct damage here; they copy Grounded and are
        /// destroyed, and missiles are handled the same way.
        /// </summary>
        private void Collide(PlayerRocket other)
        {
            other.Grounded = Grounded;
            other.Destroy();
        }
        private void Collide(PlayerMissile other)
        {
            other.Grounded = Grounded;
            other.Destroy();
        }
        /// <summary>
        /// Flames are not destroyed on contact, so a flame overlapping the enemy deals its Power on
        /// every frame it is checked.
        /// </summary>
        public virtual void Collide(PlayerFlame other)
        {
            Damage(other.Power);
        }
        /// <summary>
        /// Only acts while Armor is above zero, so Destroy runs once even if more hits follow.
        /// Example: Armor 30 takes 20 to reach 10, another 20 reaches -10 and destroys it, and a
        /// third hit is ignored.
        /// </summary>
        public void Damage(float amount)
        {
            if (Armor > 0)
            {
                Armor -= amount;
                if (Armor <= 0)
                    Destroy();
            }
        }
        public override void Destroy()
        {
            base.Destroy();
            // In arcade stages a power-up spawns at the wreck with a one-in-five chance, or always
            // for planes.
            if (Game1.random.Next(5) == 0 || this is Plane)
                if (Game1.CurrentStage is ArcadeStage)
                    GameObjectManager.InitializeGameObject(GameObjectManager.powerUps, Position);
            // Destroying anything except an EnemyBase clears the stage's pacifist condition.
            if (!(this is EnemyBase))
                Game1.CurrentStage.PacifistConditionsMet = false;
            SaveManager.savedGameData.TotalKills++;
            // The medal is awarded on the kill that makes the total exactly 1000.
            if (SaveManager.savedGameData.TotalKills == 1000)
                MedalManager.AwardMedal(21);
        }

        public void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            CreateExplosionEffect(position, scale, lifeTime, LayerDepth);
        }
        /// <summary>
        /// Stacks three rotated flashes, a glow, two rings and smoke, then adds shrapnel and flame
        /// streaks. Most growth terms are scale divided by lifeTime, so for the same scale a longer
        /// life gives a slower growth rate.
        /// </summary>
        public static void CreateExplosionEffect(Vector2 position, float scale, int lifeTime, float layerDepth)
        {
            Vector2 totalScale = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, 0.66f, position, layerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(0.3f), totalScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, 0.66f, position, layerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, 0.75f * new Vector2(0.3f), 0.75f * totalScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.66f, position, layerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, 0.5f * new Vector2(0.3f), 0.5f * totalScale / (lifeTime - 1));
            // The glow sits 0.101 below the flash depth and the smoke 0.02 above it, with shrapnel
            // and flames 0.1 below.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, 0.5f, position, layerDepth - 0.101f, Vector2.Zero, Vector2.Zero, 0, 0.5f * totalScale, Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, layerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(0.01f),
                4 * totalScale / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, layerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(0.3f),
                Game1.RandomBetween(1.5f, 1.85f) * new Vector2(totalScale.X * Game1.RandomBetween(0.01f, 1f), totalScale.Y) / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear, 0.5f, position, layerDepth + 0.02f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, 2 * MathHelper.Pi), 0, 0, 0, new Vector2(0.5f),
                0.5f * totalScale / lifeTime);
            // One shrapnel piece per tenth of scale, truncated: scale 0.45 gives 4 pieces, and
            // scale under 0.1 gives none.
            int shrapnelCount = (int)(scale * 10);
            for (int i = 0; i < shrapnelCount; i++)
            {
                float grayLevel = Game1.RandomBetween(0.15f, 0.35f);
                Color shrapnelColor = new Color(grayLevel, grayLevel, grayLevel, 1f);
                ParticleManager.ParticleShape shrapnelShape = ParticleManager.particleShapes.Shrapnel1;
                if (Game1.random.Next(2) == 0)
                    shrapnelShape = ParticleManager.particleShapes.Shrapnel2;
                // Lifetimes use integer halves: lifeTime 30 gives shrapnel lasting 15 to 34.
                ParticleManager.InitializeParticle(shrapnelShape, Game1.random.Next(lifeTime / 2, 20 + lifeTime / 2), Color.Black, shrapnelColor, Game1.ColorClear, 0.75f, position, layerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(1, 9), Game1.RandomBetween(0, 2 * MathHelper.Pi)), Vector2.Zero, 0.05f, Game1.RandomBetween(0, 2 * MathHelper.Pi), MathHelper.ToRadians(Game1.RandomBetween(-7, 7)), 0, 0, new Vector2(Game1.RandomBetween(0.25f, 0.65f), Game1.RandomBetween(0.25f, 0.65f)), Vector2.Zero);
            }
            // Between 20 and 39 flame streaks, since the upper bound of Next is exclusive.
            int numberOfFlames = Game1.random.Next(20, 40);
            // Large explosions (scale 0.4 or more) give flames lifetimes from lifeTime/2.5 up to
            // lifeTime; smaller ones cap at lifeTime/2. With lifeTime 30 that is 12 to 29 versus
            // 12 to 14.
            if (scale >= 0.4f)
            {
                for (int i = 0; i < numberOfFlames; i++)
                {
                    Color flameColor = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), lifeTime), Game1.ColorWhiteClear, flameColor, Game1.ColorClear, 0.5f, position, layerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(4, 8), Game1.RandomBetween(0, 2 * MathHelper.Pi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) +
                        Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
            else
            {
                for (int i = 0; i < numberOfFlames; i++)
                {
                    Color flameColor = Game1.ColorBetween(new Color(255, 255, 0, 0), new Color(255, 0, 0, 0));
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, Game1.random.Next((int)(lifeTime / 2.5f), (int)(lifeTime / 2f)), Game1.ColorWhiteClear, flameColor, Game1.ColorClear, 0.5f, position, layerDepth - 0.1f, Game1.AngleToVector(Game1.RandomBetween(4, 8), Game1.RandomBetween(0, 2 * MathHelper.Pi)), Vector2.Zero, 0, new Vector2(Game1.RandomBetween(0.75f, 1), 0.75f) +
                        Game1.RandomBetween(0.3f, 0.45f) * scale * new Vector2(Game1.RandomBetween(1, 1.5f), 0.33f), Vector2.Zero);
                }
            }
        }

        /// <summary>
        /// Draws a direction arrow for off-screen enemies, then a shadow, then the sprite through
        /// the base class.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            float distance = Game1.GetDistance(Position, Camera.Position);
            bool narrowView;
            if (HUDManager.AspectRatio < 1.4f && HUDManager.IsNarrowScreen)
                narrowView = true;
            else
                narrowView = false;
            // Off-screen enemies within 1280 get an edge arrow. Narrow views use a deeper margin
            // because the visible area differs.
            if ((!narrowView && OutsideView(-50)) || (narrowView && OutsideView(-105)))
            {
                if (distance < 1280)
                {
                    float angleToThis = Game1.VectorToAngle(Position - Camera.Position);
                    float offset;
                    if (HUDManager.AspectRatio < 1.4f && HUDManager.IsNarrowScreen)
                        offset = 150;
                    else
                        offset = 200;
                    // The arrow sits offset plus a tenth of the distance from the camera and
                    // scales as 640/distance clamped to 0.1..1: at distance 800 its scale is 0.8,
                    // and anything within 640 stays at 1. In arcade stages only planes get arrows.
                    if (!(Game1.CurrentStage is ArcadeStage) || this is Plane)
                        spriteBatch.Draw(Sprite, Camera.Position + Game1.AngleToVector(offset + (0.1f * distance), angleToThis), new Rectangle(480, 448, 31, 63), Color.White, angleToThis, new Vector2(15, 31), MathHelper.Clamp(640 / distance, 0.1f, 1), SpriteEffects.None, 0);
                }
            }
            // Ground shadows are offset (-6, 6) at full scale and skipped for EnemyBase; planes
            // use (-42, 42) at two thirds scale and other air enemies (-36, 36) at three quarters.
            // All shadows sit 0.01 deeper than the sprite.
            if (Grounded)
            {
                if (!(this is EnemyBase))
                    spriteBatch.Draw(Sprite, Position + new Vector2(-6, 6), SourceRectangle, Game1.ColorShadow, Angle, Origin, Scale, SpriteEffect, LayerDepth + 0.01f);
            }
            else if (this is Plane)
                spriteBatch.Draw(Sprite, Position + new Vector2(-42, 42), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.667f * Scale, SpriteEffect, LayerDepth + 0.01f);
            else
                spriteBatch.Draw(Sprite, Position + new Vector2(-36, 36), SourceRectangle, Game1.ColorShadow, Angle, Origin, 0.75f * Scale, SpriteEffect, LayerDepth + 0.01f);

            base.Draw(spriteBatch);
        }
    }
}
