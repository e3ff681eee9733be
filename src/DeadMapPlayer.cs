/*
 * Plays out a player helicopter's crash on the map screen. InitializeEnd copies the live player's
 * sprite frame and origin and the map player's blade angle, all looked up by playerIndex. Each
 * Update then slows the wreck with drag, spins its rotor and shrinks it until it bursts into a
 * layered particle explosion. After the burst the body is hidden while EndTimer counts down, and
 * then the object is destroyed.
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
    class DeadMapPlayer : GameObject
    {
        //helicopter blades related
        float BladeAngle;

        int playerIndex;

        /// <summary>
        /// Frames left before Destroy once the burst has happened. It is zero while the wreck is
        /// still shrinking, and Draw shows the body only in that state.
        /// </summary>
        int EndTimer;

        public DeadMapPlayer(int playerIndex)
            : base(GameObjectManager.PlayerSpriteSheet)
        {
            this.playerIndex = playerIndex;
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // Gives the wreck a random slow spin of up to 2 degrees per frame in either direction,
            // converted to radians.
            AngularSpeed = MathHelper.ToRadians(Game1.RandomBetween(-2f, 2f));

            LayerDepth = 0.7f;

            Scale = new Vector2(0.5f);

            EndTimer = 0;

            //animated helicopter
            AssignSprite(Sprite, GameObjectManager.players[playerIndex].SourceRectangle, false);

            // Starts the rotor from the map player's current blade angle, so the blades carry on
            // from where they were.
            BladeAngle = MapObjectManager.mapPlayers.BladeAngle[playerIndex];

            Origin = GameObjectManager.players[playerIndex].Origin;
        }

        /// <summary>
        /// From the 0.5 scale set in InitializeEnd, this shrink rate reaches the 0.25 threshold in
        /// about 200 frames.
        /// </summary>
        Vector2 ScaleRate = new Vector2(-0.00125f);

        /// <summary>
        /// Update applies quadratic drag. At speed 10, dragForce is 0.05*100 = 5, which is below
        /// 10, so the velocity is scaled by 1 - 0.05*10 = 0.5 and speed drops to 5. Above speed 20,
        /// dragForce exceeds the speed and the velocity is zeroed outright.
        /// </summary>
        float Drag = 0.05f;
        public override void Update()
        {
            base.Update();
                                    
            //blades spin
            BladeAngle -= MathHelper.ToRadians(16);

            //gets velocity
            float speed = Velocity.Length();

            //find drag to subtract
            float dragForce = Drag*speed*speed;

            //check if the velocity is greater than drag to subtract
            if (dragForce > Velocity.Length())
                Velocity = Vector2.Zero;
            else
                Velocity -= (Drag*speed)*Velocity;

            // Scale.X is set to zero at the burst, so this block runs only while the wreck is
            // still shrinking.
            if (Scale.X > 0)
            {
                //shrink
                Scale+= ScaleRate;
                
                if (Scale.X <= 0.25f)
                {
                    // Zeroing X stops the shrinking and marks the burst as done. Scale.Y stays
                    // near 0.25, but nothing is drawn from now on because EndTimer becomes
                    // non-zero.
                    Scale.X = 0;

                    //explode
                    EndTimer = 120;

                    // This is set before CreateExplosionEffect because that method places its
                    // particles relative to LayerDepth: the glow at 0.399 and the smoke at 0.7.
                    LayerDepth = 0.5f;

                    CreateExplosionEffect(Position, 0.25f, 90);
                }
            }

            if (EndTimer > 0)
            {
                EndTimer--;

                if (EndTimer == 0)
                    Destroy();
            }

        }

        /// <summary>
        /// Stacks several particles at one point: three ExplosionFlash layers at full, 0.75 and 0.5
        /// size, a soft glow, two rings and lingering smoke. Growth vectors are divided by
        /// lifeTime; with scale 0.25 and 90 frames, the first flash's growth vector is about 0.0028
        /// on each axis.
        /// </summary>
        private void CreateExplosionEffect(Vector2 position, float scale, int lifeTime)
        {
            Vector2 ExplosionScale = new Vector2(scale);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime,
                Game1.ColorWhiteClear, new Color(255, 0, 0, 0), Game1.ColorClear,
                0.66f,
                position, LayerDepth,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                new Vector2(0.3f),
                ExplosionScale / lifeTime);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime,
                Game1.ColorWhiteClear, new Color(255, 255, 0, 0), Game1.ColorClear,
                0.66f,
                position, LayerDepth,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                0.75f * new Vector2(0.3f),
                0.75f * ExplosionScale / lifeTime);

            // This flash lives one frame less than the others, so its growth is divided by
            // lifeTime - 1 to match.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.ExplosionFlash, lifeTime - 1,
                Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
                0.66f,
                position, LayerDepth,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                0.5f * new Vector2(0.3f),
                0.5f * ExplosionScale / (lifeTime - 1));

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime,
                Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear,
                0.5f,
                position, LayerDepth - 0.101f,
                Vector2.Zero, Vector2.Zero,
                0f, 0.5f * ExplosionScale, Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2,
                new Color(64, 64, 64, 0), Game1.ColorClear,
                position,
                LayerDepth,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                new Vector2(0.01f),
                4 * ExplosionScale / lifeTime);

            // The X growth gets an extra random factor between 0.01 and 1, so this ring spreads
            // unevenly instead of as a circle.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime,
                new Color(127, 127, 127, 0), Game1.ColorClear,
                position,
                LayerDepth,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                new Vector2(0.3f),
                Game1.RandomBetween(1.5f, 1.85f) * new Vector2(ExplosionScale.X * Game1.RandomBetween(0.01f, 1f), ExplosionScale.Y) / lifeTime);

            // The smoke outlasts the flashes at 1.5 times lifeTime (135 frames for 90) and is
            // drawn at its own depth of LayerDepth + 0.2.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime),
                Color.DimGray, Color.Gray, Game1.ColorClear,
                0.5f,
                position, LayerDepth + 0.2f,
                Vector2.Zero, Vector2.Zero,
                0f, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0,
                new Vector2(0.5f),
                0.5f * ExplosionScale / lifeTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The body and rotor are drawn only before the burst. During the EndTimer countdown
            // only the particles are visible.
            if (EndTimer == 0)
            {
                base.Draw(spriteBatch);

                // The rotor comes from a fixed region of the player sheet. It turns with the body
                // plus BladeAngle and is scaled like the body, so it shrinks along with the wreck.
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, Position,
                    new Rectangle(448, 128, 59, 83),
                    Color.White, Angle + BladeAngle,
                    new Vector2(29, 40), Scale, SpriteEffects.None, 0);
            }
        }
    }
}
