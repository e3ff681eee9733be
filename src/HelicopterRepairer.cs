/*
 * Popup repair station for the hangar. While A is held, it spends credits to add armor to the
 * currently selected helicopter in steps of 10, and B returns to the hangar options with the
 * repair entry highlighted. Running out of credits or reaching full armor closes the popup and
 * opens a notify popup that returns to the same menu. Draw shows current credits and the
 * helicopter's armor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    public class HelicopterRepairer : MenuObject
    {
        /// <summary>
        /// Stays false after Initialize until A is seen released, so the press that opened the
        /// popup does not immediately start buying repairs.
        /// </summary>
        bool Ready;
        /// <summary>
        /// Credits per armor point; both the description and the step cost are built from it.
        /// </summary>
        int Price = 1;

        public HelicopterRepairer()
            :
            base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Repair Station";
            // Built once in the constructor, so changing Price later does not update this text.
            Description = Price.ToString() + " Credit/Armor\n\n\n";
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);

            Ready = false;
        }

        /// <summary>
        /// Left empty; purchases come from Update instead.
        /// </summary>
        public override void Select1()
        {
        }

        public override void Select2()
        {
            base.Select2();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.HangarOptions, playerIndex);
            MenuObjectManager.Highlight(MenuObjectManager.repairMenu, playerIndex);
        }

        public override void Update()
        {
            if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Released)
                Ready = true;

            if (Ready)
            {
                if (InputManager.CheckJustPressed(playerIndex, Buttons.B))
                    Select2();
                else if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed)
                {
                    // Each step costs 10 times Price, so the funds check asks for that much.
                    if (PlayerHelicopterManager.Credits < 10 * Price)
                    {
                        Deactivate();
                        MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
                        MenuObjectManager.notifyAndGoPopupMenu.Description = "Insufficient funds.";
                        MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.HangarOptions, false, MenuObjectManager.repairMenu);
                    }
                    else
                    {
                        PlayerHelicopter chop = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
                        // A fully repaired helicopter blocks the purchase before any credits are
                        // taken.
                        if (chop.Armor >= chop.ArmorMax)
                        {
                            Deactivate();
                            MenuObjectManager.notifyAndGoPopupMenu.Initialize(playerIndex);
                            MenuObjectManager.notifyAndGoPopupMenu.Description = "Helicopter is fully\nrepaired.";
                            MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.HangarOptions, false, MenuObjectManager.repairMenu);
                        }
                        else
                        {
                            // Each update with A held buys one step; with Price 1 that is 10
                            // credits for 10 armor.
                            PlayerHelicopterManager.Credits -= 10 * Price;
                            chop.AddArmor(10);
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            PlayerHelicopter chop = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
            base.Draw(spriteBatch);
            string text = "Credits: " + PlayerHelicopterManager.Credits.ToString("N", Game1.numberFormatInfo);
            // Both lines are centered on Position by shifting them left half their measured width,
            // and they sit 15 pixels above and below it.
            spriteBatch.DrawString(Font, text, Position + new Vector2(-.5f * Font.MeasureString(text).X, -15), Color.White);
            text = "Armor: " + ((int)chop.Armor).ToString() + "/" + chop.ArmorMax.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-.5f * Font.MeasureString(text).X, 15), Color.White);
        }
    }
}
