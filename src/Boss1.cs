/*
 * Drives a boss through four attacks that the base Boss class runs by index: 0 machine gun, 1
 * rocket sweep, 2 missiles, 3 special. AttackEvent opens an attack, then either arms its sub-timer
 * or ends it at once with SelectNextAttack. SubAttackEvent fires each repeat and counts shots
 * until the attack's quota is reached. Shots are spawned from GameObjectManager pools at the
 * boss's Position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Second boss, with four attacks: machine gun, rocket sweep, missiles and special.
    /// </summary>
    class Boss1 : Boss
    {
        /// <summary>
        /// Heading of the next rocket; each rocket shot moves it on by 15 degrees.
        /// </summary>
        private float RocketAngle;
        /// <summary>
        /// Sign of the sweep direction, kept between attacks, so a flip reverses the previous
        /// direction rather than choosing a fixed one.
        /// </summary>
        private float RocketAngleMultiplier = 1.0f;
        public Boss1()
            : base(new Rectangle(256, 0, 225, 186), 1)
        {
            // Every timer and count array needs one slot per attack index 0 to 3, hence length 4
            // in each.
            AttackMainTimers = new int[4]; //Important
            AttackSubTimers = new int[4];
            AttackCount = new int[4];
            AttackSubCount = new int[4];
            AttackWarmupTime = new int[] { 30, 30, 30, 30 };
            // The missile attack gets a cooldown of 90; the other three get 15.
            AttackCooldownTime = new int[] { 15, 15, 90, 15 };
        }
        public override void AttackEvent(int attack)
        {
            base.AttackEvent(attack);
            switch (attack)
            {
                case 0: //Machine gun
                    ShootBullets();
                    // The opening volley counts as shot 1; with the repeats in SubAttackEvent the
                    // gun fires 8 volleys of seven bullets, 6 apart.
                    AttackSubTimers[0] = 6;
                    AttackSubCount[0] = 1;
                    break;
                case 1: //Rockets
                    // The sweep starts at a random angle between 0 and a quarter turn.
                    RocketAngle = Game1.RandomBetween(0, MathHelper.PiOver2);
                    if (Game1.random.Next(2) == 0)
                        RocketAngleMultiplier *= -1;
                    ShootRockets();
                    AttackSubTimers[1] = 1;
                    AttackSubCount[1] = 1;
                    break;
                case 2: //Missile
                    ShootMissiles();
                    SelectNextAttack(2);
                    break;
                case 3: //Special
                    ShootSpecial();
                    SelectNextAttack(3);
                    break;
            }
        }
        public override void SubAttackEvent(int attack)
        {
            base.SubAttackEvent(attack);
            switch (attack)
            {
                case 0:
                    ShootBullets();
                    AttackSubCount[0]++;
                    if (AttackSubCount[0] == 8)
                        SelectNextAttack(0);
                    else
                        AttackSubTimers[0] = 6;
                    break;
                case 1:
                    ShootRockets();
                    AttackSubCount[1]++;
                    // 24 rockets 15 degrees apart span 23 * 15 = 345 degrees, nearly a full
                    // circle.
                    if (AttackSubCount[1] == 24)
                        SelectNextAttack(1);
                    else
                        AttackSubTimers[1] = 1;
                    break;
                case 2:
                    ShootMissiles();
                    SelectNextAttack(2);
                    break;
                case 3:
                    ShootSpecial();
                    AttackSubCount[3]++;
                    // The special ends once its count reaches 2; until then it refires after 15.
                    if (AttackSubCount[3] == 2)
                        SelectNextAttack(3);
                    else
                        AttackSubTimers[3] = 15;
                    break;
            }
        }

        private void ShootBullets()
        {
            // Seven bullets form a chevron: one at the front at offset 30 with last argument 12,
            // then mirrored pairs further back and wider whose last argument drops to 11, 10 and
            // 9.
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(30, 0, GunAngle), GunAngle, 12);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(10, 20, GunAngle), GunAngle, 11);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(10, -20, GunAngle), GunAngle, 11);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(-10, 40, GunAngle), GunAngle, 10);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(-10, -40, GunAngle), GunAngle, 10);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(-30, 60, GunAngle), GunAngle, 9);
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position + Game1.RelativePosition(-30, -60, GunAngle), GunAngle, 9);
        }
        private void ShootRockets()
        {
            GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, RocketAngle, 8);
            RocketAngle += RocketAngleMultiplier * MathHelper.ToRadians(15);
            // WrapAngle keeps the heading within -π to π as the sweep keeps turning it.
            RocketAngle = MathHelper.WrapAngle(RocketAngle);
        }
        private void ShootMissiles()
        {
            // Four missiles at right angles to each other, with the whole cross turned by one
            // random angle; each is given the boss's Target.
            float angle = Game1.RandomBetween(0, MathHelper.TwoPi);
            for (int i = 0; i < 4; i++)
            {
                EnemyMissile missile = (EnemyMissile)GameObjectManager.InitializeGameObject(GameObjectManager.enemyMissiles, Position, angle + i * MathHelper.PiOver2, 5);
                missile.Target = Target;
            }
        }
        private void ShootSpecial()
        {
            SoundManager.cannons.Play(Position, 0.0f, 0.5f);
            GameObjectManager.InitializeGameObject(GameObjectManager.boss1Specials, Position, GunAngle, 8);
        }
    }
}
