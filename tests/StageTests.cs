using System;
using System.IO;
using System.Linq;
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChopperStorm.Tests
{
    public class StageTests
    {
        /// <summary>
        /// Campaign, New Game with no progress saved: the map opens with player 0 deployed.
        /// </summary>
        static void StartCampaign()
        {
            GameHost.ToMainMenu();
            GameHost.Do(() => MenuObjectManager.newGameWarning.Select1());
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.Map && MapObjectManager.mapPlayers.Active));
        }

        /// <summary>
        /// Sets the squad beside a map object and flies it in with the left stick until a stage opens.
        /// </summary>
        static void FlyInto(GameObject target)
        {
            GameHost.Do(() => MapObjectManager.mapPlayers.SetPosition(target.Position - new Vector2(40, 0)));
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.UnitX);
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.InGame, 300));
            // Shielded as after a boss, so that the placeholder art's full boxes, which take
            // every shot, do not end the test's flight.
            GameHost.Do(() =>
            {
                GameHost.Pad.LeftStick = Vector2.Zero;
                Player0.EnableInvincibility();
                Player0.InvincibilityTimer = 100000;
            });
        }

        /// <summary>
        /// Puts player 0 (and the camera) beside an enemy on the room's inner side, facing it.
        /// </summary>
        static void Face(GameObject enemy, float distance)
        {
            GameHost.Do(() => FaceNow(enemy, distance));
        }

        static void FaceNow(GameObject enemy, float distance)
        {
            float side = enemy.Position.X > Game1.CurrentStage.RoomWidth / 2 ? 1 : -1;
            Player0.SetPosition(enemy.Position - new Vector2(side * distance, 0));
            Player0.Velocity = Vector2.Zero;
            Camera.Position = Player0.Position;
            GameHost.Pad.RightStick = new Vector2(side, 0);
        }

        static Player Player0 { get { return GameObjectManager.players[0]; } }

        [Fact]
        public void MapSquadFliesBurnsFuelTouchesBaseAndSquadAndIsLostWhenEmpty()
        {
            StartCampaign();

            Vector2 start = GameHost.Get(() => MapObjectManager.mapPlayers.Position);
            float fuel = GameHost.Get(() => Player0.helicopter.Fuel);
            GameHost.Do(() => GameHost.Pad.LeftStick = new Vector2(0, -1));
            GameHost.Frames(20);
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            Assert.True(GameHost.Get(() => MapObjectManager.mapPlayers.Position.Y) > start.Y + 5);
            Assert.True(GameHost.Get(() => Player0.helicopter.Fuel) < fuel);

            // The clouds are drawn over the plain ground: the map image holds their noise.
            Color[] image = GameHost.Get(() =>
            {
                Color[] data = new Color[1280 * 720];
                Game1.RenderTargetA.GetData(data);
                return data;
            });
            Assert.True(image.Count(c => c.R > 150 && c.G > 150 && c.B > 150) > image.Length / 20);
            // A drift in pixels moves the clouds alike on both axes: 720 pixels a texture unit.
            Vector2 drift = GameHost.Get(() => RenderEffectManager.InitializeCloudEffect(Game1.Clouds, 1f, 0f, Vector2.Zero, new Vector2(720, 720), new Vector4(0.6f), 1f, 0f, 0.1f).TextureVelocity);
            Assert.Equal(Vector2.One, drift);

            FlyInto(MapObjectManager.mapBases[0]);
            Assert.IsType<StageBases>(GameHost.Get(() => Game1.CurrentStage));
            Assert.True(GameHost.Get(() => Player0.Active));
            GameHost.Do(() => Game1.CurrentStage.ExitToMap());

            FlyInto(GameHost.Get(() => MapObjectManager.mapEnemySquads.First(s => s.Active)));
            Assert.IsType<StageSquad>(GameHost.Get(() => Game1.CurrentStage));
            // Back on the map, a helicopter that runs dry is lost with its weapons.
            GameHost.Do(() =>
            {
                Game1.CurrentStage.ExitToMap();
                Player0.helicopter.Fuel = 0.01f;
            });
            Assert.True(GameHost.Until(() => !Player0.Deployed));
            Assert.True(GameHost.Get(() => MapObjectManager.deadMapPlayers[0].Active));
            Assert.Equal(1, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.Count));
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Carrier));
        }

        [Fact]
        public void BaseStageFliesTurnsFiresSwitchesDestroysAndLeaves()
        {
            StartCampaign();
            // The hangar's equip: missiles on the second special mount, so the shoulders can switch.
            GameHost.Do(() =>
            {
                PlayerHelicopter heli = PlayerHelicopterManager.playerHelicopters[0];
                heli.Weapons[2] = PlayerWeaponManager.playerWeapons[3];
                Player0.Deploy(heli);
            });
            int credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            FlyInto(MapObjectManager.mapBases[0]);
            StageBases stage = GameHost.Get(() => (StageBases)Game1.CurrentStage);

            Vector2 start = GameHost.Get(() => Player0.Position);
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.UnitX);
            GameHost.Frames(20);
            GameHost.Do(() => { GameHost.Pad.LeftStick = Vector2.Zero; GameHost.Pad.RightStick = Vector2.UnitY; });
            GameHost.Frames(60);
            GameHost.Do(() => GameHost.Pad.RightStick = Vector2.Zero);
            Assert.True(GameHost.Get(() => Player0.Position.X) > start.X + 20);
            Assert.Equal(-MathHelper.PiOver2, GameHost.Get(() => MathHelper.WrapAngle(Player0.Angle)), 2);

            // Right trigger fires the first special, a shoulder switches to the second.
            GameHost.Do(() => GameHost.Pad.RightTrigger = 1);
            Assert.True(GameHost.Until(() => GameObjectManager.playerRockets.Any(r => r.Active), 30));
            GameHost.Do(() => GameHost.Pad.RightTrigger = 0);
            GameHost.Press(Buttons.RightShoulder);
            Assert.False(GameHost.Get(() => Player0.SpecialWeapon1Selected));
            GameHost.Do(() => GameHost.Pad.RightTrigger = 1);
            Assert.True(GameHost.Until(() => GameObjectManager.playerMissiles.Any(m => m.Active), 30));
            GameHost.Do(() => GameHost.Pad.RightTrigger = 0);

            // Up to a building, facing it, and the gun and missiles on it until it falls.
            EnemyBase target = GameHost.Get(() => GameObjectManager.enemyBases[0]);
            Face(target, 200);
            GameHost.Do(() => { GameHost.Pad.LeftTrigger = 1; GameHost.Pad.RightTrigger = 1; });
            Assert.True(GameHost.Until(() => target.Armor < target.InitialArmor, 120));
            Assert.True(GameHost.Until(() => !target.Active, 1500));
            GameHost.Do(() => { GameHost.Pad.LeftTrigger = 0; GameHost.Pad.RightTrigger = 0; GameHost.Pad.RightStick = Vector2.Zero; });
            Assert.True(GameHost.Get(() => GameObjectManager.deadBases.Any(d => d.Active)));

            // The other buildings fall the same way; then off the left edge, back to the map,
            // where the cleared base pays out.
            GameHost.Do(() =>
            {
                for (int i = 0; i < stage.BaseCount; i++)
                    GameObjectManager.enemyBases[i].Damage(100000f);
            });
            GameHost.Do(() => GameHost.Pad.LeftStick = -Vector2.UnitX);
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.Map, 1200));
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            Assert.True(GameHost.Until(() => !MapObjectManager.mapBases[0].Active, 10));
            Assert.Equal(credits + stage.BaseCount * 10000 * 2, GameHost.Get(() => PlayerHelicopterManager.Credits));
        }

        /// <summary>
        /// Clears the map's bases as their stages do, flies into the boss that then appears, and
        /// shoots it down; returns what the game printed.
        /// </summary>
        static string FightBoss()
        {
            StartCampaign();
            GameHost.Do(() =>
            {
                foreach (EnemyBaseMap mapBase in MapObjectManager.mapBases)
                    if (mapBase.Active)
                        mapBase.Destroy();
            });
            Assert.True(GameHost.Until(() => MapObjectManager.mapBoss.Active && MapObjectManager.mapBoss.Collidable, 300));
            FlyInto(MapObjectManager.mapBoss);
            Assert.IsType<StageCampaignBoss>(GameHost.Get(() => Game1.CurrentStage));

            Boss boss = GameHost.Get(() => GameObjectManager.bosses[0]);
            // Kept beside the moving boss, so that its shots stay in view and are not put away.
            Assert.True(GameHost.Until(() =>
            {
                FaceNow(boss, 400);
                return GameObjectManager.enemyProjectiles.Any(pool => pool.Any(p => p.Active));
            }, 900));

            // It moves once a frame, as far as its speed, and its cross attack fires two bursts
            // of four.
            Vector2? last = null;
            float moved = 0, speed = 0;
            GameHost.Until(() =>
            {
                if (last != null)
                {
                    moved = Vector2.Distance(last.Value, boss.Position);
                    speed = boss.Velocity.Length();
                    return true;
                }
                last = boss.Position;
                return false;
            }, 2);
            Assert.InRange(moved, speed - 0.25f, speed + 0.25f);
            GameHost.Do(() =>
            {
                foreach (Boss2Special special in GameObjectManager.boss2Specials)
                    special.Deactivate();
                boss.AttackEvent(3);
            });
            Assert.True(GameHost.Until(() =>
            {
                FaceNow(boss, 400);
                return GameObjectManager.boss2Specials.Count(s => s.Active) == 8;
            }, 60));
            GameHost.Do(() => GameHost.Pad.LeftTrigger = 1);
            Assert.True(GameHost.Until(() =>
            {
                FaceNow(boss, 400);
                return boss.Armor < boss.InitialArmor;
            }, 300));
            GameHost.Do(() => { GameHost.Pad.LeftTrigger = 0; GameHost.Pad.RightStick = Vector2.Zero; });

            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The rest of its armor at once, as a bomb would.
                GameHost.Do(() => boss.Damage(boss.Armor));
                Assert.True(GameHost.Get(() => GameObjectManager.deadBosses[0].Active));
                Assert.True(GameHost.Until(() => Game1.gameState != Game1.GameState.InGame, 600));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void BossAppearsAttacksFallsAndTheTrialStopsThere()
        {
            string printed = FightBoss();
            Assert.Contains("[Purchase Full Game]", printed);
            Assert.Equal(Game1.GameState.Menus, GameHost.Get(() => Game1.gameState));
            Assert.Contains("<Level>0</Level>", File.ReadAllText(GameHost.SaveFile));

            Guide.SimulateTrialMode = false;
            try
            {
                printed = FightBoss();
                Assert.DoesNotContain("[Purchase Full Game]", printed);
                Assert.Equal(1, GameHost.Get(() => MapObjectManager.Level));
                Assert.True(GameHost.Until(() => File.ReadAllText(GameHost.SaveFile).Contains("<Level>1</Level>"), 120));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
