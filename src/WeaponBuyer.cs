/*
 * A confirmation popup for buying the weapon type in MenuObjectManager.StoreWeaponType. Confirm
 * subtracts its gun cost from credits, adds the weapon and goes to the armory, while cancel
 * returns to the weapon store. Draw shows the price.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class WeaponBuyer : MenuObject
    {
        public WeaponBuyer()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Buy Weapon";
            Description = "";
        }

        public override void Select1()
        {
            base.Select1();

            // The price shown and the price charged both come from GetGunCost for StoreWeaponType,
            // so they match.
            PlayerHelicopterManager.Credits -= PlayerWeapon.GetGunCost(MenuObjectManager.StoreWeaponType);
            PlayerWeaponManager.AddWeapon(MenuObjectManager.StoreWeaponType);
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Armory, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.WeaponStore, playerIndex);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            string str = "Price: " + PlayerWeapon.GetGunCost(MenuObjectManager.StoreWeaponType).ToString("N", Game1.numberFormatInfo) + " Credits";
            // Shifting left by half the measured width centres the text over Position, 30 units
            // above it.
            spriteBatch.DrawString(Font, str, Position + new Vector2(-0.5f * Font.MeasureString(str).X, -30), Color.White);
        }
    }
}
