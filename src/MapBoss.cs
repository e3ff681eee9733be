/*
 * Moves a boss marker around the campaign map. When it touches the players' map marker while any
 * player is deployed, it opens the boss stage from the side given by their relative motion.
 * InitializeEnd creates the StageCampaignBoss for the current level, picks that level's sprite and
 * starts a random turn timer. Each Update then steers, accelerates and counts down a 120-frame
 * grace period, and contact checks run only after that period ends. Steering priority goes from
 * fleeing the carrier, to chasing nearby players, to returning into the room, to drifting at a
 * random turn rate.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class MapBoss : GameObject
    {
        /// <summary>
        /// These are frame counts between random turn-rate changes; both bounds can be drawn.
        /// </summary>
        private readonly int MovementTimeMin = 60;
        private readonly int MovementTimeMax = 120;
        /// <summary>
        /// Speed starts at zero and rises by 0.05 per frame while it is below this cap, so it stops
        /// rising after 14 steps, at 0.7.
        /// </summary>
        private readonly float MaxSpeed = 0.667f;
        /// <summary>
        /// This is the per-frame turn step used for steering, and also the range of the random
        /// drift rate.
        /// </summary>
        private readonly float Agility = MathHelper.ToRadians(1);

        /// <summary>
        /// The stage is recreated on each InitializeEnd and resumed on contact.
        /// </summary>
        private StageCampaignBoss stage;

        private int MovementTimer;
        private float Speed;
        /// <summary>
        /// This angle change is applied each frame when no steering rule takes over.
        /// </summary>
        private float PseudoAngularSpeed;

        /// <summary>
        /// Contact checks run only while Collidable is true; CollidableTimer counts the frames left
        /// until it becomes true.
        /// </summary>
        public bool Collidable;
        public int CollidableTimer;

        public MapBoss() : base(GameObjectManager.BossSpriteSheet, new Rectangle(0, 0, 225, 186))
		{
		}

        public override void InitializeEnd()
        {
            base.InitializeEnd();

            // Set up the boss stage for the current level.
            stage = new StageCampaignBoss(MapObjectManager.Level);

            // The boss is in the way so he'd better be on top of the map icons.
            LayerDepth = 0.7f;

            // Random.Next has an exclusive upper bound, so the +1 lets MovementTimeMax itself be
            // drawn.
            MovementTimer = Game1.random.Next(MovementTimeMin, MovementTimeMax + 1);
            Speed = 0;
            PseudoAngularSpeed = Game1.RandomBetween(-Agility, Agility);

            // Set the scale and source rectangle based on the level.
            Scale = new Vector2(0.25f);
            // Levels 0 to 3 each select one 225x186 cell on a 256-pixel grid of the boss sheet;
            // any other level leaves SourceRectangle unchanged.
            switch (MapObjectManager.Level)
            {
                case 0: SourceRectangle = new Rectangle(0, 0, 225, 186); break;
                case 1: SourceRectangle = new Rectangle(256, 0, 225, 186); break;
                case 2: SourceRectangle = new Rectangle(0, 256, 225, 186); break;
                case 3: SourceRectangle = new Rectangle(256, 256, 225, 186); break;
            }

            // Uncollidable for the first 120 frames.
            Collidable = false;
            CollidableTimer = 120;
        }

        // Update once per frame.
        public override void Update()
        {
            // Movement runs before the collision check, so the entry side is chosen from the
            // Velocity set in this same frame.
            base.Update();

            UpdateMovement();
            if (Collidable) UpdateCollisions();
            
            // Update the collidable timer.
            if (CollidableTimer > 0)
            {
                CollidableTimer--;
                
                // Make collidable.
                if (CollidableTimer == 0)
                {
                    Collidable = true;
                }
            }
        }
        private void UpdateMovement()
        {
            // Update the movement timer and update the pseudo-angular velocity.
            if (MovementTimer > 0)
            {
                // When the countdown hits zero, a new drift rate in [-Agility, Agility] is drawn
                // and the timer is restarted.
                MovementTimer--;
                if (MovementTimer == 0)
                {
                    PseudoAngularSpeed = Game1.RandomBetween(-Agility, Agility);

                    MovementTimer = Game1.random.Next(MovementTimeMin, MovementTimeMax + 1);
                }
            }

            // Turn away from the carrier if the carrier is here and within its counter-squad radius.
            // Otherwise, turn toward the players if they are close.
            // Otherwise, if it is off screen, bring it back toward the center of the screen.
            // Otherwise, turn at whatever known turn speed it has.
            if (MapObjectManager.mapCarrier.Active && Game1.GetDistance(Position, MapObjectManager.mapCarrier.Position) < MapObjectManager.mapCarrier.CounterSquadRadius)
            {
                // The target angle points from the carrier to the boss, so the boss turns away
                // from the carrier.
                Angle += Game1.TurnTowards(Game1.VectorToAngle(Position - MapObjectManager.mapCarrier.Position), Angle, Agility);

                // On roughly one frame in eight, a thin line particle is fired from the carrier
                // toward a point within 20 pixels of the boss. Its colour depends on whether the
                // environment is Arctic.
                if (Game1.random.Next(8) == 0)
                {
                    var position = Position + new Vector2(Game1.RandomBetween(-20, 20), Game1.RandomBetween(-20, 20));

                    if (BackgroundManager.environment == BackgroundManager.Environment.Arctic)
                        ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, 20, new Color(255, 128, 0, 255),
                                                           new Color(255, 128, 0, 255), Game1.ColorClear, .75f, MapObjectManager.mapCarrier.Position, 0, Game1.AngleToVector(9, Game1.VectorToAngle(position - MapObjectManager.mapCarrier.Position)),
                                                           Vector2.Zero, 0, Vector2.One, Vector2.Zero);
                    else ParticleManager.InitializeParticle(ParticleManager.particleShapes.LineThin, 20, new Color(255, 192, 128, 64),
                                                            new Color(255, 192, 128, 64), Game1.ColorClear, .75f, MapObjectManager.mapCarrier.Position, 0, Game1.AngleToVector(9, Game1.VectorToAngle(position - MapObjectManager.mapCarrier.Position)),
                                    Vector2.Zero, 0, Vector2.One, Vector2.Zero);
                }
            }
            else if (MapObjectManager.mapPlayers.Active && Game1.GetDistance(Position, MapObjectManager.mapPlayers.Position) < 300)
                Angle += Game1.TurnTowards(Game1.VectorToAngle(MapObjectManager.mapPlayers.Position - Position), Angle, Agility);
            else if (OutsideRoom(-150))
            {
                // The boss turns toward the room centre, which is half the room width and height.
                // Setting MovementTimer to 1 makes the next frame's countdown draw a fresh drift
                // rate and timer, so a new turn rate is ready once the boss is back inside.
                Angle += Game1.TurnTowards(Game1.VectorToAngle(.5f*new Vector2(Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight)
                                                           - Position), Angle, Agility);

                MovementTimer = 1;
            }
            else Angle += PseudoAngularSpeed;

            // Move forward speedily.
            Velocity = Game1.AngleToVector(Speed, Angle);
            // Velocity is computed from the speed before this increment, so it lags the speed by
            // one step.
            if (Speed < MaxSpeed) Speed += .05f;
        }

        private void UpdateCollisions()
        {
            // Determine whether any players are deployed, and if they are, check for a collision.
            var noPlayerDeployed = true;
            // Contact counts only if some entry in players reports Deployed; the loop stops at the
            // first one found.
            for (var i = 0; i < GameObjectManager.players.Length; i++)
            {
                if (GameObjectManager.players[i].Deployed)
                {
                    noPlayerDeployed = false;
                    break;
                }
            }

            if (!noPlayerDeployed)
            {
                if (BoundingBox.Intersects(MapObjectManager.mapPlayers.BoundingBox))
                {
                    Stage.EntryLocation location;
                    // The relative velocity's larger axis picks the entry side, and a tie goes to
                    // the X axis. For example, (0.3, -0.6) gives Top, because |Y| is larger and Y
                    // is negative.
                    var direction = Velocity - MapObjectManager.mapPlayers.Velocity;
                    if (Math.Abs(direction.Y) > Math.Abs(direction.X))
                    {
                        if (direction.Y > 0) location = Stage.EntryLocation.Bottom;
                        else location = Stage.EntryLocation.Top;
                    }
                    else
                    {
                        if (direction.X > 0) location = Stage.EntryLocation.Right;
                        else location = Stage.EntryLocation.Left;
                    }

                    // The boss stops here, so its next movement accelerates again from zero.
                    Velocity = Vector2.Zero;
                    Speed = 0;

                    // The stage is handed the entry side computed above.
                    stage.Resume(location);
                }
            }
        }
    }
}
