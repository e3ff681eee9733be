/*
 * A turret or launcher mounted on an enemy picks all its figures (turn rate, burst size, burst
 * spacing, reload, sprite region and pivot) from weaponType. The owner sets Position, Angle and
 * Target and calls Shoot to start a burst. Update then fires the rest of the burst through
 * ShotTimer and counts down ReloadTimer once the burst ends. ShotIsAvailable reports when a new
 * burst may start. For example, a MiniGun fires 6 shots 3 updates apart, then reloads for 60
 * updates before it is available again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class EnemyWeapon
    {
        private Enemy enemy;

        public Player Target;

        public Vector2 Position;
        public float Angle;
        public bool TankStyle;

        public WeaponType weaponType;

        /// <summary>
        /// The value is in radians. Bomblets has no case of its own and falls through to the
        /// 3.5-degree default.
        /// </summary>
        public float Agility
        {
            get 
            { 
                switch (weaponType)
                {
                    case WeaponType.MiniGun:
                        return MathHelper.ToRadians(3.5f);
                    case WeaponType.AAGun:
                        return MathHelper.ToRadians(2.5f);
                    case WeaponType.Cannon:
                        return MathHelper.ToRadians(2.5f);
                    case WeaponType.Rockets:
                        return MathHelper.ToRadians(3.5f);
                    case WeaponType.Missiles:
                        return MathHelper.ToRadians(2.5f);
                    default:
                        return MathHelper.ToRadians(3.5f);
                }
            }
        }

        /// <summary>
        /// The number of shots in one burst. Shoot compares ShotCounter against this to decide
        /// whether the burst goes on or reloading starts.
        /// </summary>
        private int ShotCount
        {
            get
            {
                switch (weaponType)
                {
                    case WeaponType.MiniGun:
                        return 6;
                    case WeaponType.AAGun:
                        return 12;
                    case WeaponType.Cannon:
                        return 1;
                    case WeaponType.Rockets:
                        return 3;
                    case WeaponType.Missiles:
                        return 1;
                    case WeaponType.Bomblets:
                        return 1;
                    default:
                        return 6;
                }
            }
        }

        private int ShotCounter;

        /// <summary>
        /// The number of updates between shots within a burst. A value of 0 is used only by types
        /// whose burst is a single shot, so it is never loaded into ShotTimer.
        /// </summary>
        private int ShotTime
        {
            get
            {
                switch (weaponType)
                {
                    case WeaponType.MiniGun:
                        return 3;
                    case WeaponType.AAGun:
                        return 2;
                    case WeaponType.Cannon:
                        return 0;
                    case WeaponType.Rockets:
                        return 30;
                    case WeaponType.Missiles:
                        return 0;
                    case WeaponType.Bomblets:
                        return 0;
                    default:
                        return 3;
                }            
            }
        }
        /// <summary>
        /// Counts down between shots of a burst; when it reaches zero, UpdateShotTimers fires the
        /// next shot.
        /// </summary>
        private int ShotTimer;

        private int ReloadTime
        {
            get
            {
                switch (weaponType)
                {
                    case WeaponType.MiniGun:
                        return 60;
                    case WeaponType.AAGun:
                        return 60;
                    case WeaponType.Cannon:
                        return 120;
                    case WeaponType.Rockets:
                        return 100;
                    case WeaponType.Missiles:
                        return 120;
                    case WeaponType.Bomblets:
                        return 3;
                    default:
                        return 60;
                }
            }
        }
        /// <summary>
        /// Counts down only while ShotTimer is zero, so reloading never overlaps a burst still in
        /// progress.
        /// </summary>
        private int ReloadTimer;

        /// <summary>
        /// The muzzle lies at the right edge of the sprite region, measured from the pivot along
        /// the barrel axis. For a MiniGun this is 20 − 5 = (15, 0). Shoot rotates it by Angle to
        /// get the spawn point.
        /// </summary>
        public Vector2 MuzzlePosition
        {
            get
            {
                if (SourceRectangle.HasValue)
                    return new Vector2(SourceRectangle.Value.Width - Origin.X, 0);
                else
                    return Vector2.Zero;
            }
        }

        /// <summary>
        /// Null for Bomblets, which have nothing visible to draw.
        /// </summary>
        private Rectangle? SourceRectangle
        {
            get
            {
                switch (weaponType)
                {
                    case WeaponType.AAGun:
                        // TankStyle picks an alternative sprite region for the AAGun and Cannon
                        // only.
                        if (TankStyle == false)
                            return new Rectangle(0, 96, 50, 25);
                        else
                            return new Rectangle(128, 96, 46, 18);
                    case WeaponType.Cannon:
                        if (TankStyle == false)
                            return new Rectangle(0, 64, 74, 25);
                        else
                            return new Rectangle(128, 64, 74, 25);
                    case WeaponType.Rockets:
                        return new Rectangle(96, 32, 19, 11);
                    case WeaponType.Missiles:
                        return new Rectangle(96, 64, 32, 23);
                    case WeaponType.Bomblets:
                        return null;
                    case WeaponType.MiniGun:
                    default:
                        return new Rectangle(64, 32, 20, 10);
                }
            }
        }

        private Vector2 Origin
        {
            get
            {
                switch (weaponType)
                {
                    case WeaponType.AAGun:
                        if (TankStyle == false)
                            return new Vector2(12, 12);
                        else
                            return new Vector2(10, 7);
                    case WeaponType.Cannon:
                        if (TankStyle == false)
                            return new Vector2(22, 12);
                        else
                            return new Vector2(22, 12);
                    case WeaponType.Rockets:
                        return new Vector2(8, 5);
                    case WeaponType.Missiles:
                        return new Vector2(12, 11);
                    case WeaponType.Bomblets:
                        return Vector2.Zero;
                    case WeaponType.MiniGun:
                    default:
                        return new Vector2(5, 5);
                }
            }
        }

        public EnemyWeapon(Enemy enemy, WeaponType weaponType)
        {
            this.weaponType = weaponType;
            this.enemy = enemy;
        }

        /// <summary>
        /// Resets every timer so a reused weapon never carries over a burst or reload from its
        /// previous owner.
        /// </summary>
        public void Initialize(Enemy enemy, WeaponType weaponType)
        {
            this.weaponType = weaponType;
            this.enemy = enemy;

            this.ReloadTimer = 0;
            this.ShotTimer = 0;
            this.ShotCounter = 0;
        }

        public void Update()
        {
            UpdateShotTimers();
        }

        /// <summary>
        /// A pending burst shot takes priority, and the reload counts down only when no shot is
        /// pending. The stored enemy is passed to Shoot here, because follow-up shots have no
        /// caller to supply one.
        /// </summary>
        private void UpdateShotTimers()
        {
            if (ShotTimer > 0)
            {
                ShotTimer--;
                if (ShotTimer == 0)
                    this.Shoot(enemy);
            }
            else if (ReloadTimer > 0)
                ReloadTimer--;
        }

        public bool ShotIsAvailable()
        {
            // A nonzero ShotCounter means a burst is still in progress, so a new burst cannot
            // start until the current one finishes and the reload expires.
            if (this.ReloadTimer == 0 && this.ShotCounter == 0)
                return true;
            else
                return false;            
        }

        public void Shoot(Enemy enemy)
        {
            switch (weaponType)
            {
                case WeaponType.MiniGun:
                case WeaponType.AAGun:
                    GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, this.Position + Game1.RelativePosition(MuzzlePosition, this.Angle), this.Angle, EnemyBullet.ShotSpeed);
                    // The shell-casing particle spawns 13 pixels to the side of the gun, rotated
                    // with it, and is thrown at right angles to the barrel at a random speed of 2
                    // to 4.
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.Shell, 8, Color.White, Color.Gold, Game1.ColorClear, 0.5f, Position + Game1.RelativePosition(new Vector2(0f, 13f), this.Angle), 0.85f, Game1.AngleToVector(Game1.RandomBetween(2f, 4f), this.Angle + MathHelper.PiOver2), new Vector2(0f, 0.5f), 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-3f, 3f)), 0f, 0f, new Vector2(0.35f), Vector2.Zero);
                    break;
                case WeaponType.Cannon:
                    GameObjectManager.InitializeGameObject(GameObjectManager.enemyShells, this.Position + Game1.RelativePosition(MuzzlePosition, this.Angle), this.Angle, EnemyShell.ShotSpeed);
                    ParticleManager.InitializeParticle(ParticleManager.particleShapes.Shell, 8, Color.White, Color.Gold, Game1.ColorClear, 0.5f, Position + Game1.RelativePosition(new Vector2(0f, 13f), this.Angle), 0.85f, Game1.AngleToVector(Game1.RandomBetween(2f, 4f), this.Angle + MathHelper.PiOver2), new Vector2(0f, 0.5f), 0f, Game1.RandomBetween(0f, MathHelper.TwoPi), MathHelper.ToRadians(Game1.RandomBetween(-3f, 3f)), 0f, 0f, new Vector2(0.35f), Vector2.Zero);
                    break;
                case WeaponType.Rockets:
                    GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, this.Position + Game1.RelativePosition(MuzzlePosition, this.Angle), this.Angle, EnemyRocket.ShotSpeed);
                    break;
                case WeaponType.Missiles:
                    // The spawn call can return null, for example when no missile is free, so the
                    // target and speed boost are applied only after the null check.
                    EnemyMissile enemyMissile = (EnemyMissile)GameObjectManager.InitializeGameObject(GameObjectManager.enemyMissiles, this.Position + Game1.RelativePosition(MuzzlePosition, this.Angle), this.Angle, EnemyMissile.ShotSpeed);
                    if (enemyMissile != null)
                    {
                        enemyMissile.Target = this.Target;
                        if (enemy is Plane)
                            enemyMissile.Velocity += Game1.AngleToVector(6f, this.Angle);
                    }
                    break;
                case WeaponType.Bomblets:
                    // Bomblets scatter from the weapon's own position, not a muzzle, in a random
                    // direction at a speed of 0 to 3. They then take 5 more units along Angle, so
                    // the cluster drifts forward as a whole.
                    EnemyBomblet enemyBomblet = (EnemyBomblet)GameObjectManager.InitializeGameObject(GameObjectManager.enemyBomblets, Position, 
                        Game1.RandomBetween(0f, MathHelper.TwoPi), Game1.RandomBetween(0f, 3f));
                    if (enemyBomblet != null)
                    {
                        enemyBomblet.LayerDepth = 0.5001f;
                        enemyBomblet.Velocity += Game1.AngleToVector(5f, Angle);
                    }
                    break;
            }

            // For example, with Rockets (3 shots, 30 apart): counts 1 and 2 set ShotTimer to 30,
            // and count 3 resets the counter and starts a 100-update reload.
            this.ShotCounter++;
            if (this.ShotCounter < this.ShotCount)
            {
                this.ShotTimer = this.ShotTime;
                // Clearing ReloadTimer during a burst means the countdown starts fresh from
                // ReloadTime once the last shot fires.
                this.ReloadTimer = 0;
            }
            else
            {
                this.ShotCounter = 0;
                this.ReloadTimer = this.ReloadTime;
            }

        }

        public void Draw(SpriteBatch spriteBatch, float layerDepth)
        {
            // Bomblets have no sprite region, so nothing is drawn for them.
            if (SourceRectangle == null)
                return;
            spriteBatch.Draw(GameObjectManager.EnemySpriteSheet, Position, SourceRectangle, Color.White, Angle, Origin, 1f, SpriteEffects.None, layerDepth);

            // The shadow reuses the same region and rotation, shifted by (−6, 6), tinted with the
            // shadow colour and given a slightly higher layer depth than the weapon itself.
            spriteBatch.Draw(GameObjectManager.EnemySpriteSheet, Position + new Vector2(-6, 6), SourceRectangle, Game1.ColorShadow, Angle, Origin, 1f, SpriteEffects.None, layerDepth + 0.001f);
        }

        public enum WeaponType
        {
            MiniGun,
            AAGun,
            Cannon,
            Rockets,
            Missiles,
            Bomblets
        }
    }
}
