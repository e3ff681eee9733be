/*
 * Slower, heavier ground enemy with a tank-style gun that tracks the target. It steers toward a
 * heading aimed near the camera or re-rolled at random, and it resolves overlaps after moving.
 * Unlike the humvee, it shoves humvees aside instead of yielding to them. On death it plays an
 * explosion, spawns an effect and a scorch mark, and in arcade play pays cash and adjusts the
 * multiplier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class Tank : Enemy
    {
        private float TargetDirection;

        public Tank()
            :
            base(new Rectangle(128, 0, 64, 41), 2000, true)
        {

        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            Gun.TankStyle = true;
            // Set after base.InitializeEnd, so this pivot is the one in effect; it lies inside the
            // 64 by 41 sprite region given to the constructor.
            Origin = new Vector2(27, 20);
            if (Game1.CurrentStage is ArcadeStage)
                TargetDirection = Game1.VectorToAngle(new Vector2(640, 480) - Position) + MathHelper.ToRadians(Game1.RandomBetween(-45f, 45f));
            else
                TargetDirection = Game1.RandomBetween(0, MathHelper.TwoPi);
        }

        public override void Update()
        {
            // Beyond 320 units from the camera, a 1 in 60 chance each update aims the tank at a
            // random point within 300 units of the camera on each axis.
            if (Game1.GetDistance(Position, Camera.Position) > 320 && Game1.random.Next(0, 60) == 0)
                TargetDirection = Game1.VectorToAngle(Camera.Position + new Vector2(Game1.RandomBetween(-300, 300), Game1.RandomBetween(-300, 300)) - Position);

            // Random re-rolls are half as frequent as the humvee's, 1 in 120 per update.
            if (Game1.random.Next(0, 120) == 0)
                TargetDirection = Game1.RandomBetween(0, MathHelper.TwoPi);

            float pastAngle = Angle;

            Angle += Game1.TurnTowards(TargetDirection, Angle, MathHelper.ToRadians(2));
            // Speed is 1.333 per update, against the humvee's 3.
            Velocity = Game1.AngleToVector(1.333f, Angle);
            base.Update();

            // The hull's turn is added so the turret keeps its world direction while the body
            // rotates; it then turns toward the target by up to Gun.Agility.
            Gun.Angle += Angle - pastAngle + Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Gun.Angle, Gun.Agility);

            // Two overlapping tanks are pushed apart one unit each per step along the line between
            // them, at most 20 steps.
            for (int i = 0; i < GameObjectManager.tanks.Length; i++)
            {
                if (GameObjectManager.tanks[i].Active && GameObjectManager.tanks[i] != this)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.tanks[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.tanks[i].Position;
                        dir = Game1.AngleToVector(1, Game1.VectorToAngle(dir));
                        SetPosition(Position + dir);
                        GameObjectManager.tanks[i].SetPosition(GameObjectManager.tanks[i].Position - dir);
                        it++;
                    }
                }
            }
            // Humvees are pushed two units per step away from this tank, which itself does not
            // move; the humvee's own update also backs it off from tanks.
            for (int i = 0; i < GameObjectManager.humvees.Length; i++)
            {
                if (GameObjectManager.humvees[i].Active)
                {
                    int it = 0;
                    while (BoundingBox.Intersects(GameObjectManager.humvees[i].BoundingBox) && it < 20)
                    {
                        Vector2 dir = Position - GameObjectManager.humvees[i].Position;
                        dir = Game1.AngleToVector(2, Game1.VectorToAngle(dir));
                        GameObjectManager.humvees[i].SetPosition(GameObjectManager.humvees[i].Position - dir);
                        it++;
                    }
                }
            }
            // Bases and turrets stay put, and the tank backs off two units per step, up to 20
            // times.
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
                AddedCashManager.AddCash(Position, 200 * ArcadeStage.ScoreMultiplier);
            if (!Game1.CurrentStage.Nuked)
                SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-.8f, 0f), Game1.RandomBetween(.75f, .9f));
            base.Destroy();
            CreateExplosionEffect(Position, 2.5f, 45);
            if(!ArcadeBombed)
                ArcadeStage.ChangeMultiplier(ArcadeStage.EnemyType.Tank);

            // The scorch is added in every case, even when the sound was skipped for a nuke or the
            // kill was ArcadeBombed.
            Game1.CurrentStage.AddScorch(Position, 1.2f);
        }
    }
}
