/*
 * A plane that makes repeated passes over the room. It waits on a far circle around the room
 * centre for a random delay, then heads at the target at speed 15 armed with bomblets or missiles.
 * Within 1280 of the room it steers towards the target, playing its sound once it enters the room
 * itself, and after it leaves that area again it is moved back to the circle with a shorter wait.
 * Its armor, drops and kill rules come from Enemy; Destroy adds cash and a wreck.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class Plane : Enemy
    {
        /// <summary>
        /// EnteredRoom marks that this pass came within 1280 of the room; EnteredView marks that it
        /// has been on screen, after which steering stops once it is more than 640 past the view.
        /// </summary>
        private bool EnteredRoom, EnteredView;
        private int FlybyTimer;

        private bool Sounded;

        public Plane()
            : base(new Rectangle(256, 0, 123, 91), 1000, false) { }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            EnteredRoom = false;
            Sounded = false;
            // The radius is 1.2 times half the diagonal of the room widened by 1280 on each side
            // plus the sprite's 123 by 91 size. For a 1280 by 1280 room that is about 3349 from
            // the centre.
            SetPosition(0.5f * new Vector2(Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight) + Game1.AngleToVector((float)Math.Sqrt(Math.Pow(0.6f * (Game1.CurrentStage.RoomHeight + 2 * 1280 + 91), 2) +
                Math.Pow(0.6f * (Game1.CurrentStage.RoomWidth + 2 * 1280 + 123), 2)), Game1.RandomBetween(0, 2 * MathHelper.Pi)));
            FlybyTimer = Game1.random.Next(120, 240);
        }

        public override void Update()
        {
            base.Update();
            Gun.Angle = Angle;
            if (OutsideRoom(1280))
            {
                if (EnteredRoom)
                {
                    Velocity = Vector2.Zero;
                    SetPosition(0.5f * new Vector2(Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight) + Game1.AngleToVector((float)Math.Sqrt(Math.Pow(0.6f * (Game1.CurrentStage.RoomHeight + 2 * 1280 + 91), 2) +
                        Math.Pow(0.6f * (Game1.CurrentStage.RoomWidth + 2 * 1280 + 123), 2)), Game1.RandomBetween(0, 2 * MathHelper.Pi)));
                    // Later passes wait 1 to 119 updates instead of the first 120 to 239.
                    FlybyTimer = Game1.random.Next(1, 120);
                    EnteredRoom = false;
                    EnteredView = false;
                }
                else
                {
                    if (FlybyTimer > 0)
                    {
                        FlybyTimer--;
                        if (FlybyTimer == 0)
                        {
                            Sounded = false;
                            EnteredRoom = false;
                            EnteredView = false;
                            Angle = Game1.VectorToAngle(Target.Position - Position);
                            Velocity = Game1.AngleToVector(15, Angle);
                            if (Game1.random.Next(2) == 0)
                                Gun.weaponType = EnemyWeapon.WeaponType.Bomblets;
                            else
                                Gun.weaponType = EnemyWeapon.WeaponType.Missiles;
                        }
                    }
                }
            }
            else
            {
                if (!Sounded && !OutsideRoom(0))
                {
                    Sounded = true;
                    SoundManager.planes.Play(Position, 0, Game1.RandomBetween(0.9f, 1f));
                }
                EnteredRoom = true;
                if (!OutsideView(0))
                    EnteredView = true;
                if (!EnteredView || !OutsideView(640))
                {
                    // Turns at most half a degree per update towards the target, and moves at 150
                    // while more than 1280 outside the view, 12.5 otherwise.
                    Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Angle, MathHelper.ToRadians(0.5f));
                    if (OutsideView(1280))
                        Velocity = Game1.AngleToVector(150, Angle);
                    else
                        Velocity = Game1.AngleToVector(12.5f, Angle);
                }
            }
        }

        public override void Destroy()
        {
            if (Game1.CurrentStage is ArcadeStage)
                AddedCashManager.AddCash(Position, 200 * ArcadeStage.ScoreMultiplier);
            base.Destroy();

            // Leaves a wreck with the plane's position, angle and velocity.
            GameObjectManager.InitializeGameObject(GameObjectManager.deadPlanes, Position, Angle, Velocity);
            if (!ArcadeBombed)
                ArcadeStage.ChangeMultiplier(ArcadeStage.EnemyType.Plane);
        }
    }
}
