/*
 * Ground enemy that wanders with a turning gun. It steers gradually toward a target heading that
 * is aimed near the camera when it is far away and otherwise re-rolled at random, and it moves at
 * a fixed speed. It then turns its gun toward the target while carrying the gun along with the
 * hull's rotation. After moving, it pushes itself out of overlaps with other humvees, tanks, bases
 * and turrets. On death it spawns a wreck and, in arcade play, pays cash and adjusts the score
 * multiplier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class Humvee : Enemy
    {
        /// <summary>
        /// Heading in radians; each update, Angle turns toward it by at most 2 degrees.
        /// </summary>
        private float TargetDirection;

        public Humvee()
            :
            base(new Rectangle(64, 0, 58, 29), 1000, true)
        {

        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            if (Game1.CurrentStage is ArcadeStage)
                TargetDirection = Game1.VectorToAngle(new Vector2(640, 480) - Position) + MathHelper.ToRadians(Game1.RandomBetween(-45f, 45f));
            else
                TargetDirection = Game1.RandomBetween(0, MathHelper.TwoPi);
        }

        public override void Update()
        {
            // When it is farther than 320 units from the camera, there is a 1 in 60 chance each
            // update to aim at a random point within 300 units of the camera on each axis, which
            // steers it back toward the visible area.
            if (Game1.GetDistance(Position, Camera.Position) > 320 && Game1.random.Next(0, 60) == 0)
                TargetDirection = Game1.VectorToAngle(Camera.Position + new Vector2(Game1.RandomBetween(-300, 300), Game1.RandomBetween(-300, 300)) - Position);

            // A separate 1 in 60 chance re-rolls a fully random heading, and it can override the
            // camera pull set just before.
            if (Game1.random.Next(0, 60) == 0)
                TargetDirection = Game1.RandomBetween(0, MathHelper.TwoPi);

            float pastAngle = Angle;

            Angle += Game1.TurnTowards(TargetDirection, Angle, MathHelper.ToRadians(2));
            Velocity = Game1.AngleToVector(3, Angle);
            base.Update();

            // Adding the hull's turn keeps the gun's world angle fixed as the body rotates; the
            // TurnTowards term then aims the gun at the target by up to Gun.Agility.
            Gun.Angle += Angle - pastAngle + Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Gun.Angle, Gun.Agility);

            // An overlap with another humvee is resolved by moving both apart one unit per step
            // along the line between their centers, at most 20 steps so a stuck pair cannot loop
            // forever.
            for (int i = 0; i < GameObjectManager.humvees.Length; i++)
            {
                if (GameObjectManager.humvees[i].Active && GameObjectManager.humvees[i] != this)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.humvees[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.humvees[i].Position;
                        dir = Game1.AngleToVector(1, Game1.VectorToAngle(dir));
                        SetPosition(Position + dir);
                        GameObjectManager.humvees[i].SetPosition(GameObjectManager.humvees[i].Position - dir);
                        it++;
                    }
                }
            }
            // Tanks, bases and turrets are not moved; only this humvee backs off, two units per
            // step and at most 20 steps.
            for (int i = 0; i < GameObjectManager.tanks.Length; i++)
            {
                if (GameObjectManager.tanks[i].Active)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.tanks[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.tanks[i].Position;
                        dir = Game1.AngleToVector(2, Game1.VectorToAngle(dir));
                        SetPosition(Position + dir);
                        it++;
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.enemyBases.Length; i++)
            {
                if (GameObjectManager.enemyBases[i].Active)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.enemyBases[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.enemyBases[i].Position;
                        dir = Game1.AngleToVector(2, Game1.VectorToAngle(dir));
                        SetPosition(Position + dir);
                        it++;
                    }
                }
            }
            for (int i = 0; i < GameObjectManager.turrets.Length; i++)
            {
                if (GameObjectManager.turrets[i].Active)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.turrets[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.turrets[i].Position;
                        dir = Game1.AngleToVector(2, Game1.VectorToAngle(dir));
                        SetPosition(Position + dir);
                        it++;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            Gun.Draw(spriteBatch, LayerDepth - .01f);
        }

        public override void Destroy()
        {
            if(Game1.CurrentStage is ArcadeStage)
                AddedCashManager.AddCash(Position, 100 * ArcadeStage.ScoreMultiplier);
            base.Destroy();
            GameObjectManager.InitializeGameObject(GameObjectManager.deadHumvees, Position, Angle, Velocity);
            // Kills flagged ArcadeBombed leave the multiplier unchanged.
            if (!ArcadeBombed)
                ArcadeStage.ChangeMultiplier(ArcadeStage.EnemyType.Humvee);
        }
    }
}
