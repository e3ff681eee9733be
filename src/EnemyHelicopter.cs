/*
 * This enemy helicopter wanders under thrust and quadratic drag, turns its body toward its target
 * and spins a rotor sprite. Each Update picks a heading, applies the physics, lets the base class
 * move it, then pushes overlapping active helicopters apart. Destroy awards arcade cash, starts an
 * object from the deadEnemyHelicopters pool with its position, angle and velocity, and may change
 * the arcade multiplier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class EnemyHelicopter : Enemy
    {
        /// <summary>
        /// Each instance starts its rotor at a random angle, so rotors are not in step.
        /// </summary>
        private float BladeAngle = Game1.RandomBetween(0, MathHelper.TwoPi);
        private float TargetMoveDirection;
        /// <summary>
        /// Thrust 0.125 against drag 0.015 × speed² levels off where the two balance: sqrt(0.125 /
        /// 0.015) ≈ 2.9 units per frame.
        /// </summary>
        private float Thrust = 0.125f;
        private float Drag = 0.015f;

        private Rectangle BladesSourceRectangle = new Rectangle(192, 32, 64, 21);
        private Vector2 BladesOrigin = new Vector2(31f, 10f);

        public EnemyHelicopter()
            : base(new Rectangle(192, 0, 59, 29), 1000, false)
        {
            Origin = new Vector2(38f, 14f);
        }

        public override void InitializeEnd()
        {
            base.InitializeEnd();
            // In arcade stages it starts at speed 6, aimed at (640, 480) within 45 degrees either
            // way; drag then slows it.
            if (Game1.CurrentStage is ArcadeStage)
                Velocity = Game1.AngleToVector(6f, Game1.VectorToAngle(new Vector2(640, 480) - Position) +
                    MathHelper.ToRadians(Game1.RandomBetween(-45, 45)));
        }

        public override void Update()
        {
            // When farther than 320 from the camera, a 1-in-60 chance per frame heads it toward a
            // random point within 300 of the camera. The next 1-in-60 check can still replace that
            // with any direction.
            if (Game1.GetDistance(Position, Camera.Position) > 320f)
                if (Game1.random.Next(0, 60) == 0)
                    TargetMoveDirection = Game1.VectorToAngle(Camera.Position + new Vector2(Game1.RandomBetween(-300, 300), Game1.RandomBetween(-300, 300)) - Position);

            if (Game1.random.Next(0, 60) == 0)
                TargetMoveDirection = Game1.RandomBetween(0, MathHelper.TwoPi);

            Velocity += Game1.AngleToVector(Thrust,
                TargetMoveDirection);
            Velocity -= Game1.AngleToVector(Drag *
                Velocity.Length() * Velocity.Length(),
                Game1.VectorToAngle(Velocity));

            float originalAngle = Angle;
            // The body turns toward the target by at most 2 degrees per frame. originalAngle keeps
            // the previous angle for the gun step below.
            Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Angle, MathHelper.ToRadians(2f));

            base.Update();

            #region Prevents helis from overlapping

            // Each pair is checked once (j < i). While two active helicopters' boxes intersect,
            // both are moved 1 unit apart along the line between their positions, repeating until
            // the boxes no longer intersect.
            for (int i = 1; i < GameObjectManager.enemyHelicopters.Length; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    if (GameObjectManager.enemyHelicopters[i].Active && GameObjectManager.enemyHelicopters[j].Active)
                    {
                        while (GameObjectManager.enemyHelicopters[i].BoundingBox.Intersects(GameObjectManager.enemyHelicopters[j].BoundingBox))
                        {
                            Vector2 difference = GameObjectManager.enemyHelicopters[i].Position - GameObjectManager.enemyHelicopters[j].Position;
                            difference = Game1.AngleToVector(1, Game1.VectorToAngle(difference));
                            GameObjectManager.enemyHelicopters[i].SetPosition(GameObjectManager.enemyHelicopters[i].Position + difference);
                            GameObjectManager.enemyHelicopters[j].SetPosition(GameObjectManager.enemyHelicopters[j].Position - difference);
                        }
                    }
                }
            }

            #endregion

            // The rotor turns 32 degrees per frame, and WrapAngle keeps the angle within −π to π.
            BladeAngle -= MathHelper.ToRadians(32f);
            BladeAngle = MathHelper.WrapAngle(BladeAngle);

            // A minigun first follows this frame's body turn, then turns toward the target by up
            // to its Agility. Any other weapon type just points along the body.
            if (Gun.weaponType == EnemyWeapon.WeaponType.MiniGun)
                Gun.Angle += Angle - originalAngle + Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Gun.Angle, Gun.Agility);
            else Gun.Angle = Angle;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (Gun.weaponType == EnemyWeapon.WeaponType.MiniGun)
                Gun.Draw(spriteBatch, LayerDepth + 0.01f);
            spriteBatch.Draw(Sprite, Position, BladesSourceRectangle, Color.White,
                BladeAngle, BladesOrigin, 1.0f, SpriteEffects.None, LayerDepth - 0.01f);
        }

        public override void Destroy()
        {
            // The cash reward is 100 times the current multiplier, taken before the multiplier is
            // changed at the end.
            if (Game1.CurrentStage is ArcadeStage)
                AddedCashManager.AddCash(Position, 100 * ArcadeStage.ScoreMultiplier);
            base.Destroy();
            GameObjectManager.InitializeGameObject(GameObjectManager.deadEnemyHelicopters, Position, Angle, Velocity);
            // The multiplier is changed only when ArcadeBombed is false.
            if (!ArcadeBombed) ArcadeStage.ChangeMultiplier(ArcadeStage.EnemyType.Helicopter);
        }
    }
}
