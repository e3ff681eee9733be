/*
 * Base for enemy shots: each Update moves the object through the base class, checks it against the
 * four co-op player slots and the four versus player slots, and deactivates it once it is outside
 * the view. Hits go to the virtual Collide and CollideVsPlayer, which by default only destroy the
 * projectile.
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
    class EnemyProjectile : GameObject
    {
        /// <summary>
        /// Index of the versus player that fired this, skipped in the versus loop; -1 is the
        /// default.
        /// </summary>
        public int VsPlayerIndex = -1;

        public EnemyProjectile(Texture2D texture, Rectangle sourceRectangle)
            : base(texture, sourceRectangle) { }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // Set after the base call so it overrides whatever depth the base assigned.
            LayerDepth = 0.0f;
        }

        public override void Update()
        {
            base.Update();

            CheckForCollisions();

            if (OutsideView(true))
                Deactivate();
        }
        private void CheckForCollisions()
        {
            for (int i = 0; i < 4; i++)
            {
                // Active is rechecked for each slot, so once a hit leaves the projectile inactive
                // no later player is hit.
                if (Active && GameObjectManager.players[i].Active && !GameObjectManager.players[i].Invincible)
                {
                    if (BoundingBox.Intersects(GameObjectManager.players[i].BoundingBox))
                    {
                        if (IntersectPixels(GameObjectManager.players[i]))
                            Collide(i);
                    }
                }
            }
            for (int i = 0; i < 4; i++)
            {
                if (Active && GameObjectManager.vsPlayers[i].Active && !GameObjectManager.vsPlayers[i].Invincible &&
                    GameObjectManager.vsPlayers[i].playerIndex != VsPlayerIndex)
                {
                    if (BoundingBox.Intersects(GameObjectManager.vsPlayers[i].BoundingBox))
                    {
                        if (IntersectPixels(GameObjectManager.vsPlayers[i]))
                            CollideVsPlayer(i);
                    }
                }
            }
        }
        public virtual void Collide(int playerIndex)
        {
            Destroy();
        }
        public virtual void CollideVsPlayer(int playerIndex)
        {
            Destroy();
        }
    }
}
