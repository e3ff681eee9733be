/*
 * Moves an enemy squad token around the overworld map, with its own battle stage behind it. When
 * it starts, it builds a 3200 by 3200 StageSquad for the current level. Each update counts that
 * stage's helicopters and planes that still have armor. When none are left, the token explodes and
 * pays cash. Otherwise it steers by a fixed priority: it flees the carrier, then chases a nearby
 * player, then heads back into the room, and otherwise wanders with a random turn rate. If it
 * touches the player token while a player is deployed, it stops and resumes its stage. It is drawn
 * as three small choppers with a count of living enemies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;

namespace ChopperStormV1_5
{
    class MapEnemySquad : GameObject
    {
        /// <summary>
        /// Updates left before a new random turn rate is picked. Each new value is drawn from 60 to
        /// 120 inclusive.
        /// </summary>
        int MovementTimer;
        int MovementTimeMin = 60;
        int MovementTimeMax = 120;

        /// <summary>
        /// Speed grows by 0.05 per update from zero. It passes MaxSpeed on the 27th step and ends
        /// at 1.35.
        /// </summary>
        float Speed;
        float MaxSpeed = 1.333f;

        /// <summary>
        /// The largest turn per update, 2 degrees in radians. It is used for both steering and the
        /// random wander rate.
        /// </summary>
        float Agility = MathHelper.ToRadians(2);

        /// <summary>
        /// The random turn rate used when no other steering rule applies.
        /// </summary>
        float PseudoAngularSpeed;

        /// <summary>
        /// Holds the squad's enemies. It is built in InitializeEnd, and Update, Draw and Destroy
        /// all read it.
        /// </summary>
        StageSquad stage;

        /// <summary>
        /// One spinning rotor angle for each of the three choppers drawn, indexed by the enemyIndex
        /// passed to DrawChopper.
        /// </summary>
        float[] BladesAngles = new float[3] { Game1.RandomBetween(0, MathHelper.TwoPi),
                                              Game1.RandomBetween(0, MathHelper.TwoPi),
                                              Game1.RandomBetween(0, MathHelper.TwoPi) };
        Vector2 BladesOrigin = new Vector2(9, 2);
        Rectangle BladesSource = new Rectangle(64, 480, 18, 5);

        /// <summary>
        /// Recounted from zero on each update. Draw shows it as the living count.
        /// </summary>
        int ActiveEnemies;

        public MapEnemySquad() : base(GameObjectManager.EnemySpriteSheet, new Rectangle(64, 486, 32, 22))
        { }

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // A fresh stage is built each time the token initializes, so its enemies start with
            // full armor.
            stage = new StageSquad(3200, 3200, MapObjectManager.Level);

            LayerDepth = .7f;

            // Next is exclusive at the top, so adding 1 makes 120 possible.
            MovementTimer = Game1.random.Next(MovementTimeMin, MovementTimeMax + 1);

            Speed = 0;

            PseudoAngularSpeed = Game1.RandomBetween(-Agility, Agility);
        }

        public override void Update() 
        {
            base.Update();
            ActiveEnemies = 0;
            for (int i = 0; i < stage.EnemyHelicopterCount; i++)
                if(stage.enemyHelicopters[i].Armor > 0)
                    ActiveEnemies++;
            for (int i = 0; i < stage.PlaneCount; i++)
                if (stage.planes[i].Armor > 0)
                    ActiveEnemies++;

            // The squad is removed only after every helicopter and plane has zero armor. Movement
            // and collisions are skipped on that update.
            if (ActiveEnemies == 0)
                Destroy();
            else
            {
                UpdateMovement();
                UpdateCollisions();
            }
        }

        void UpdateMovement()
        { 
            //Blades
            for (int i = 0; i < 3; i++)
            {
                // Spins every rotor back by 32 degrees per update. WrapAngle keeps each angle in
                // the range minus pi to pi.
                BladesAngles[i] -= MathHelper.ToRadians(32);
                BladesAngles[i] = MathHelper.WrapAngle(BladesAngles[i]);
            }

            if (MovementTimer > 0)
            {
                MovementTimer--;
                if (MovementTimer == 0)
                {
                    PseudoAngularSpeed = Game1.RandomBetween(-Agility, Agility);
                    MovementTimer = Game1.random.Next(MovementTimeMin, MovementTimeMax + 1);
                }
            }
            // Fleeing the carrier comes first, so a carrier in range overrides chasing a player.
            // The direction runs from the carrier to the squad, which points away from the
            // carrier.
            if (MapObjectManager.mapCarrier.Active && Game1.GetDistance(Position, MapObjectManager.mapCarrier.Position) < MapObjectManager.mapCarrier.CounterSquadRadius)
            {
                // Turns the heading toward the flee direction, passing Agility as the turn limit.
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Position - MapObjectManager.mapCarrier.Position), Angle, Agility);
                //Spawn counter particles
                if (Game1.random.Next(8) == 0)
                {
                    // The streak gets a velocity of 9 toward this point. Only the Arctic
                    // environment uses the orange colour instead of the pale one.
                    Vector2 position = Position + new Vector2(Game1.RandomBetween(-20, 20), Game1.RandomBetween(-20, 20));
                    if (BackgroundManager.environment == BackgroundManager.Environment.Arctic)
                        ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, 20, new Color(255, 128, 0), new Color(255, 128, 0), Game1.ColorClear, .75f,
                                                   MapObjectManager.mapCarrier.Position, 0, Game1.AngleToVector(9, Game1.VectorToAngle(position - MapObjectManager.mapCarrier.Position)), Vector2.Zero, 0, Vector2.One, Vector2.Zero);
                    else
                        ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, 20, new Color(255, 192, 128, 64), new Color(255, 192, 128, 64), Game1.ColorClear, .75f,
                                                   MapObjectManager.mapCarrier.Position, 0, Game1.AngleToVector(9, Game1.VectorToAngle(position - MapObjectManager.mapCarrier.Position)), Vector2.Zero, 0, Vector2.One, Vector2.Zero);
                }
            }
            //Else if a player is in range, tick towards them (for bombing)
            else if (MapObjectManager.mapPlayers.Active && Game1.GetDistance(Position, MapObjectManager.mapPlayers.Position) < 300)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(MapObjectManager.mapPlayers.Position - Position), Angle, Agility);
            //Else if he squad is outside the room, turn towards the center
            else if (OutsideRoom(-150))
            {
                // Steers toward the middle of the room, half its width and height. The -150 passed
                // to OutsideRoom is the margin for this check.
                Angle += Game1.TurnTowards(Game1.VectorToAngle(.5f * new Vector2(Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight) - Position), Angle, Agility);
                // While outside, the timer is reset to 1 each update. This makes the next update
                // roll a new turn rate and timer, so the squad wanders afresh once it is back
                // inside.
                MovementTimer = 1;
            }
            //Else move with current turn rate
            else
                Angle += PseudoAngularSpeed;

            //Update Velocity with current angle and speed
            Velocity = Game1.AngleToVector(Speed, Angle);
            // Velocity is set from the speed before this step, so the increase takes effect on the
            // next update.
            if (Speed < MaxSpeed)
                Speed += .05f;
        }
        void UpdateCollisions()
        {
            //Player Collisions
            bool AllPlayersDestroyed = true;
            // The loop stops at the first deployed player, since one is enough to allow the
            // collision.
            for (int i = 0; i < GameObjectManager.players.Length; i++)
                if (GameObjectManager.players[i].Deployed)
                {
                    AllPlayersDestroyed = false;
                    break;
                }
            if (!AllPlayersDestroyed)
            {
                // Collision is tested only against the single player token on the map, with
                // bounding boxes.
                if (BoundingBox.Intersects(MapObjectManager.mapPlayers.BoundingBox))
                {
                    StageSquad.EnemySquadPosition location;
                    // Motion relative to the player token. Its larger axis picks a side: positive
                    // Y gives Top, negative Y gives Bottom, positive X gives Left and negative X
                    // gives Right. A tie goes to the X branch.
                    Vector2 Motion = Velocity - MapObjectManager.mapPlayers.Velocity;
                    if (Math.Abs(Motion.Y) > Math.Abs(Motion.X))
                    {
                        if (Motion.Y > 0)
                            location = StageSquad.EnemySquadPosition.Top;
                        else
                            location = StageSquad.EnemySquadPosition.Bottom;
                    }
                    else
                    {
                        if (Motion.X > 0)
                            location = StageSquad.EnemySquadPosition.Left;
                        else
                            location = StageSquad.EnemySquadPosition.Right;
                    }

                    // Stops the token so it does not drift during the stage.
                    Velocity = Vector2.Zero; Speed = 0;

                    // Enters the squad's stage, starting from the center entry.
                    stage.Resume(Stage.EntryLocation.Center);
                }
            }
        }
        /// <summary>
        /// Draws the three choppers in a wedge that turns with Angle, then a living/total label
        /// offset by (-15, 15).
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            DrawChopper(spriteBatch, new Vector2(8, 0), 0);
            DrawChopper(spriteBatch, new Vector2(-8, 15), 1);
            DrawChopper(spriteBatch, new Vector2(-8, -15), 2);
            spriteBatch.DrawString(FontManager.HUDFont, ActiveEnemies.ToString() + "/" + (stage.EnemyHelicopterCount + stage.PlaneCount).ToString(), Position + new Vector2(-15, 15), Color.Red);
        }
        private void DrawChopper(SpriteBatch spriteBatch, Vector2 relativePosition, int enemyIndex)
        {
            // The body is drawn at half scale, with its pivot at (38, 14) in the source rectangle.
            // The offset is rotated by Angle so the formation turns as one.
            spriteBatch.Draw(Sprite, Position + Game1.RelativePosition(relativePosition, Angle), new Rectangle(192, 0, 59, 29), Color.White, Angle, new Vector2(38, 14), .5f, SpriteEffects.None, LayerDepth);
            // The rotor sits 0.01 in front of the body in layer depth, and each rotor adds its own
            // spin to the heading.
            spriteBatch.Draw(Sprite, Position + Game1.RelativePosition(relativePosition, Angle), new Rectangle(192, 32, 64, 21), Color.White, Angle + BladesAngles[enemyIndex], new Vector2(32, 10), .5f, SpriteEffects.None, LayerDepth - .01f);
        }


        public override void Destroy()
        {
            // The explosion particles take their depth from LayerDepth, so it is set here first.
            LayerDepth = .5f;
            CreateExplosionEffect(Position, .25f, 90);
            // The reward is 2000 per enemy in the stage, times one more than the environment's
            // enum value. For example, 3 enemies with an environment value of 1 give 3 * 2000 * 2
            // = 12000.
            AddedCashManager.AddCash(Position + new Vector2(0, -20), (stage.EnemyHelicopterCount + stage.PlaneCount) * 2000 * (1 + (int)BackgroundManager.environment));

            base.Destroy();
        }
        /// <summary>
        /// Same layered burst as the carrier wreck. Destroy calls it with scale 0.25 and lifeTime
        /// 90, so the first ring lives 45 updates and the smoke 135.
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

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, lifeTime, Game1.ColorWhiteClear, Game1.ColorWhiteClear, Game1.ColorClear, .50f,
                                               position, LayerDepth - .101f, Vector2.Zero, Vector2.Zero, 0, .5f * ScaleVector, Vector2.Zero);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime / 2, new Color(64, 64, 64, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.01f), 4 * ScaleVector / lifeTime);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.RingThick, lifeTime, new Color(127, 127, 127, 0), Game1.ColorClear, position, LayerDepth, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.3f), Game1.RandomBetween(1.5f, 1.85f) * new Vector2(ScaleVector.X * Game1.RandomBetween(.01f, 1), ScaleVector.Y) / lifeTime);

            ParticleManager.InitializeParticle(ParticleManager.particleShapes.SmokeBig, (int)(1.5f * lifeTime), Color.DimGray, Color.Gray, Game1.ColorClear,
                                               .50f, position, LayerDepth + .2f, Vector2.Zero, Vector2.Zero, 0, Game1.RandomBetween(0, MathHelper.TwoPi), 0, 0, 0, new Vector2(.5f), .5f * ScaleVector / lifeTime);
        }
    }
}
