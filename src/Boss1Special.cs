/*
 * Enemy projectile that, while active, launches a pair of speed-7 rockets at right angles to its
 * heading every 15 updates, and deals 500 damage to a player it collides with.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class Boss1Special : EnemyProjectile
    {
        private int ShotTimer;
        private int ShotTime = 15;

        public Boss1Special() : base(GameObjectManager.EnemySpriteSheet, new Rectangle(448, 0, 46, 23)) { }

        public override void InitializeEnd()
        {
            // Random.Next(15) gives 0 to 14, so the first pair comes after 1 to 15 updates,
            // staggering specials launched together.
            ShotTimer = 1 + Game1.random.Next(ShotTime);
            base.InitializeEnd();
        }

        public override void Update()
        {
            base.Update();

            ShotTimer--;

            if (ShotTimer == 0)
            {
                ShotTimer = ShotTime;
                // Only the first rocket of each pair is created with Silent set.
                EnemyRocket.Silent = true;
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, Angle + MathHelper.PiOver2, 7);
                EnemyRocket.Silent = false;
                GameObjectManager.InitializeGameObject(GameObjectManager.enemyRockets, Position, Angle - MathHelper.PiOver2, 7);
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
