/*
 * Drives the carrier menus from start to finish, the way a player would. Each test first calls
 * ToCarrier to begin a campaign with no save and fly onto the carrier. It then presses pad buttons
 * and checks the menu state, the highlighted entry's name, credits, fuel, armor and the helicopter
 * and weapon lists. Reads and writes of game state go through GameHost.Get and Do, so they run on
 * the game thread inside Update. Values a step depends on are set with Do before the button press
 * that uses them. All tests share one game process and its static managers.
 */
using System.IO;
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using State = ChopperStormV1_5.MenuObjectManager.MenuState;

namespace ChopperStorm.Tests
{
    public class CarrierTests
    {
        /// <summary>
        /// A new campaign with no save, then the squad flies onto the carrier and presses A.
        /// </summary>
        static void ToCarrier()
        {
            // Deleting the SavedGames folder recursively means no save from an earlier test in
            // this process can change the new campaign's starting helicopters, weapons or credits.
            Directory.CreateDirectory(GameHost.SaveFolder);
            if (Directory.Exists(Path.Combine(GameHost.SaveFolder, "SavedGames")))
                Directory.Delete(Path.Combine(GameHost.SaveFolder, "SavedGames"), true);
            // ToMainMenu quits whatever game is running and returns through the title, so each
            // test starts from the same menu whatever ran before it.
            GameHost.ToMainMenu();
            // The first A opens the campaign menu. The second A starts the campaign, and Until
            // waits up to its default of 1200 frames for the map.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.CampaignMenu, GameHost.Menu);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.Map));
            // A stick of (-1, 1) pushes left and up. The squad flies until it may return to base,
            // giving up after 300 frames.
            GameHost.Do(() => GameHost.Pad.LeftStick = new Vector2(-1, 1));
            bool over = GameHost.Until(() => MapObjectManager.mapPlayers.CanReturnToBase, 300);
            // The stick is released before the assert so that a failed flight does not leave it
            // held for later steps.
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            Assert.True(over);
            // A pressed while over the carrier enters the carrier menu.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Carrier, GameHost.Menu);
        }

