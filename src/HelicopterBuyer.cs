/*
 * A centred purchase-confirmation popup for the helicopter type currently chosen in the store.
 * Confirming deducts that type's price from the shared credits, adds the helicopter and moves to
 * the hangar. Backing out returns to the store.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    public class HelicopterBuyer : MenuObject
    {
        public HelicopterBuyer() :
            base(new Vector2(640f, 360f), MenuType.Popup)
        {
            this.Name = "Buy Helicopter";
            this.Description = "";
        }

        public override void Select1()
        {
            base.Select1();

            // The price is looked up again at confirmation time from the same store selection that
            // Draw displays.
            PlayerHelicopterManager.Credits -= PlayerHelicopter.GetPrice(MenuObjectManager.StoreHelicopterType);
            PlayerHelicopterManager.AddHelicopter(MenuObjectManager.StoreHelicopterType);
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Hangar, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HelicopterStore, playerIndex);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            string str = "Price: " + PlayerHelicopter.GetPrice(MenuObjectManager.StoreHelicopterType).ToString("N", Game1.numberFormatInfo) + " Credits";
            // The text is centred horizontally on the popup by offsetting it half its measured
            // width, and it sits 15 pixels above the popup's position.
            spriteBatch.DrawString(Font, str, Position + new Vector2(-0.5f * Font.MeasureString(str).X, -15), Color.White);

        }

    }
}
