/*
 * A timed smoke effect that lives for 120 updates after InitializeEnd. Each update it sends smoke
 * outward from random points inside its bounding box, and on about half the updates it shows a
 * dark ring at its centre. Halfway through its life it leaves a scorch on the current stage, and
 * at the end it destroys itself.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class DeadBase : GameObject
    {
        /// <summary>
        /// Counts down once per Update from 120. The value 60 places the scorch and the value 0
        /// calls Destroy.
        /// </summary>
        private int Timer;

        public DeadBase()
            : base(GameObjectManager.EnemySpriteSheet)
        {
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            Timer = 120;

            LayerDepth = 0.9f;
        }

        public override void Update()
        {
            base.Update();

            Vector2 pos;
            // The spawn point is drawn uniformly inside the bounding box, so the smoke covers the
            // whole area rather than only the centre.
            pos.X = Game1.RandomBetween(BoundingBox.X, BoundingBox.X + BoundingBox.Width);
            pos.Y = Game1.RandomBetween(BoundingBox.Y, BoundingBox.Y + BoundingBox.Height);

            for (int j = 0; j < 2; j++)
            {
                // Each puff moves at speed 2–4 along the direction from Position to the spawn
                // point, so the smoke spreads outward from the centre.
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, Game1.random.Next(20, 40),
                    Game1.ColorBetween(Color.White, Color.Gray), Game1.ColorClear, pos, 0.8f, Game1.AngleToVector(Game1.RandomBetween(2, 4), Game1.VectorToAngle(pos - Position)), Vector2.Zero,
                    0.1f, Game1.RandomBetween(0, MathHelper.TwoPi),
                     MathHelper.ToRadians(Game1.RandomBetween(-2, 2)), MathHelper.ToRadians(0.01f), 0, new Vector2(0.5f), new Vector2(0.01f));
            }

            if (Game1.random.Next(2) == 0)
                ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThin, 15, new Color(32, 32, 32, 0), new Color(32, 32, 32, 0), Game1.ColorClear, 0.5f,
                    Position, LayerDepth + 0.01f, Vector2.Zero, Vector2.Zero, 0f, new Vector2(0.1f), new Vector2(0.1f));

            // Because the decrement runs before the checks, the scorch appears on the 60th update
            // and Destroy runs on the 120th.
            Timer--;
            if (Timer == 60)
                Game1.CurrentStage.AddScorch(Position, 1.7f);
            else if (Timer == 0)
                Destroy();
        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
