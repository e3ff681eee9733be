/*
 * A confirmation popup for selling the weapon at MenuObjectManager.CurrentWeaponIndex. Confirm
 * credits its sale value, unequips and removes it, and goes to the armory. Cancel returns to the
 * armory options with the Sell entry highlighted. Draw shows the same two amounts that confirm
 * credits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class WeaponSeller : MenuObject
    {
        public WeaponSeller()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Sell Weapon";
            Description = "";
        }

        public override void Select1()
        {
            base.Select1();

            // The gun and ammo refunds are truncated separately. With GunCost 1000 and a factor of
            // 0.5 the gun gives 500, while an ammo cost of 3 times 7 rounds times 0.5 gives 10.5,
            // credited as 10.
            PlayerHelicopterManager.Credits += (int)(PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].GunCost * PlayerWeaponManager.GunSaleFactor);
            PlayerHelicopterManager.Credits += (int)(PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].AmmoCost * PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].Ammo * PlayerWeaponManager.AmmoSaleFactor);
            // Unequipping comes before RemoveAt so it acts on the index while that index still
            // names the sold weapon.
            PlayerWeaponManager.UnequipWeapon(MenuObjectManager.CurrentWeaponIndex);
            PlayerWeaponManager.playerWeapons.RemoveAt(MenuObjectManager.CurrentWeaponIndex);

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Armory, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArmoryOptions, playerIndex);
            // Highlight runs after GotoMenu so the cursor lands on the Sell entry of the options
            // just opened.
            MenuObjectManager.Highlight(MenuObjectManager.sellWeaponMenu, playerIndex);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // Both amounts use the same formulas as Select1, so the prices shown are the credits
            // paid.
            string str = "Weapon Price: " + ((int)(PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].GunCost * PlayerWeaponManager.GunSaleFactor)).ToString("N", Game1.numberFormatInfo) + " Credits";
            spriteBatch.DrawString(Font, str, Position + new Vector2(-0.5f * Font.MeasureString(str).X, -60), Color.White);

            str = "Ammo Price: " + ((int)(PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].AmmoCost * PlayerWeaponManager.playerWeapons[MenuObjectManager.CurrentWeaponIndex].Ammo * PlayerWeaponManager.AmmoSaleFactor)).ToString("N", Game1.numberFormatInfo) + " Credits";
            spriteBatch.DrawString(Font, str, Position + new Vector2(-0.5f * Font.MeasureString(str).X, -30), Color.White);
        }
    }
}
