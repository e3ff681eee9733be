using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    /// <summary>
    /// A player's shot. PlayerWeapon.Shoot stamps the firing player, Power and ExplosionRadius on
    /// it after it spawns; it is put away once it leaves the view.
    /// </summary>
    class PlayerProjectile : GameObject
    {
        public int playerIndex;
        public float Power;
        /// <summary>
        /// 0 for direct-hit shots; above 0 the shot does no direct damage and hurts through
        /// CreateExplosion instead.
        /// </summary>
        public float ExplosionRadius;

        public PlayerProjectile(Texture2D texture, Rectangle? sourceRectangle)
            : base(texture, sourceRectangle) { }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            LayerDepth = 0.1f;
        }

        public override void Update()
        {
            base.Update();

            if (OutsideView(true))
                Deactivate();
        }

        /// <summary>
        /// Damages every active enemy whose box lies within radius of the blast: power on the
        /// blast's own layer (ground when grounded, else air) and otherLayerPower on the other.
        /// </summary>
        public void CreateExplosion(Vector2 position, float radius, float power, float otherLayerPower, bool grounded)
        {
            Enemy.CreateExplosionEffect(position, Math.Max(radius / 64f, 0.25f), 30, grounded ? 0.85f : 0.45f);

            for (int i = 0; i < GameObjectManager.enemies.Length; i++)
            {
                for (int j = 0; j < GameObjectManager.enemies[i].Length; j++)
                {
                    Enemy enemy = GameObjectManager.enemies[i][j];
                    if (enemy.Active)
                    {
                        Vector2 nearest = Vector2.Clamp(position, new Vector2(enemy.BoundingBox.Left, enemy.BoundingBox.Top), new Vector2(enemy.BoundingBox.Right, enemy.BoundingBox.Bottom));
                        if (Vector2.Distance(position, nearest) <= radius)
                            enemy.Damage(enemy.Grounded == grounded ? power : otherLayerPower);
                    }
                }
            }
        }
    }
}
