/*
 * Plays out the end of a destroyed carrier. Each update spins the sprite at a small random rate
 * and shrinks it by 0.0025 per axis. When the X scale reaches 0.5, Explode hides the sprite, stops
 * the shrinking and spawns a layered explosion. It then counts down 480 updates and removes the
 * object. If GotoGameOver is set, removal also opens the game-over menu. From a scale of 1, the
 * explosion comes after 200 updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    class DeadCarrier : GameObject
    {
        /// <summary>
        /// Zero means the carrier has not exploded yet. A positive value is the number of updates
        /// left before Destroy.
        /// </summary>
        int DestroyTimer;

        /// <summary>
        /// Added to Scale on every update. Explode sets it to zero so the wreck stops shrinking.
        /// </summary>
        Vector2 ScaleRate;

        /// <summary>
        /// Set by the owner before removal. When true, Destroy switches to the game-over menu.
        /// </summary>
        public bool GotoGameOver;

        public DeadCarrier() : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(0, 288, 51, 34))
        { }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            
            // A random spin rate of up to 2 degrees per update, in either direction.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(-2F, 2F));
            Friction = .00285F;

            LayerDepth = .7F;

            DestroyTimer = 0;

            ScaleRate = new Vector2(-.0025F);
        }

        public override void Update()
        {
            base.Update();

            Scale += ScaleRate;

            // The DestroyTimer check stops a second explosion, because Scale stays at or below 0.5
            // after Explode.
            if (Scale.X <= .5F && DestroyTimer == 0)
                Explode();

            if(DestroyTimer > 0)
            {
                DestroyTimer--;
                if (DestroyTimer == 0)
                    Destroy();
            }
        }

        void Explode()
        {
            ScaleRate = Vector2.Zero;
            // Hides the sprite once it explodes, so only the particles stay visible.
            BlendColor = Game1.ColorClear;
            // Set before CreateExplosionEffect runs, because every particle depth below is taken
            // from LayerDepth.
            LayerDepth = .50F;

            //Explosion Effect
            CreateExplosionEffect(Position, 1, 240);

            // 480 updates is twice the 240-update explosion life.
            DestroyTimer = 480;
        }

        public override void Destroy()
        {
            base.Destroy();
            if(GotoGameOver)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.GameOver, 0);
        }

        /// <summary>
        /// Each growth rate is divided by lifeTime, so a longer life grows more slowly. With scale
        /// 1 and lifeTime 240, the main flash grows by 1/240 per update, the first ring lives 120
        /// updates and the smoke lives 360.
        /// </summary>
        void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 ScaleVector = new Vector2(scale);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear, .66f,
                                               position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.3f), ScaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime, Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear, .66f,
                                               position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, .75f * new Vector2(.3f), .75f * ScaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, .66f,
                                               position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, .5f * new Vector2(.3f), .5f * ScaleVector / (lifeTime - 1));

            // This glow is placed 0.101 below the explosion depth. At depth 0.5 that is 0.399.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, .50f,
                                               position, LayerDepth - .101f, Vector2.Zero, Vector2.Zero, 0, .5f * ScaleVector, Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.01f), 4 * ScaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.3f), Game1.RandomBetween(1.5f, 1.85f) * new Vector2(ScaleVector.X * Game1.RandomBetween(.01f, 1), ScaleVector.Y) / lifeTime);

            // The smoke sits 0.2 above the explosion depth, at 0.7 when LayerDepth is 0.5.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear,
                                               .50f, position, LayerDepth + .2f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.5f), .5f * ScaleVector / lifeTime);
        }
    }
}
