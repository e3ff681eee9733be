/*
 * Owns every pooled game object. Load loads the four sprite sheets, builds each fixed-size pool
 * once and links every pooled object, in a fixed order, into one flat gameObjects array.
 * InitializeGameObject reuses the first inactive slot of a given pool instead of allocating.
 * Update and Draw walk the flat array and touch only active objects, so their order is the order
 * Load fills it, and ClearAll deactivates everything. Load must run before any other member is
 * used, since the pools hold nulls and gameObjects is null until then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class GameObjectManager
    {
        /// <summary>
        /// Pool sizes fix how many of each object can be active at once; Load computes the flat
        /// length from these Length values.
        /// </summary>
        public static Player[] players = new Player[4];
        public static DeadPlayer[] deadPlayers = new DeadPlayer[4];
        public static PlayerBullet[] playerBullets = new PlayerBullet[80];
        public static PlayerFlame[] playerFlames = new PlayerFlame[140];
        public static PlayerLaser[] playerLasers = new PlayerLaser[20];
        public static PlayerRocket[] playerRockets = new PlayerRocket[80];
        public static PlayerMissile[] playerMissiles = new PlayerMissile[32];
        public static PlayerBomb[] playerBombs = new PlayerBomb[40];
        public static PlayerArcadeBomb[] playerArcadeBombs = new PlayerArcadeBomb[4];
        public static PlayerNuke playerNuke;

        /// <summary>
        /// Filled in Load with references to the typed pools below, not copies, so enemies[2][k] is
        /// the same object as humvees[k].
        /// </summary>
        public static Enemy[][] enemies = new Enemy[7][];
        public static EnemyBase[] enemyBases = new EnemyBase[20];
        public static Turret[] turrets = new Turret[20];
        public static Humvee[] humvees = new Humvee[20];
        public static Tank[] tanks = new Tank[20];
        public static Plane[] planes = new Plane[20];
        public static EnemyHelicopter[] enemyHelicopters = new EnemyHelicopter[20];

        /// <summary>
        /// Same scheme for enemy projectiles, grouped as bullets, shells, rockets, missiles,
        /// bomblets, then the two boss special pools.
        /// </summary>
        public static EnemyProjectile[][] enemyProjectiles = new EnemyProjectile[7][];
        public static EnemyBullet[] enemyBullets = new EnemyBullet[500];
        public static EnemyShell[] enemyShells = new EnemyShell[80];
        public static EnemyRocket[] enemyRockets = new EnemyRocket[100];
        public static EnemyMissile[] enemyMissiles = new EnemyMissile[50];
        public static EnemyBomblet[] enemyBomblets = new EnemyBomblet[100];

        public static DeadHumvee[] deadHumvees = new DeadHumvee[20];
        public static DeadEnemyHelicopter[] deadEnemyHelicopters = new DeadEnemyHelicopter[20];
        public static DeadPlane[] deadPlanes = new DeadPlane[20];
        public static DeadBase[] deadBases = new DeadBase[20];

        public static PowerUp[] powerUps = new PowerUp[20];

        public static Boss[] bosses = new Boss[4];
        public static Boss1Special[] boss1Specials = new Boss1Special[8];
        public static Boss2Special[] boss2Specials = new Boss2Special[8];

        public static DeadBoss[] deadBosses = new DeadBoss[1];

        public static PlayerVS[] vsPlayers = new PlayerVS[4];
        public static DeadVsPlayer[] deadVsPlayers = new DeadVsPlayer[4];

        /// <summary>
        /// Flat list of every pooled object in the order Load adds them; Update, Draw and ClearAll
        /// use only this array.
        /// </summary>
        private static GameObject[] gameObjects;

        /// <summary>
        /// Scorch marks are drawn from this 105×108 region of EnemySpriteSheet, rotated and scaled
        /// about (51, 50).
        /// </summary>
        private static Rectangle ScorchSource = new Rectangle(0, 320, 105, 108);
        private static Vector2 ScorchOrigin = new Vector2(51, 50);
        public static Texture2D PlayerSpriteSheet;
        public static Texture2D EnemySpriteSheet;
        public static Texture2D BossSpriteSheet;
        public static Texture2D AutoSaveIcon;

        public static void Initialize()
        {

        }

        public static void Load(ContentManager content)
        {
            // Sprite sheets load before any pool is built because pooled objects such as
            // Boss1Special read EnemySpriteSheet in their constructors.
            PlayerSpriteSheet = content.Load<Texture2D>("Sprites/players");
            EnemySpriteSheet = content.Load<Texture2D>("Sprites/enemies");
            BossSpriteSheet = content.Load<Texture2D>("Sprites/bosses");
            AutoSaveIcon = content.Load<Texture2D>("Sprites/autoSave");

            // The sum must match the fill loops below exactly. A pool counted here but never added
            // leaves a null slot that Update would dereference, and one added but not counted
            // overruns the array. The literal 1 is playerNuke.
            int length = players.Length + deadPlayers.Length + playerBullets.Length + playerFlames.Length + playerLasers.Length + playerRockets.Length +
                playerMissiles.Length + playerBombs.Length + 1 + turrets.Length + humvees.Length + enemyHelicopters.Length + tanks.Length + planes.Length + bosses.Length + enemyBases.Length +
                enemyBullets.Length + enemyShells.Length + enemyRockets.Length + enemyMissiles.Length + enemyBomblets.Length + deadHumvees.Length +
                deadEnemyHelicopters.Length + deadPlanes.Length + deadBases.Length + powerUps.Length + playerArcadeBombs.Length + boss1Specials.Length + 
                boss2Specials.Length + deadBosses.Length + vsPlayers.Length + deadVsPlayers.Length;

            // With the pools as declared, this comes to 1,484 slots.
            gameObjects = new GameObject[length];

            // Running write position into gameObjects; after the last loop it equals length.
            int ind = 0;
            for (int i = 0; i < players.Length; i++)
            {
                players[i] = new Player(i);
                gameObjects[ind] = players[i];
                ind++;
            }

            for (int i = 0; i < deadPlayers.Length; i++)
            {
                deadPlayers[i] = new DeadPlayer(i);
                gameObjects[ind] = deadPlayers[i];
                ind++;
            }

            for (int i = 0; i < playerBullets.Length; i++)
            {
                playerBullets[i] = new PlayerBullet();
                gameObjects[ind] = playerBullets[i];
                ind++;
            }

            for (int i = 0; i < playerFlames.Length; i++)
            {
                playerFlames[i] = new PlayerFlame();
                gameObjects[ind] = playerFlames[i];
                ind++;
            }

            for (int i = 0; i < playerLasers.Length; i++)
            {
                playerLasers[i] = new PlayerLaser();
                gameObjects[ind] = playerLasers[i];
                ind++;
            }

            for (int i = 0; i < playerRockets.Length; i++)
            {
                playerRockets[i] = new PlayerRocket();
                gameObjects[ind] = playerRockets[i];
                ind++;
            }

            for (int i = 0; i < playerMissiles.Length; i++)
            {
                playerMissiles[i] = new PlayerMissile();
                gameObjects[ind] = playerMissiles[i];
                ind++;
            }

            for (int i = 0; i < playerBombs.Length; i++)
            {
                playerBombs[i] = new PlayerBomb();
                gameObjects[ind] = playerBombs[i];
                ind++;
            }

            for (int i = 0; i < playerArcadeBombs.Length; i++)
            {
                playerArcadeBombs[i] = new PlayerArcadeBomb();
                gameObjects[ind] = playerArcadeBombs[i];
                ind++;
            }

            playerNuke = new PlayerNuke();
            gameObjects[ind] = playerNuke;
            ind++;

            // Enemy pools are only constructed here; they enter gameObjects through the enemies
            // loop below, in the grouping's order.
            for (int i = 0; i < enemyBases.Length; i++)
                enemyBases[i] = new EnemyBase();

            for (int i = 0; i < turrets.Length; i++)
                turrets[i] = new Turret();

            for (int i = 0; i < humvees.Length; i++)
                humvees[i] = new Humvee();

            for (int i = 0; i < enemyHelicopters.Length; i++)
                enemyHelicopters[i] = new EnemyHelicopter();

            for (int i = 0; i < tanks.Length; i++)
                tanks[i] = new Tank();

            for (int i = 0; i < planes.Length; i++)
                planes[i] = new Plane();

            // One object per boss type, each at its own fixed index.
            bosses[0] = new Boss0();
            bosses[1] = new Boss1();
            bosses[2] = new Boss2();
            bosses[3] = new Boss3();

            enemies[0] = enemyBases;
            enemies[1] = turrets;
            enemies[2] = humvees;
            enemies[3] = enemyHelicopters;
            enemies[4] = tanks;
            enemies[5] = planes;
            enemies[6] = bosses;

            // Adds bases, turrets, humvees, helicopters, tanks, planes and bosses, in that order,
            // after the player objects.
            for (int i = 0; i < enemies.Length; i++)
            {
                for (int j = 0; j < enemies[i].Length; j++)
                {
                    gameObjects[ind] = enemies[i][j];
                    ind++;
                }
            }

            // As with enemies, projectile pools are built first and linked through
            // enemyProjectiles below.
            for (int i = 0; i < enemyBullets.Length; i++)
                enemyBullets[i] = new EnemyBullet();

            for (int i = 0; i < enemyShells.Length; i++)
                enemyShells[i] = new EnemyShell();

            for (int i = 0; i < enemyRockets.Length; i++)
                enemyRockets[i] = new EnemyRocket();

            for (int i = 0; i < enemyMissiles.Length; i++)
                enemyMissiles[i] = new EnemyMissile();

            for (int i = 0; i < enemyBomblets.Length; i++)
                enemyBomblets[i] = new EnemyBomblet();

            for (int i = 0; i < boss1Specials.Length; i++)
                boss1Specials[i] = new Boss1Special();

            for (int i = 0; i < boss2Specials.Length; i++)
                boss2Specials[i] = new Boss2Special();

            enemyProjectiles[0] = enemyBullets;
            enemyProjectiles[1] = enemyShells;
            enemyProjectiles[2] = enemyRockets;
            enemyProjectiles[3] = enemyMissiles;
            enemyProjectiles[4] = enemyBomblets;
            enemyProjectiles[5] = boss1Specials;
            enemyProjectiles[6] = boss2Specials;
            
            for (int i = 0; i < enemyProjectiles.Length; i++)
            {
                for (int j = 0; j < enemyProjectiles[i].Length; j++)
                {
                    gameObjects[ind] = enemyProjectiles[i][j];
                    ind++;
                }
            }

            // Wrecks, power-ups and versus players are created and linked one pool at a time and
            // take the last slots.
            for (int i = 0; i < deadHumvees.Length; i++)
            {
                deadHumvees[i] = new DeadHumvee();
                gameObjects[ind] = deadHumvees[i];
                ind++;
            }

            for (int i = 0; i < deadEnemyHelicopters.Length; i++)
            {
                deadEnemyHelicopters[i] = new DeadEnemyHelicopter();
                gameObjects[ind] = deadEnemyHelicopters[i];
                ind++;
            }

            for (int i = 0; i < deadPlanes.Length; i++)
            {
                deadPlanes[i] = new DeadPlane();
                gameObjects[ind] = deadPlanes[i];
                ind++;
            }

            for (int i = 0; i < deadBases.Length; i++)
            {
                deadBases[i] = new DeadBase();
                gameObjects[ind] = deadBases[i];
                ind++;
            }

            for (int i = 0; i < deadBosses.Length; i++)
            {
                deadBosses[i] = new DeadBoss();
                gameObjects[ind] = deadBosses[i];
                ind++;
            }
            
            for (int i = 0; i < powerUps.Length; i++)
            {
                powerUps[i] = new PowerUp();
                gameObjects[ind] = powerUps[i];
                ind++;
            }

            for (int i = 0; i < vsPlayers.Length; i++)
            {
                vsPlayers[i] = new PlayerVS(i);
                gameObjects[ind] = vsPlayers[i];
                ind++;
            }

            for (int i = 0; i < deadVsPlayers.Length; i++)
            {
                deadVsPlayers[i] = new DeadVsPlayer(i);
                gameObjects[ind] = deadVsPlayers[i];
                ind++;
            }
        }

        /// <summary>
        /// Linear scan for the lowest-index inactive slot, which is initialized and returned. When
        /// every slot is active the request is dropped and null comes back; callers such as Boss0's
        /// volleys ignore the result, so extra shots do not appear. The four overloads differ only
        /// in which Initialize overload they forward to.
        /// </summary>
        public static GameObject InitializeGameObject(GameObject[] objects, Vector2 position, float angle, Vector2 velocity)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].Active)
                {
                    objects[i].Initialize(position, angle, velocity);
                    return objects[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Speed form: forwards a scalar speed with the angle, as Boss0 and Boss1Special use it.
        /// </summary>
        public static GameObject InitializeGameObject(GameObject[] objects, Vector2 position, float angle, float speed)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].Active)
                {
                    objects[i].Initialize(position, angle, speed);
                    return objects[i];
                }
            }

            return null;
        }

        public static GameObject InitializeGameObject(GameObject[] objects, Vector2 position, float angle)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].Active)
                {
                    objects[i].Initialize(position, angle);
                    return objects[i];
                }
            }

            return null;
        }

        /// <summary>
        /// An empty array, like a full one, returns null.
        /// </summary>
        public static GameObject InitializeGameObject(GameObject[] objects, Vector2 position)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (!objects[i].Active)
                {
                    objects[i].Initialize(position);
                    return objects[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Activity is checked at each visit, so an object spawned during this pass is updated in
        /// the same frame only if its slot comes later. Bullets from Boss0, in the enemies range,
        /// update at once, while rockets from a Boss1Special wait until the next frame, since every
        /// enemyRockets slot precedes boss1Specials.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < gameObjects.Length; i++)
            {
                if (gameObjects[i].Active)
                    gameObjects[i].Update();
            }
        }

        public static void ClearAll()
        {
            // Deactivate is called on every slot, active or not.
            for (int i = 0; i < gameObjects.Length; i++)
                gameObjects[i].Deactivate();
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            // Scorches 0 to ScorchIndex − 1 of the current stage are drawn before any object, all
            // at layer depth 0.999.
            for (int i = 0; i < Game1.CurrentStage.ScorchIndex; i++)
            {
                Stage.Scorch scorch = Game1.CurrentStage.scorches[i];
                spriteBatch.Draw(EnemySpriteSheet, scorch.Position, ScorchSource, Color.White, scorch.Angle, ScorchOrigin, scorch.Scale, scorch.SpriteEffect, 0.999f);
            }

            // Objects are submitted in gameObjects order, skipping inactive ones.
            for (int i = 0; i < gameObjects.Length; i++)
            {
                if (gameObjects[i].Active)
                    gameObjects[i].Draw(spriteBatch);
            }
        }
    }
}
