/*
 * Scripts the first boss's four attacks on top of the shared Boss timers. AttackEvent starts an
 * attack and arms its sub-timer and step counter, and SubAttackEvent reads AttackSubCount[attack]
 * to run the later steps until SelectNextAttack hands control on. Attacks 0, 1 and 3 repeat
 * volleys a fixed number of times, and attack 2 is a staged charge. UpdateMotion works with the
 * Charging and ChargeAiming flags: while either is set the base motion is skipped, so the boss
 * either turns in place toward Target or coasts on the acceleration that Charge set.
 */
using System;
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class Boss0 : Boss
    {
        private bool Charging;
        private bool ChargeAiming;
        private float RingAngle;

        public Boss0() : base(new Rectangle(0, 0, 225, 186), 0)
        {
            // All six per-attack arrays are indexed by attack number 0 to 3, the same value passed
            // to AttackEvent and SubAttackEvent; attack 3 warms up for 20 and cools down for 60,
            // the others use 30 and 15.
            AttackMainTimers = new int[4];
            AttackSubTimers = new int[4];
            AttackCount = new int[4];
            AttackSubCount = new int[4];
            AttackWarmupTime = new int[] { 30, 30, 30, 20 };
            AttackCooldownTime = new int[] { 15, 15, 15, 60 };
        }

        public override void InitializeEnd()
        {
            // Both flags are cleared on reinitialize so a reused boss does not start turned toward
            // the target or mid-charge.
            ChargeAiming = false;
            Charging = false;
            base.InitializeEnd();
        }

        public override void UpdateMotion()
        {
            if (ChargeAiming)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Angle, MathHelper.ToRadians(2.5f));

            if (!Charging && !ChargeAiming)
                base.UpdateMotion();

            // After a finished charge the count stays at 2 until AttackEvent(2) resets it, so this
            // shortcut does not fire then. While aiming, heading within 130 units of an edge runs
            // the alignment check at once instead of waiting for the sub-timer.
            if (!Charging && AttackSubCount[2] == 0 && MovingOutside(130))
                SubAttackEvent(2);
        }

        private bool MovingOutside(int edgeDistance)
        {
            // True when within edgeDistance of a room edge and moving toward it. With RoomWidth
            // 1280 and distance 130, X = 1200 with positive X velocity qualifies (1200 > 1150),
            // but the same X moving left does not.
            if (Position.Y > Game1.CurrentStage.RoomHeight - edgeDistance && Velocity.Y > 0 ||
                Position.Y < edgeDistance && Velocity.Y < 0 ||
                Position.X > Game1.CurrentStage.RoomWidth - edgeDistance && Velocity.X > 0 ||
                Position.X < edgeDistance && Velocity.X < 0)
                return true;
            else
                return false;
        }

        public override void AttackEvent(int attack)
        {
            base.AttackEvent(attack);

            switch (attack)
            {
                case 0:
                    // One random rotation is kept for all five rings of this attack, since
                    // SubAttackEvent fires again without changing RingAngle.
                    RingAngle = Game1.RandomBetween(0, MathHelper.TwoPi);
                    ShootRing();
                    AttackSubTimers[0] = 6;
                    // The count starts at 1 for the ring just fired, and SubAttackEvent ends the
                    // attack when it reaches 5, so five rings go out 6 apart.
                    AttackSubCount[0] = 1;
                    break;
                case 1:
                    ShootRockets();
                    AttackSubTimers[1] = 35;
                    // Same scheme: the first volley counts as 1 and the fourth ends the attack, 35
                    // apart.
                    AttackSubCount[1] = 1;
                    break;
                case 2:
                    ChargeAim();
                    // Friction slows the boss while it turns to aim; Charge sets it back to 0.
                    Friction = 0.05f;
                    AttackSubTimers[2] = 15;
                    // Step 0 is the alignment check in SubAttackEvent.
                    AttackSubCount[2] = 0;
                    break;
                case 3:
                    // Nothing fires yet; both special volleys come from SubAttackEvent.
                    AttackSubTimers[3] = 30;
                    AttackSubCount[3] = 0;
                    break;
            }
        }

        public override void SubAttackEvent(int attack)
        {
            base.SubAttackEvent(attack);

            switch (attack)
            {
                case 0:
                    ShootRing();
                    AttackSubCount[0]++;
                    if (AttackSubCount[0] == 5)
                        SelectNextAttack(0);
                    else
                        AttackSubTimers[0] = 6;
                    break;
                case 1:
                    ShootRockets();
                    AttackSubCount[1]++;
                    if (AttackSubCount[1] == 4)
                        SelectNextAttack(1);
                    else
                        AttackSubTimers[1] = 35;
                    break;
                case 2:
                    switch (AttackSubCount[2])
                    {
                        case 0:
                            // Charges only once the heading is within 1° of the target direction;
                            // otherwise it checks again after one timer step.
                            if (Math.Abs(Game1.AngleDifference(Game1.VectorToAngle(Target.Position - Position), Angle)) < MathHelper.ToRadians(1))
                            {
                                Charge();
                                AttackSubCount[2]++;
                                AttackSubTimers[2] = 30;
                            }
                            else
                                AttackSubTimers[2] = 1;
                            break;
                        case 1:
                            // Step 1 ends the thrust after 30 and lets the boss coast down under
                            // friction 0.02 for 45 more.
                            Acceleration = Vector2.Zero;
                            Friction = 0.02f;
                            AttackSubCount[2]++;
                            AttackSubTimers[2] = 45;
                            break;
                        case 2:
                            // Step 2 clears Charging, which lets base.UpdateMotion run again, and
                            // leaves the count at 2.
                            Friction = 0;
                            Charging = false;
                            SelectNextAttack(2);
                            break;
                    }
                    break;
                case 3:
                    ShootSpecial();
                    AttackSubCount[3]++;
                    // Two volleys in all: count 1 re-arms for 15, and count 2 ends the attack.
                    if (AttackSubCount[3] == 2)
                        SelectNextAttack(3);
                    else
                        AttackSubTimers[3] = 15;
                    break;
            }
        }

        private void ShootRing()
        {
            for (int i = 0; i < 16; i++)
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, Position, RingAngle + i * MathHelper.TwoPi / 16, 12);
        }

        private void ShootRockets()
        {
            for (int i = 0; i < 3; i++)
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, GunAngle + MathHelper.ToRadians(-22.5f + 22.5f * i), 10);
        }

        private void ChargeAim()
        {
            ChargeAiming = true;
        }

        private void Charge()
        {
            Friction = 0;
            ChargeAiming = false;
            // Constant acceleration of 0.1 along the current heading, which stopped turning when
            // ChargeAiming was cleared.
            Acceleration = Game1.AngleToVector(0.1f, Angle);
            Charging = true;
        }

        private void ShootSpecial()
        {
            SoundManager.cannons.Play(Position, 0, 0.5f);
            // A start between 0 and π/2 is enough because the four shots repeat every 90°.
            float startAngle = Game1.RandomBetween(0, MathHelper.PiOver2);
            for (int i = 0; i < 4; i++)
                GameObjectManager.InitializeGameObject(GameObjectManager.boss2Specials, Position, startAngle + MathHelper.PiOver2 * i, 12);
        }
    }
}
