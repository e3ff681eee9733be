/*
 * A full-screen flash that brightens by 1 per update until Whiteness reaches 255. It then turns
 * fully opaque and fades by 2 per update until it destroys itself. On every update while it runs,
 * it shakes the camera, deactivates all active enemy projectiles, damages active enemies, vibrates
 * all four controllers and damages active players.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class PlayerNuke : GameObject
    {
        private int Whiteness;
        private int Opacity;

        public PlayerNuke()
            : base(Game1.WhitePixel, null)
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            Whiteness	= 0;
            Opacity		= 0;
        }

        public override void Update()
        {
            base.Update();

            // The rise takes 255 updates. The fall from 255 in steps of 2 reaches -1 after 128
            // updates.
            if (Opacity == 255)
            {
                Whiteness -= 2;

                if (Whiteness <= 0)
                    Destroy();
            }
            else
            {
                if (Whiteness < 255)
                {
                    Whiteness++;

                    if (Whiteness == 255)
                        Opacity = 255;
                }
            }

            // The shake distance is random between 0 and Whiteness in a random direction, so the
            // shake follows the brightness of the flash.
            Camera.Offset = Game1.AngleToVector(Game1.RandomBetween(0, Whiteness), Game1.RandomBetween(0, MathHelper.TwoPi));

            for (int i = 0; i < GameObjectManager.enemyProjectiles.GetLength(0); i++)
                for (int j = 0; j < GameObjectManager.enemyProjectiles[i].Length; j++)
                {
                    if (GameObjectManager.enemyProjectiles[i][j].Active == true)
                        GameObjectManager.enemyProjectiles[i][j].Deactivate();
                }

            for (int i = 0; i < GameObjectManager.enemies.GetLength(0); i++)
                for (int j = 0; j < GameObjectManager.enemies[i].Length; j++)
                {
                    if (GameObjectManager.enemies[i][j].Active == true)
                    {
                        // EnemyBase instances take 500 damage each update, and other enemies take
                        // 100.
                        if (GameObjectManager.enemies[i][j] is EnemyBase)
                            GameObjectManager.enemies[i][j].Damage(500);
                        else
                            GameObjectManager.enemies[i][j].Damage(100);
                    }
                }

            for (int i = 0; i < 4; i++)
            {
                // Rumble strength is 0.02 scaled by Whiteness over 255, so it never exceeds 0.02.
                VibrationManager.Vibrate(i, 50, .02f * Whiteness / 255, .02f * Whiteness / 255, 0, 0);

                if (GameObjectManager.players[i].Active == true)
                    GameObjectManager.players[i].Damage(20);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void Deactivate()
        {
            // The shake offset is cleared here so the camera does not stay displaced after the
            // flash ends.
            Camera.Offset = Vector2.Zero;
            base.Deactivate();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The quad covers the camera view plus 10 units on each side and moves with the shake
            // offset. Its grey level is Whiteness and its alpha is Opacity.
            spriteBatch.Draw(Sprite, new Rectangle((int)(Camera.Position.X + Camera.Offset.X - 0.5f * Camera.ViewWidth - 10), (int)(Camera.Position.Y + Camera.Offset.Y - 0.5f * Camera.ViewHeight - 10), (int)Camera.ViewWidth + 20, (int)Camera.ViewHeight + 20), new Color(Whiteness, Whiteness, Whiteness, Opacity));
        }
    }
}
