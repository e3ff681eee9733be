/*
 * A player bomb that slows under friction and shrinks each update. When destroyed it either
 * explodes at its position or launches the shared player nuke.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PlayerBomb: PlayerProjectile
    {
        /// <summary>
        /// Subtracted from both scale axes every update. The bomb is destroyed once its X scale
        /// drops under 0.5, so a bomb starting at scale 1.0 lasts about 50 updates.
        /// </summary>
        Vector2 ScaleRate = new Vector2(-1.0f/100.0f);
        public PlayerBomb()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(256, 224, 30, 11))
        {

        }
        public override void InitializeEnd()
        {
            base.InitializeEnd();
            Friction = 0.1f;
        }
        public override void Update()
        {
            base.Update();
            Scale += ScaleRate;
            
            if (Scale.X < 0.5f)
                Destroy();
        }
        public override void Destroy()
        {
            // A positive ExplosionRadius gives a normal blast, with a separate random sound range
            // for bombs stronger than Bomblets power. Zero or less takes the nuke path instead.
            if (ExplosionRadius > 0)
            {
                if (Power > PlayerWeapon.GetPower(PlayerWeapon.WeaponType.Bomblets))
                    SoundManager.bombExplodes.Play(Position, Game1.RandomBetween(-0.2f, 0.2f), Game1.RandomBetween(0.65f, 0.85f));
                else
                    SoundManager.bombExplodes.Play(Position, Game1.RandomBetween(0.2f, 0.4f), Game1.RandomBetween(0.1f, 0.2f)); 
                
                CreateExplosion(Position, ExplosionRadius, Power, 0.1f * Power, true);
            }
            else
            {
                SoundManager.nukes.Play(Position, Game1.RandomBetween(-0.2f, 0.2f), Game1.RandomBetween(0.8f, 1.0f));
                GameObjectManager.playerNuke.Initialize(Position);

                ParticleManager.InitializeParticle(ParticleManager.particleShapes.Fireball, 255, Color.White, Position, 0.8f, Vector2.Zero, Vector2.Zero, 0, new Vector2(0.1f), new Vector2(0.1f));
            }
            base.Destroy();
        }
    }
}
