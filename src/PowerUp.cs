/*
 * Handles a pick-up that grants fuel or weapon ammo. On creation it deactivates if it lies outside
 * the room. Otherwise it chooses a type with stage-dependent odds and sets its sprite; outside an
 * ArcadeStage it also moves to a random spot in view that clears every player. Each Update checks
 * the four players and the four versus players, first by bounding box and then by pixels. The
 * first one touched receives the reward, and the pick-up deactivates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class PowerUp : GameObject
    {
        /// <summary>
        /// Gun, Rocket and Missile are cast to 0, 1 and 2 to index the weapon arrays. Fuel is never
        /// used as an index, because its pick-up path is separate.
        /// </summary>
        enum PowerType
        {
            Gun,
            Rocket,
            Missile,
            Fuel,
        }

        PowerType powerType = PowerType.Gun;

        /// <summary>
        /// One third of the weapon type's maximum ammo, using integer division: an AmmoMax of 100
        /// gives 33.
        /// </summary>
        int ReloadAmount
        {
            get { return PlayerWeaponManager.playerWeapons[(int)powerType].AmmoMax / 3; }
        }

        public PowerUp()
            : base(GameObjectManager.PlayerSpriteSheet, new Rectangle(224, 480, 32, 32))
        {
        }

        public override void InitializeEnd()
        {
            // A pick-up that OutsideRoom(-32f) reports as out of the room is removed before any
            // sound or base setup runs.
            if (OutsideRoom(-32f))
                Deactivate();
            else
            {
                SoundManager.powerUpAppears.Play(Position, 0f, 1f);

                Random random = Game1.random;
                float rand = Game1.RandomBetween(0f, 1f);

                base.InitializeEnd();

                if (Game1.CurrentStage is ArcadeStage)
                {
                    // On an ArcadeStage, fuel comes up 20 percent of the time. Gun, rocket and
                    // missile each come up about 26.7 percent of the time: 1/3 for gun, then half
                    // of the remaining 2/3 each.
                    if (rand < 0.8f)
                    {
                        //gun, rocket or missile.
                        if (random.Next(3) == 0)
                            powerType = PowerType.Gun;
                        else if (random.Next(2) == 0)
                            powerType = PowerType.Rocket;
                        else
                            powerType = PowerType.Missile;
                    }
                    else
                        powerType = PowerType.Fuel;

                    switch (powerType)
                    {
                        case PowerType.Fuel:
                            AssignSprite(Sprite, new Rectangle(224, 480, 32, 32), false);
                            break;
                        case PowerType.Gun:
                            AssignSprite(Sprite, new Rectangle(64, 448, 32, 32), false);
                            break;
                        case PowerType.Rocket:
                            AssignSprite(Sprite, new Rectangle(288, 448, 32, 32), false);
                            break;
                        case PowerType.Missile:
                            AssignSprite(Sprite, new Rectangle(384, 448, 32, 32), false);
                            break;
                    }
                }
                else
                {
                    // Off the arcade stage the odds are 40 percent fuel and 30 percent each for
                    // rocket and missile, and gun is never chosen.
                    if (Game1.RandomBetween(0, 1) < 0.4f)
                        powerType = PowerType.Fuel;
                    else
                    {
                        if (random.Next(2) == 0)
                            powerType = PowerType.Rocket;
                        else
                            powerType = PowerType.Missile;
                    }

                    bool placed = true;

                    // The pick-up is placed at a random point inset 64 pixels from each edge of
                    // the view. It retries until its box, taken after SetPosition, overlaps none
                    // of the four players' boxes.
                    do
                    {
                        //place it randomly in view.
                        Position.X = Camera.Position.X + Game1.RandomBetween(-Camera.HalfViewWidth + 64, Camera.HalfViewWidth - 64);
                        Position.Y = Camera.Position.Y + Game1.RandomBetween(-Camera.HalfViewHeight + 64, Camera.HalfViewHeight - 64);

                        SetPosition(Position);

                        placed = true;
                        for (int i = 0; i < 4; i++)
                            if (BoundingBox.Intersects(GameObjectManager.players[i].BoundingBox))
                                placed = false;
                    } while (!placed);

                    switch (powerType)
                    {
                        case PowerType.Fuel:
                            AssignSprite(Sprite, new Rectangle(224, 480, 32, 32), false);
                            break;
                        case PowerType.Gun:
                            AssignSprite(Sprite, new Rectangle(64, 448, 32, 32), false);
                            break;
                        case PowerType.Rocket:
                            // The rocket and missile use different sprite regions here than on the
                            // arcade stage.
                            AssignSprite(Sprite, new Rectangle(320, 448, 32, 32), false);
                            break;
                        case PowerType.Missile:
                            AssignSprite(Sprite, new Rectangle(416, 448, 32, 32), false);
                            break;
                    }                    
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // Checks both player lists; once deactivated, the pick-up matches no other player in
            // this same loop.
            for (int i = 0; i < 4; i++)
            {
                // A cheap box test comes first, and the per-pixel test runs only when the boxes
                // meet.
                if (Active && GameObjectManager.players[i].Active && BoundingBox.Intersects(GameObjectManager.players[i].BoundingBox))
                {
                    //pack it in, you have it.
                    if (IntersectPixels(GameObjectManager.players[i]))
                    {
                        Deactivate();

                        VibrationManager.Vibrate(i, 0, 1f, 1f, -0.05f, -0.05f);

                        if (powerType == PowerType.Fuel)
                        {
                            SoundManager.pickupFuels.Play(Position, 0f, 1f);

                            // Helicopter players get 600 fuel through AddFuel. Weapons get
                            // ReloadAmount added and capped at AmmoMax: with a maximum of 90 and
                            // 80 held, adding 30 gives 110, which is cut back to 90.
                            GameObjectManager.players[i].helicopter.AddFuel(600);
                        }
                        else
                        {
                            SoundManager.pickupWeapons.Play(Position, 0f, 1f);

                            GameObjectManager.players[i].helicopter.Weapons[(int)powerType].Ammo += ReloadAmount;

                            if (GameObjectManager.players[i].helicopter.Weapons[(int)powerType].Ammo > GameObjectManager.players[i].helicopter.Weapons[(int)powerType].AmmoMax)
                                GameObjectManager.players[i].helicopter.Weapons[(int)powerType].Ammo = GameObjectManager.players[i].helicopter.Weapons[(int)powerType].AmmoMax;
                        }
                    }
                }

                if (Active && GameObjectManager.vsPlayers[i].Active && BoundingBox.Intersects(GameObjectManager.vsPlayers[i].BoundingBox))
                {
                    //pack it in, you have it.
                    if (IntersectPixels(GameObjectManager.vsPlayers[i]))
                    {
                        VibrationManager.Vibrate(i, 0, 1f, 1f, -0.05f, -0.05f);

                        Deactivate();
                        if (powerType == PowerType.Fuel)
                        {
                            SoundManager.pickupFuels.Play(Position, 0f, 1f);

                            // Versus players get 600 fuel, capped at the maximum for their
                            // helicopter type.
                            GameObjectManager.vsPlayers[i].Fuel += 600;

                            if (GameObjectManager.vsPlayers[i].Fuel > PlayerHelicopter.GetFuelMax(GameObjectManager.vsPlayers[i].heliType))
                                GameObjectManager.vsPlayers[i].Fuel = PlayerHelicopter.GetFuelMax(GameObjectManager.vsPlayers[i].heliType);
                        }
                        else
                        {
                            SoundManager.pickupWeapons.Play(Position, 0f, 1f);

                            // The versus special weapon is replaced rather than added to. Rocket
                            // gives 12 rockets, and every other weapon type sets missiles with 6.
                            if (powerType == PowerType.Rocket)
                            {
                                GameObjectManager.vsPlayers[i].SpecialIsRockets = true;
                                GameObjectManager.vsPlayers[i].SpecialWeaponAmmo = 12;
                            }
                            else
                            {
                                GameObjectManager.vsPlayers[i].SpecialIsRockets = false;
                                GameObjectManager.vsPlayers[i].SpecialWeaponAmmo = 6;
                            }
                        }
                    }
                }
            }
        }
    }
}
