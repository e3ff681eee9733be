/*
 * The third boss has four attacks, indexed 0 to 3: rotating bullet bursts, narrowing rocket fans,
 * four-way homing missiles, and four-way cannon shots. Each attack's first shot happens in
 * AttackEvent. Attacks 0 and 1 repeat through SubAttackEvent on their sub timers until a set
 * count, and then call SelectNextAttack. Attacks 2 and 3 call it right after their first shot.
 * PatternAngle is shared state: for attack 0 it is the burst rotation, and for attack 1 it is the
 * fan width, so each of these attacks sets it on start.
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
    class Boss3 : Boss
    {
        float PatternAngle;
        public Boss3() : base(new Rectangle(256, 256, 225, 186), 3)
        {
            AttackMainTimers = new int[4];
            AttackSubTimers = new int[4];
            AttackCount = new int[4];
            AttackSubCount = new int[4];
            // Warmup and cooldown are in frames, by attack index. Warmup delays an attack once it
            // is chosen, and cooldown is added after it finishes.
            AttackWarmupTime = new int[]{ 30, 30, 60, 60 };
            AttackCooldownTime = new int[]{ 15, 15, 15, 80 };
            
        }
        public override void AttackEvent(int attack)
        {
            base.AttackEvent(attack);
            switch(attack)
            {
                // Random starting rotation, then six more bursts 20 frames apart through
                // SubAttackEvent, for seven bursts in all.
                case 0: // bullet spiral pattern
                    PatternAngle = Game1.RandomBetween(0f, MathHelper.TwoPi);
                    ShootBullets();
                    AttackSubTimers[0] = 20;
                    AttackSubCount[0] = 1;
                    break;
                // The fan starts 90 degrees wide and narrows by 30 degrees per volley over six
                // volleys: 90, 60, 30, 0, -30 and -60.
                case 1: // 6 waves of aimed rockets
                    PatternAngle = MathHelper.ToRadians(90f);
                    ShootRockets();
                    AttackSubTimers[1] = 15; // multiple shots
                    AttackSubCount[1] = 1;
                    break;
                case 2: // 4 missiles in a cross
                    ShootMissiles();
                    SelectNextAttack(2);
                    break;
                case 3: // 4 cannon shots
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
                    // The first burst came from AttackEvent with the count at 1, so reaching 7
                    // means seven bursts have been fired.
                    if (AttackSubCount[0] == 7)
                    {
                        SelectNextAttack(0);
                    }
                    else
                    {
                        AttackSubTimers[0] = 20;
                        // After bursts 2, 4 and 6, the rotation is re-randomized. Between those,
                        // ShootBullets' own 45-degree step carries over.
                        if (AttackSubCount[0] % 2 == 0)
                            PatternAngle = Game1.RandomBetween(0f, MathHelper.TwoPi);
                    }
                    break;
                case 1:
                    ShootRockets();
                    AttackSubCount[1]++;
                    if (AttackSubCount[1] == 6)
                        SelectNextAttack(1);
                    else
                        AttackSubTimers[1] = 15;
                    break;
                case 2:
                    ShootMissiles();
                    AttackSubCount[2]++;
                    if (AttackSubCount[2] == 2)
                        SelectNextAttack(2);
                    else
                        AttackSubTimers[2] = 30;
                    break;
                case 3:
                    ShootSpecial();
                    AttackSubCount[3]++;
                    if (AttackSubCount[3] == 2)
                        SelectNextAttack(3);
                    else
                        AttackSubTimers[3] = 15;
                    break;
            }
        }
        void ShootBullets()
        {
            // Four arms at 90-degree spacing, each with five pairs of bullets and the second
            // bullet of each pair 20 units further along its heading. The central pair flies at
            // speed 12, the ±6-degree pairs (offset 20 sideways) at 10, and the ±12-degree pairs
            // (set back 20 and 40 sideways) at 8. That is 40 bullets per burst.
            for (int j = 0; j < 4; j++)
            {
                float offsetAngle = PatternAngle + j * MathHelper.TwoPi / 4f;
                Vector2 position = Position + Game1.RelativePosition(20f,0f, offsetAngle);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position, offsetAngle, 12f);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position + Game1.RelativePosition(20f,0f, offsetAngle), offsetAngle, 12f);
                position = Position + Game1.RelativePosition(0f, 20f, offsetAngle);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position, offsetAngle + MathHelper.ToRadians(6f), 10f);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position + Game1.RelativePosition(20f, 0f, offsetAngle + MathHelper.ToRadians(6f)), offsetAngle + MathHelper.ToRadians(6f), 10f);
                position = Position + Game1.RelativePosition(0f, -20f, offsetAngle);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position, offsetAngle + MathHelper.ToRadians(-6f), 10f);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position + Game1.RelativePosition(20f, 0f, offsetAngle + MathHelper.ToRadians(-6f)), offsetAngle + MathHelper.ToRadians(-6f), 10f);
                position = Position + Game1.RelativePosition(-20f, 40f, offsetAngle);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position, offsetAngle + MathHelper.ToRadians(12f), 8f);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position + Game1.RelativePosition(20f, 0f, offsetAngle + MathHelper.ToRadians(12f)), offsetAngle + MathHelper.ToRadians(12f), 8f);
                position = Position + Game1.RelativePosition(-20f, -40f, offsetAngle);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position, offsetAngle + MathHelper.ToRadians(-12f), 8f);
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyBullets, position + Game1.RelativePosition(20f, 0f, offsetAngle + MathHelper.ToRadians(-12f)), offsetAngle + MathHelper.ToRadians(-12f), 8f);
            }
            PatternAngle += MathHelper.ToRadians(45f);
            // Wrapped into the range -pi to pi so repeated bursts keep the angle bounded.
            PatternAngle = MathHelper.WrapAngle(PatternAngle);
        }
        void ShootRockets()
        {
            for(int i = 0; i < 3; i++)
            {
                // The fan is GunAngle - P/2, GunAngle and GunAngle + P/2. When the width is within
                // 5 degrees of zero, only the middle rocket fires, so three rockets don't stack on
                // one line. At -30 and -60 the fan is the mirror image of 30 and 60.
                if(i == 1 || Math.Abs(PatternAngle) > MathHelper.ToRadians(5f))
                    GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, GunAngle - 0.5f * PatternAngle + i * 0.5f * PatternAngle, 12f);
            }
            PatternAngle -= MathHelper.ToRadians(30f);
        }
        void ShootMissiles()
        {
            // A random overall rotation, then four missiles at 90-degree spacing with speed 5,
            // each given the boss's target.
            float angleOffset = Game1.RandomBetween(0f, MathHelper.TwoPi);
            for (int i = 0; i < 4; i++)
            {
                EnemyMissile gameObject = (EnemyMissile)GameObjectManager.InitializeGameObject(GameObjectManager.enemyMissiles,
                    Position, angleOffset + i * MathHelper.PiOver2, 5f);
                gameObject.Target = Target;
            }
        }
        void ShootSpecial()
        {
            SoundManager.cannons.Play(Position, 0f, 0.5f);
            // A random offset within a quarter turn is enough, because the four shots are 90
            // degrees apart and cover the full circle.
            float angleOffset = Game1.RandomBetween(0f, (float)Math.PI / 2f);
            for (int i = 0; i < 4; i++)
                GameObjectManager.InitializeGameObject(GameObjectManager.boss1Specials, Position, angleOffset + ((float)Math.PI / 2f) * i, 12f);
        }
    }
}
