/*
 * Clears the screen. On creation it plays the nuke sound, destroys every active enemy and enemy
 * projectile, and rumbles four controllers. It then draws a fading flash over the camera view for
 * 120 updates and deactivates itself.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace ChopperStormV1_5
{
    class PlayerArcadeBomb : GameObject
    {
        public int BombTimer;
        public int MaxBombTimer;

        public PlayerArcadeBomb()
            : base(Game1.WhitePixel, null)
        {
        }

        public override void InitializeEnd()
        {
            SoundManager.nukes.Play(Position, 0f, 1f);
            base.InitializeEnd();
            MaxBombTimer = 120;
            BombTimer = MaxBombTimer;
            for (int i = 0; i < GameObjectManager.enemies.Length; i++)
            {
                for (int j = 0; j < GameObjectManager.enemies[i].Length; j++)
                {
                    if (GameObjectManager.enemies[i][j].Active)
                    {
                        // Flagged before Destroy so the enemy already carries the mark while it is
                        // being destroyed.
                        GameObjectManager.enemies[i][j].ArcadeBombed = true;
                        GameObjectManager.enemies[i][j].Destroy();
                    }
                }
            }

            for (int i = 0; i < GameObjectManager.enemyProjectiles.Length; i++)
            {
                for (int j = 0; j < GameObjectManager.enemyProjectiles[i].Length; j++)
                {
                    if (GameObjectManager.enemyProjectiles[i][j].Active)
                        GameObjectManager.enemyProjectiles[i][j].Destroy();
                }
            }

            for (int i = 0; i < 4; i++)
            {
                // One call per controller index 0–3.
                VibrationManager.Vibrate(i, 0, 1, 1, -0.005f, -0.005f);
            }
        }

        public override void Update()
        {
            // The update that finds the timer at 0, after 120 decrements, deactivates the bomb;
            // the decrement still runs on that update.
            if (BombTimer == 0)
                Deactivate();

            BombTimer--;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Covers the camera view, rounded outward with one extra pixel. For the remaining
            // fraction t, the red, green and blue channels are t, t² and t³, so the flash turns
            // from white toward red as it fades; at t = 0.5 it is (0.5, 0.25, 0.125).
            spriteBatch.Draw(Sprite, new Rectangle(
                (int)Math.Floor(Camera.Position.X - Camera.HalfViewWidth),
                (int)Math.Floor(Camera.Position.Y - Camera.HalfViewHeight),
                (int)Math.Ceiling(Camera.ViewWidth + 1),
                (int)Math.Ceiling(Camera.ViewHeight + 1)),
                new Color((float)BombTimer / MaxBombTimer, (float)Math.Pow((float)BombTimer / MaxBombTimer, 2),
                    (float)Math.Pow((float)BombTimer / MaxBombTimer, 3), BombTimer / MaxBombTimer));
        }
    }
}
