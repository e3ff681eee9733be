/*
 * Checks the object rules the stages rely on: friction, boxes, room and view borders, rotated-box
 * and pixel overlap, helicopter separation, blast damage and laser hits. The objects come from the
 * game's own pools in GameObjectManager. Each test first goes to the main menu so that no stage
 * updates these objects. All its work runs in a single GameHost.Get on the game thread and returns
 * a tuple, which is asserted afterwards. ClearAll at the end of each job resets the pools.
 */
using System;
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Xunit;

namespace ChopperStorm.Tests
{
    /// <summary>
    /// The rules the stages rest on, through the game's own pooled objects, run in the menus where
    /// no stage updates them.
    /// </summary>
    public class GameObjectTests
    {
        /// <summary>
        /// A pooled round with the 28x7 sprite it is built with; firing may have given it another.
        /// </summary>
        static PlayerBullet Bullet(int slot)
        {
            PlayerBullet bullet = GameObjectManager.playerBullets[slot];
            // The box and border numbers below all depend on this 28×7 sprite.
            bullet.AssignSprite(GameObjectManager.PlayerSpriteSheet, new Rectangle(0, 256, 28, 7), false);
            return bullet;
        }

        [Fact]
        public void MovesStopsUnderFrictionAndKeepsItsBox()
        {
            GameHost.ToMainMenu();
            var result = GameHost.Get(() =>
            {
                Camera.Position = new Vector2(640, 360);
                PlayerBullet bullet = Bullet(0);
                // Initialize sets position (100,100), angle 0 and speed 10, and the friction is 4.
                // First update: the bullet moves to 110 and its speed drops to 6. Second: it moves
                // to 116 and drops to 2. Third: it moves to 118, and 2 − 4 clamps to 0.
                bullet.Initialize(new Vector2(100, 100), 0f, 10f);
                bullet.Friction = 4f;
                bullet.Update();
                Vector2 afterOne = bullet.Position, speedAfterOne = bullet.Velocity;
                bullet.Update();
                bullet.Update();
                Vector2 stopped = bullet.Velocity, at = bullet.Position;
                // The flat box is 28 wide centred on x 118, so it runs from 104 to 132. It is 8
                // high around y 100, from 96 to 104.
                Rectangle flat = bullet.BoundingBox;
                bullet.Angle = MathHelper.PiOver2;
                // After a quarter turn, UpdateBoundingBox swaps the box's sides, allowing one
                // pixel of rounding. The box reaches 12 units above and below the centre at 118.
                bullet.UpdateBoundingBox();
                Rectangle upright = bullet.BoundingBox;
                GameObjectManager.ClearAll();
                return (afterOne, speedAfterOne, stopped, at, flat, upright);
            });
            Assert.Equal(new Vector2(110, 100), result.afterOne);
            Assert.Equal(new Vector2(6, 0), result.speedAfterOne);
            // 6, then 2, then stopped rather than turned back.
            Assert.Equal(Vector2.Zero, result.stopped);
            Assert.Equal(new Vector2(118, 100), result.at);
            // The 28x7 sprite, centred on its position, and the same turned upright.
            Assert.Equal(new Rectangle(104, 96, 28, 8), result.flat);
            Assert.InRange(result.upright.Width, 7, 8);
            Assert.InRange(result.upright.Height, 28, 29);
            Assert.True(result.upright.Contains(118, 88) && result.upright.Contains(118, 112));
        }

        [Fact]
        public void OutsideRoomAndViewHonourTheirBorders()
        {
            GameHost.ToMainMenu();
            var result = GameHost.Get(() =>
            {
                Camera.Position = new Vector2(640, 360);
                PlayerBullet bullet = Bullet(0);
                // Box from x -40 to -12: out of the room, inside its 50 border.
                bullet.Initialize(new Vector2(-26, 300));
                bool[] room = { bullet.OutsideRoom(false), bullet.OutsideRoom(true), bullet.OutsideRoom(-20f) };
                // Box from x 1296 to 1324: out of the view, inside its 50 border.
                bullet.SetPosition(new Vector2(1310, 300));
                bool[] view = { bullet.OutsideView(false), bullet.OutsideView(true) };
                // At 1400 the box spans 1386 to 1414, beyond the 50 border, so it is outside even
                // with the border.
                bullet.SetPosition(new Vector2(1400, 300));
                bool farOut = bullet.OutsideView(true);
                GameObjectManager.ClearAll();
                return (room, view, farOut);
            });
            Assert.Equal(new[] { true, false, true }, result.room);
            Assert.Equal(new[] { true, false }, result.view);
            Assert.True(result.farOut);
        }