        [Fact]
        public void LaunchPadDeploysTheSquadBesideTheCarrier()
        {
            ToCarrier();
            Assert.Equal("Launch Pad", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(State.LaunchPadSquadSelect, GameHost.Menu);
            // DPadRight marks the first squad slot as included.
            GameHost.Press(Buttons.DPadRight);
            Assert.True(GameHost.Get(() => PlayerHelicopterManager.SquadIncludes[0]));
            // A squad larger than the owned helicopters gets the popup and stays.
            PlayerHelicopter[] owned = GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.ToArray());
            // The owned list is copied first, so it can be restored in the same order at the next
            // AddRange. Without that order, playerHelicopters[1] in the final check would be a
            // different helicopter.
            GameHost.Do(() => PlayerHelicopterManager.playerHelicopters.Clear());
            // With no owned helicopters, any included squad is too large, so X brings up the popup
            // instead of moving on.
            GameHost.Press(Buttons.X);
            Assert.True(GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active));
            Assert.StartsWith("Squad size exceeds", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.LaunchPadSquadSelect, GameHost.Menu);
            // With the helicopters back, X goes on to choosing a chopper.
            GameHost.Do(() => PlayerHelicopterManager.playerHelicopters.AddRange(owned));
            GameHost.Press(Buttons.X);
            Assert.Equal(State.LaunchPadChopperSelect, GameHost.Menu);
            // One DPadDown moves from the first chopper to the second, so A deploys
            // playerHelicopters[1], which the check below expects player 0 to fly.
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Until(() => Game1.gameState == Game1.GameState.Map));
            Assert.Equal(State.CampaignGame, GameHost.Menu);
            Assert.True(GameHost.Get(() => GameObjectManager.players[0].Deployed && GameObjectManager.players[0].helicopter == PlayerHelicopterManager.playerHelicopters[1]));
            // Deploying puts the map squad within 60 units of the carrier.
            Assert.True(GameHost.Get(() => Vector2.Distance(MapObjectManager.mapPlayers.Position, MapObjectManager.mapCarrier.Position) < 60));
        }

        [Fact]
        public void HangarEquipsRepairsRefuelsPaintsAndSellsAHelicopter()
        {
            ToCarrier();
            // Hangar is the second carrier entry.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Hangar", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Hangar, GameHost.Menu);
            // A on the first hangar slot opens the options for playerHelicopters[0], the
            // helicopter held in heli.
            GameHost.Press(Buttons.A);
            Assert.Equal(State.HangarOptions, GameHost.Menu);
            PlayerHelicopter heli = GameHost.Get(() => PlayerHelicopterManager.playerHelicopters[0]);

            // Equip: the right shoulder picks slot 1, X empties it, A fits the highlighted weapon.
            Assert.Equal("Equip", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Equip, GameHost.Menu);
            GameHost.Press(Buttons.RightShoulder);
            // X clears the slot that RightShoulder chose, leaving Weapons[1] null.
            GameHost.Press(Buttons.X);
            Assert.Null(heli.Weapons[1]);
            // The weapon picked is the first one that is neither primary nor equipped. The loop
            // below presses DPadDown once per list index, so if pick is at index 3, three presses
            // put the highlight on it.
            PlayerWeapon pick = GameHost.Get(() => PlayerWeaponManager.playerWeapons.Find(w => !w.Primary && !PlayerWeaponManager.WeaponIsEquipped(w)));
            int at = GameHost.Get(() => PlayerWeaponManager.playerWeapons.IndexOf(pick));
            for (int i = 0; i < at; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.Same(pick, heli.Weapons[1]);
            // Y reloads the fitted weapon.
            GameHost.Do(() => pick.Ammo = pick.AmmoMax - 20);
            GameHost.Press(Buttons.Y);
            Assert.True(GameHost.Get(() => MenuObjectManager.reloaderMenu.Active));
            // X fills the order to the 20 missing rounds. Credits are read after that and before A
            // buys, so the drop must be 20 × AmmoCost; an AmmoCost of 5 costs 100.
            GameHost.Press(Buttons.X);
            int credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Equip, GameHost.Menu);
            Assert.Equal(pick.AmmoMax, pick.Ammo);
            Assert.Equal(credits - 20 * pick.AmmoCost, GameHost.Get(() => PlayerHelicopterManager.Credits));
            // B leaves the equip screen for the hangar options.
            GameHost.Press(Buttons.B);
            Assert.Equal(State.HangarOptions, GameHost.Menu);

            // Repair: holding A buys armor.
            GameHost.Do(() => heli.Armor = heli.ArmorMax - 100);
            // Repair is the option below Equip. A opens it, and holding A for 5 frames buys armor
            // in steps. The checks only require that armor rose and credits fell, not by how much.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Repair", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            GameHost.Press(Buttons.A, 5);
            Assert.True(heli.Armor > heli.ArmorMax - 100);
            Assert.True(GameHost.Get(() => PlayerHelicopterManager.Credits) < credits);
            GameHost.Press(Buttons.B);
            Assert.Equal(State.HangarOptions, GameHost.Menu);
            // Short of one step's cost, repair says so and spends nothing.
            GameHost.Do(() => PlayerHelicopterManager.Credits = 5);
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.A, 5);
            Assert.Equal("Insufficient funds.", GameHost.Get(() => MenuObjectManager.notifyAndGoPopupMenu.Description));
            Assert.Equal(5, GameHost.Get(() => PlayerHelicopterManager.Credits));
            // Credits are restored before A closes the popup, so the steps that follow have funds.
            GameHost.Do(() => PlayerHelicopterManager.Credits = credits);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.HangarOptions, GameHost.Menu);

            // Refuel: holding A moves carrier fuel into the helicopter.
            GameHost.Do(() => heli.Fuel = 100);
            // Carrier fuel is recorded, because refuelling moves fuel from the carrier to the
            // helicopter rather than buying it.
            float carrierFuel = GameHost.Get(() => PlayerCarrier.Fuel);
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Refuel", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.A, 5);
            Assert.True(heli.Fuel > 100);
            Assert.True(GameHost.Get(() => PlayerCarrier.Fuel) < carrierFuel);
            // A full tank is said over the options, which wait until it is read.
            GameHost.Do(() => heli.Fuel = heli.FuelMax);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.notifyAndGoPopupMenu.Active && MenuObjectManager.popupMenuPresent));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.HangarOptions, GameHost.Menu);
            Assert.Equal("Refuel", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.B);
            Assert.Equal(State.HangarOptions, GameHost.Menu);

            // Paint cycles the colours.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Paint", GameHost.Highlighted());
            // Paint advances ColorVariation by one, wrapping at 4: 3 becomes 0.
            int colour = heli.ColorVariation;
            GameHost.Press(Buttons.A);
            Assert.Equal((colour + 1) % 4, heli.ColorVariation);

            // Sell: half the price comes back and the helicopter is gone.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Sell", GameHost.Highlighted());
            credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            // Two A presses sell the helicopter and return to the hangar list.
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Hangar, GameHost.Menu);
            // The refund is Price / 2 in integer division, so a price of 15001 returns 7500.
            Assert.Equal(credits + heli.Price / 2, GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.DoesNotContain(heli, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.ToArray()));
        }

        [Fact]
        public void HangarStoreSellsAHelicopterIntoAnEmptySlot()
        {
            ToCarrier();
            // This opens the Hangar and moves down two slots. The campaign starts with two
            // helicopters, so the third slot is empty and A on it opens the store.
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.HelicopterStore, GameHost.Menu);
            // 10,000 credits buy no helicopter.
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active));
            Assert.Equal("Insufficient funds.", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));
            GameHost.Press(Buttons.A);

            // A million credits cover the second store entry. A opens the buyer and the second A
            // confirms the purchase.
            GameHost.Do(() => PlayerHelicopterManager.Credits = 1000000);
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.helicopterBuyerMenu.Active));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Hangar, GameHost.Menu);
            // The type is read from the store after the purchase. The credits must fall by that
            // type's price, and the new helicopter must fill slot index 2.
            PlayerHelicopter.HelicopterType bought = GameHost.Get(() => MenuObjectManager.StoreHelicopterType);
            Assert.Equal(1000000 - PlayerHelicopter.GetPrice(bought), GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(3, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters.Count));
            Assert.Equal(bought, GameHost.Get(() => PlayerHelicopterManager.playerHelicopters[2].helicopterType));
        }

        [Fact]
        public void ArmoryReloadsSellsAndBuysWeapons()
        {
            ToCarrier();
            // Armory is the third carrier entry. A opens the weapon list, and A on the first
            // weapon opens its options.
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Armory", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Armory, GameHost.Menu);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.ArmoryOptions, GameHost.Menu);
            PlayerWeapon weapon = GameHost.Get(() => PlayerWeaponManager.playerWeapons[0]);

            // Reload: the stick adds rounds, X fills the order, A buys it at the ammo cost.
            GameHost.Do(() => weapon.Ammo = weapon.AmmoMax - 20);
            Assert.Equal("Reload", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.reloaderMenu.Active));
            int credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            // Three frames of stick up, then three frames released, order one round. A buys it,
            // leaving AmmoMax − 19 and costing one AmmoCost.
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.UnitY);
            GameHost.Frames(3);
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            GameHost.Frames(3);
            GameHost.Press(Buttons.A);
            Assert.Equal(weapon.AmmoMax - 19, weapon.Ammo);
            Assert.Equal(credits - weapon.AmmoCost, GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(State.ArmoryOptions, GameHost.Menu);
            // Reopening the reloader and pressing X fills the remaining 19 rounds. Counted from
            // the credits read before the first buy, the total spent is 1 + 19 = 20 rounds.
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.X);
            GameHost.Press(Buttons.A);
            Assert.Equal(weapon.AmmoMax, weapon.Ammo);
            Assert.Equal(credits - 20 * weapon.AmmoCost, GameHost.Get(() => PlayerHelicopterManager.Credits));

            // Sell: the gun and its ammo are paid back and the weapon is gone.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Sell", GameHost.Highlighted());
            credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            int count = GameHost.Get(() => PlayerWeaponManager.playerWeapons.Count);
            // Two A presses sell the weapon and return to the armory list.
            GameHost.Press(Buttons.A);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Armory, GameHost.Menu);
            // The gun and its full magazine refund at 75%, and each part is truncated on its own.
            // A GunCost of 1000 gives 750, and an AmmoCost of 3 with an AmmoMax of 101 gives
            // 227.25, truncated to 227.
            Assert.Equal(credits + (int)(weapon.GunCost * 0.75f) + (int)(weapon.AmmoCost * weapon.AmmoMax * 0.75f), GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(count - 1, GameHost.Get(() => PlayerWeaponManager.playerWeapons.Count));
            Assert.DoesNotContain(weapon, GameHost.Get(() => PlayerWeaponManager.playerWeapons.ToArray()));

            // An empty slot opens the store; the buyer takes the gun's cost.
            for (int i = 0; i < count - 1; i++)
                GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.WeaponStore, GameHost.Menu);
            credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            // A on the first store entry opens the buyer for weapon type 0, and the second A pays
            // its gun cost. The list is back to count weapons, and the new weapon is not the one
            // that was sold.
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => MenuObjectManager.weaponBuyerMenu.Active));
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Armory, GameHost.Menu);
            Assert.Equal(credits - PlayerWeapon.GetGunCost((PlayerWeapon.WeaponType)0), GameHost.Get(() => PlayerHelicopterManager.Credits));
            Assert.Equal(count, GameHost.Get(() => PlayerWeaponManager.playerWeapons.Count));
            Assert.Contains(GameHost.Get(() => PlayerWeaponManager.playerWeapons.ToArray()), w => w != weapon && (int)w.weaponType == 0);

            // Short of credits, the store says so.
            GameHost.Do(() => PlayerHelicopterManager.Credits = 0);
            GameHost.Press(Buttons.DPadDown);
            GameHost.Press(Buttons.A);
            Assert.Equal(State.WeaponStore, GameHost.Menu);
            GameHost.Press(Buttons.A);
            Assert.Equal("Insufficient funds.", GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Description));
            Assert.True(GameHost.Get(() => MenuObjectManager.notificationPopupMenu.Active));
        }

        [Fact]
        public void BridgeViewsPilotsRepairsAndRefuels()
        {
            ToCarrier();
            // Bridge is the fourth carrier entry, three presses down.
            for (int i = 0; i < 3; i++)
                GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Bridge", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(State.Bridge, GameHost.Menu);

            // View Map: the map shows, no fuel burns, B comes back.
            float fuel = GameHost.Get(() => PlayerCarrier.Fuel);
            Assert.Equal("View Map", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            Assert.Equal(Game1.GameState.Map, GameHost.Get(() => Game1.gameState));
            Assert.True(GameHost.Get(() => PlayerCarrier.Viewing));
            GameHost.Frames(60);
            Assert.Equal(fuel, GameHost.Get(() => PlayerCarrier.Fuel));
            // B leaves the map and returns to the Bridge, with the game state back to Menus.
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Bridge, GameHost.Menu);
            Assert.Equal(Game1.GameState.Menus, GameHost.Get(() => Game1.gameState));

            // Pilot Carrier: the stick moves the carrier and carrier fuel burns.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Pilot Carrier", GameHost.Highlighted());
            // The start position is recorded, because 60 frames of stick right must move the
            // carrier more than 10 units along x and burn carrier fuel.
            Vector2 start = GameHost.Get(() => MapObjectManager.mapCarrier.Position);
            GameHost.Press(Buttons.A);
            Assert.True(GameHost.Get(() => PlayerCarrier.Piloting));
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.UnitX);
            GameHost.Frames(60);
            GameHost.Do(() => GameHost.Pad.LeftStick = Vector2.Zero);
            Assert.True(GameHost.Get(() => MapObjectManager.mapCarrier.Position.X) > start.X + 10);
            Assert.True(GameHost.Get(() => PlayerCarrier.Fuel) < fuel);
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Bridge, GameHost.Menu);

            // Repair Base: holding A turns credits into carrier armor.
            GameHost.Do(() => MapObjectManager.mapCarrier.ChangeArmor(-500));
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Repair Base", GameHost.Highlighted());
            GameHost.Press(Buttons.A);
            int credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            GameHost.Press(Buttons.A, 5);
            Assert.True(GameHost.Get(() => PlayerCarrier.Armor) > PlayerCarrier.maxArmor - 500);
            Assert.True(GameHost.Get(() => PlayerHelicopterManager.Credits) < credits);
            GameHost.Press(Buttons.B);

            // Purchase Fuel: holding A turns credits into carrier fuel.
            GameHost.Press(Buttons.DPadDown);
            Assert.Equal("Purchase Fuel", GameHost.Highlighted());
            // Fuel is read before the menu opens and credits after, and both must change while A
            // is held.
            fuel = GameHost.Get(() => PlayerCarrier.Fuel);
            GameHost.Press(Buttons.A);
            credits = GameHost.Get(() => PlayerHelicopterManager.Credits);
            GameHost.Press(Buttons.A, 5);
            Assert.True(GameHost.Get(() => PlayerCarrier.Fuel) > fuel);
            Assert.True(GameHost.Get(() => PlayerHelicopterManager.Credits) < credits);
            GameHost.Press(Buttons.B);
            Assert.Equal(State.Bridge, GameHost.Menu);
        }
    }
}
