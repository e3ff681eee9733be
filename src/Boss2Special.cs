/*
 * An enemy projectile that counts down after initialization, then bursts into a ring of twelve
 * enemy rockets at its position and destroys itself. A player it touches takes 500 damage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class Boss2Special : EnemyProjectile
    {
        private int ShotTimer;

        public Boss2Special()
            : base(GameObjectManager.EnemySpriteSheet, new Rectangle(480, 64, 32, 32))
        {
        }

        public override void InitializeEnd()
        {
            // The burst happens on the 40th Update, because the counter is decremented before it
            // is compared with zero.
            ShotTimer	= 40;
            Friction	= 0.2f;
            base.InitializeEnd();
        }

        public override void Update()
        {
            base.Update();
            ShotTimer--;

            if (ShotTimer == 0)
            {
                float firstAngle = Game1.RandomBetween(0, MathHelper.TwoPi);

                // Silent is raised only while the ring spawns, and one rockets sound and one
                // explosion sound cover the whole burst.
                EnemyRocket.Silent = true;
                for (int i = 0; i < 12; i++)
                {
                    // Rockets are spaced TwoPi/12 (30 degrees) apart from a random start. A start
                    // of 0.2 rad gives 0.2, 0.72, 1.25 and so on.
                    GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, firstAngle + MathHelper.TwoPi * i / 12, 9);
                }
                SoundManager.AddSound(SoundManager.rockets, Position.X);
                SoundManager.AddSound(SoundManager.bombletExplosions, Position.X);
                EnemyRocket.Silent = false;

                Destroy();
            }
        }

        public override void Collide(int playerIndex)
        {
            SoundManager.cannonHits.Play(Position, 0, 1);
            base.Collide(playerIndex);
            GameObjectManager.players[playerIndex].Damage(500);
        }
    }
}
