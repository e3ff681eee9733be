/*
 * Runs the second boss's four attacks as bursts of volleys. AttackEvent fires the first volley of
 * attack 0–3, primes that attack's sub-timer and sets its sub-count to 1. Each later
 * SubAttackEvent fires again and counts the volley, then either reloads the same sub-timer or
 * calls SelectNextAttack once the attack's total is reached. The bullet spiral and the rocket ring
 * share PatternAngle, and the spiral's turn direction carries over between attacks in
 * PatternAngleMultiplier.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class Boss2 : Boss
    {
        /// <summary>
        /// Base direction, in radians, of the current bullet spiral or rocket ring; ShootBullets
        /// keeps it wrapped to -π..π.
        /// </summary>
        float PatternAngle;
        /// <summary>
        /// Sign of the spiral's turn, +1 or -1. It is only ever flipped, never reset.
        /// </summary>
        float PatternAngleMultiplier = 1;

        public Boss2()
            : base(new Rectangle(0, 256, 225, 186), 2)
        {
            AttackMainTimers = new int[4];
            AttackSubTimers = new int[4];
            AttackCount = new int[4];
            AttackSubCount = new int[4];

            // Warmup and cooldown lengths per attack, indexed by attack number like the four timer
            // arrays above.
            AttackWarmupTime = new int[] { 30, 45, 30, 30 };
            AttackCooldownTime = new int[] { 15, 10, 30, 65 };
        }

        public override void AttackEvent(int attack)
        {
            base.AttackEvent(attack);
            switch (attack)
            {
                case 0:
                    // Each new spiral has an even chance of reversing its turn and starts at a
                    // random angle.
                    if (Game1.random.Next(2) == 0)
                        PatternAngleMultiplier *= -1;
                    PatternAngle = Game1.RandomBetween(0f, (float)Math.PI * 2);
                    ShootBullets();
                    // This volley counts as the first, so the spiral has 40 volleys in all, four
                    // sub-timer ticks apart.
                    AttackSubTimers[0] = 4;
                    AttackSubCount[0] = 1;
                    break;
                case 1:
                    ShootShells();
                    AttackSubTimers[1] = 10;
                    AttackSubCount[1] = 1;
                    break;
                case 2:
                    PatternAngle = Game1.RandomBetween(0f, (float)Math.PI * 2);
                    ShootRockets();
                    AttackSubTimers[2] = 30;
                    AttackSubCount[2] = 1;
                    break;
                case 3:
                    ShootSpecial();
                    AttackSubTimers[3] = 36;
                    AttackSubCount[3] = 1;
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
                    // Reaching the limit ends the attack instead of reloading the timer. Counting
                    // the opening volley from AttackEvent, this gives 40 spiral volleys, 12
                    // shells, 3 rocket rings or 4 specials.
                    if (AttackSubCount[0] == 40)
                        SelectNextAttack(0);
                    else
                        AttackSubTimers[0] = 4;
                    break;
                case 1:
                    ShootShells();

                    AttackSubCount[1]++;
                    if (AttackSubCount[1] == 12)
                        SelectNextAttack(1);
                    else
                        AttackSubTimers[1] = 10;
                    break;
                case 2:
                    ShootRockets();

                    AttackSubCount[2]++;
                    if (AttackSubCount[2] == 3)
                        SelectNextAttack(2);
                    else
                        AttackSubTimers[2] = 30;
                    break;
                case 3:
                    ShootSpecial();

                    AttackSubCount[3]++;
                    if (AttackSubCount[3] == 4)
                        SelectNextAttack(3);
                    else
                        AttackSubTimers[3] = 36;
                    break;
            }
        }

        private void ShootBullets()
        {
            // Four arms 90 degrees apart, each getting three shots that differ only in the last
            // argument: 11, 10.5 and 10.
            for (int i = 0; i < 4; i++)
            {
                float a = PatternAngle + i * (float)Math.PI / 2f;

                GameObjectManager.InitializeGameObject(
                    GameObjectManager.enemyBullets, Position,
                    a, 11);
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.enemyBullets, Position,
                    a, 10.5f);
                GameObjectManager.InitializeGameObject(
                    GameObjectManager.enemyBullets, Position,
                    a, 10);
            }

            // After each volley the pattern turns 19.3051 degrees in the current direction. Over
            // 40 volleys that is about 772 degrees, just over two full turns.
            PatternAngle += PatternAngleMultiplier * MathHelper.ToRadians(19.3051f);
            PatternAngle = MathHelper.WrapAngle(PatternAngle);
        }

        private void ShootShells()
        {
            GameObjectManager.InitializeGameObject(
                GameObjectManager.enemyShells, Position,
                GunAngle + MathHelper.ToRadians(Game1.RandomBetween(-10, 10)), 17);
        }

        private void ShootRockets()
        {
            // Each ring draws a fresh random start angle, replacing the one set in AttackEvent
            // case 2.
            PatternAngle = Game1.RandomBetween(0f, (float)Math.PI * 2);
            for (int i = 0; i < 8; i++)
            {
                // Eight directions 45 degrees apart, with three rockets each, make 24 rockets per
                // ring.
                float a = PatternAngle + i * (float)Math.PI * 2 / 8f;

                for (int j = 0; j < 3; j++)
                {
                    // A rocket spawns 60 units out along a - changeAngle but heads along a +
                    // changeAngle, so the outer two cross the centre line. For j = 0 it starts at
                    // a + 35 degrees and heads along a - 35.
                    float changeAngle = MathHelper.ToRadians(-35 + 35 * j);

                    GameObjectManager.InitializeGameObject(
                    GameObjectManager.enemyRockets, Position + Game1.AngleToVector(60, a - changeAngle),
                    a + changeAngle, 9);
                }
            }
        }

        private void ShootSpecial()
        {
            SoundManager.cannons.Play(Position, 0, 0.5f);
            GameObjectManager.InitializeGameObject(
                GameObjectManager.boss2Specials, Position,
                GunAngle, 14.5f);
        }
    }
}