        [Fact]
        public void RotatedBoxesAndPixelsOverlapOnlyWhereTheyCross()
        {
            GameHost.ToMainMenu();
            var result = GameHost.Get(() =>
            {
                // Same centre, one bullet turned 90°: a cross, so both the rotated-box test and
                // the pixel test find an overlap.
                PlayerBullet a = Bullet(0), b = Bullet(1);
                a.Initialize(new Vector2(200, 200), 0f);
                b.Initialize(new Vector2(200, 200), MathHelper.PiOver2);
                bool crossBoxes = a.IntersectTransformedBBoxes(b), crossPixels = a.IntersectPixels(b);
                // Two parallel diagonals 17 px apart: their upright boxes overlap, they do not.
                a.Initialize(new Vector2(200, 200), MathHelper.PiOver4);
                // The offset (12, −12) is perpendicular to the 45° direction, about 16.97 units
                // long. The upright bounds of a 28-long diagonal are about 25 square, so they
                // meet, while the 7-thick rotated boxes do not.
                b.Initialize(new Vector2(212, 188), MathHelper.PiOver4);
                bool boundsMeet = a.BoundingBox.Intersects(b.BoundingBox);
                bool apartBoxes = a.IntersectTransformedBBoxes(b), apartPixels = a.IntersectPixels(b);
                GameObjectManager.ClearAll();
                return (crossBoxes, crossPixels, boundsMeet, apartBoxes, apartPixels);
            });
            Assert.True(result.crossBoxes);
            Assert.True(result.crossPixels);
            Assert.True(result.boundsMeet);
            Assert.False(result.apartBoxes);
            Assert.False(result.apartPixels);
        }

        [Fact]
        public void HelicoptersPushOnlyLiveHelicoptersApart()
        {
            GameHost.ToMainMenu();
            var result = GameHost.Get(() =>
            {
                EnemyHelicopter heli = GameObjectManager.enemyHelicopters[0], other = GameObjectManager.enemyHelicopters[1];
                other.Initialize(new Vector2(500, 500));
                // A deactivated helicopter stands 5 units from heli. With zero velocity, heli must
                // move no more than 1 unit in one Update.
                other.Deactivate();
                heli.Initialize(new Vector2(505, 500));
                heli.Velocity = Vector2.Zero; // an arcade stage left current gives it a launch speed
                heli.Update();
                float besideWreck = Vector2.Distance(heli.Position, new Vector2(505, 500));
                // Reactivating the other at the same spot means a single Update must push the
                // boxes apart.
                other.Initialize(new Vector2(500, 500));
                heli.Update();
                bool apart = !heli.BoundingBox.Intersects(other.BoundingBox);
                GameObjectManager.ClearAll();
                return (besideWreck, apart);
            });
            Assert.InRange(result.besideWreck, 0f, 1f);
            Assert.True(result.apart);
        }

        [Fact]
        public void BlastsDamageByRadiusAndLayerAndLasersHitForTheirPower()
        {
            GameHost.ToMainMenu();
            var result = GameHost.Get(() =>
            {
                Turret near = GameObjectManager.turrets[0], far = GameObjectManager.turrets[1];
                EnemyHelicopter air = GameObjectManager.enemyHelicopters[0];
                // The ground turrets sit at 500 and 700 and the air helicopter at 540. Their
                // starting armor, read from the results, is 2000 and 1000.
                near.Initialize(new Vector2(500, 500));
                air.Initialize(new Vector2(540, 500));
                far.Initialize(new Vector2(700, 500));
                // A bomb bursts on the ground: full power there, a tenth in the air.
                PlayerBomb bomb = GameObjectManager.playerBombs[0];
                bomb.Initialize(new Vector2(500, 500));
                bomb.Power = 1000f;
                bomb.ExplosionRadius = 64f;
                // The bomb bursts on the ground at 500 with power 1000 and radius 64. The near
                // turret loses 1000, the helicopter 40 away loses a tenth (100), and the turret
                // 200 away loses nothing.
                bomb.Destroy();
                float[] afterBomb = { near.Armor, air.Armor, far.Armor };
                // A rocket that hit an air unit bursts in the air.
                PlayerRocket rocket = GameObjectManager.playerRockets[0];
                rocket.Initialize(new Vector2(540, 500));
                rocket.Power = 300f;
                rocket.ExplosionRadius = 32f;
                rocket.Grounded = false;
                // The rocket bursts in the air at 540 with power 300. The helicopter and the near
                // turret each lose 300, and the far turret is untouched.
                rocket.Destroy();
                float[] afterRocket = { near.Armor, air.Armor, far.Armor };

                // A laser from a fresh pool slot, fired by player 0 at its target.
                foreach (PlayerLaser laser in GameObjectManager.playerLasers)
                    laser.Power = 0f;
                // Player 0 at (300,500) aims at the far turret. The red laser fires its single
                // round, and the turret must lose exactly GetPower(RedLaser).
                Player player = GameObjectManager.players[0];
                player.SetPosition(new Vector2(300, 500));
                player.TargetEnemy = far;
                PlayerWeapon red = new PlayerWeapon(PlayerWeapon.WeaponType.RedLaser) { Ammo = 1 };
                red.Shoot(0, player.Position, 0f);
                float afterLaser = far.Armor;
                // The target is cleared so player 0 does not keep aiming at the turret after this
                // test.
                player.TargetEnemy = null;
                GameObjectManager.ClearAll();
                return (afterBomb, afterRocket, afterLaser);
            });
            Assert.Equal(new[] { 1000f, 900f, 2000f }, result.afterBomb);
            Assert.Equal(new[] { 700f, 600f, 2000f }, result.afterRocket);
            Assert.Equal(2000f - PlayerWeapon.GetPower(PlayerWeapon.WeaponType.RedLaser), result.afterLaser);
        }
    }
}
