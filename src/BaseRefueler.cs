/*
 * Runs a popup in which a player spends credits to add fuel to the carrier base for as long as A
 * is held. Each Update reads the gamepad. B or Back closes the popup. A either buys fuel, or hands
 * over to the shared notification popup when credits are short or the tanks are full. Draw shows
 * the price, the current credits and the base's fuel level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    public class BaseRefueler : MenuObject
    {
        /// <summary>
        /// Stays false after Initialize until A is seen released, so an A press still held when the
        /// popup opens buys nothing.
        /// </summary>
        private bool Ready;
        /// <summary>
        /// Credits per unit of fuel; a purchase needs 10 * Price credits on hand, which is 100 at
        /// the default price.
        /// </summary>
        private int Price = 10;
        public BaseRefueler()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Refuel Base";
            Description = "";
        }
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            Ready = false;
        }
        public override void Select1()
        {
        }
        public override void Select2()
        {
            base.Select2();
            Deactivate();
        }
        public override void Update()
        {
            if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Released)
                Ready = true;
            if (Ready)
            {
                if (InputManager.CheckJustPressed(playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back))
                    Select2();
                else if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed)
                {
                    // A is tested as held rather than just pressed, so every Update with A down
                    // makes another purchase until credits drop below 10 * Price or the tanks
                    // fill.
                    if (PlayerHelicopterManager.Credits < 10 * Price)
                    {
                        // This popup is deactivated before the notification popup is initialized
                        // so the message replaces it; the full-tank branch below repeats the same
                        // steps.
                        Deactivate();
                        InputManager.NeutralizeControlState();
                        MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                        MenuObjectManager.notificationPopupMenu.Description = "Insufficient funds.";
                        MenuObjectManager.notificationPopupMenu.ShowAButton = true;
                        MenuObjectManager.notificationPopupMenu.ShowBButton = false;
                    }
                    else
                    {
                        // The fuel check only looks for a full tank. A partly full tank is
                        // charged only for the fuel that fits, when that is less than 10.
                        if (PlayerCarrier.Fuel >= PlayerCarrier.maxFuel)
                        {
                            Deactivate();
                            InputManager.NeutralizeControlState();
                            MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                            MenuObjectManager.notificationPopupMenu.Description = "Base fuel tanks are full.";
                            MenuObjectManager.notificationPopupMenu.ShowAButton = true;
                            MenuObjectManager.notificationPopupMenu.ShowBButton = false;
                        }
                        else
                        {
                            // Example: Fuel 95 of 100 at Price 10 costs min(10, 5) * 10 = 50
                            // credits.
                            PlayerHelicopterManager.Credits -= (int)(MathHelper.Min(10, PlayerCarrier.maxFuel - PlayerCarrier.Fuel) * Price);
                            PlayerCarrier.ChangeFuel(10);
                        }
                    }
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Each line is centred on Position by shifting it left by half its measured width; the
            // vertical offsets -120, -30 and 0 put the price above the credits and the fuel.
            string text = Price.ToString("N", Game1.numberFormatInfo) + " Credit/Fuel";
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -120), Color.White);

            text = "Credits: " + PlayerHelicopterManager.Credits.ToString("N", Game1.numberFormatInfo);
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -30), Color.White);

            text = "Base Fuel: " + ((int)PlayerCarrier.Fuel).ToString() + "/" + (PlayerCarrier.maxFuel).ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, 0), Color.White);
        }
    }
}
