using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if WINDOWS
using Microsoft.Xna.Framework.Input;
#endif
#if XBOX
using Microsoft.Xna.Framework.GamerServices;
#endif

namespace ChopperStormV1_5
{
    public class BaseRepairer : MenuObject
    {
        bool Ready = false;
        int Price = 10;
        public BaseRepairer()
            : base(new Vector2(640f, 360f), MenuType.Popup)
        {
            this.Name = "Repair Base";
            this.Description = "";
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
            this.Deactivate();
        }
        public override void Update()
        {
            if(InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Released) Ready = true;
            if (Ready)
            {
                if (InputManager.CheckJustPressed(this.playerIndex, Buttons.B) || InputManager.CheckJustPressed(playerIndex, Buttons.Back)) Select2();
                else if (InputManager.currentGamePadState[playerIndex].Buttons.A == ButtonState.Pressed)
                {
                    if (PlayerHelicopterManager.Credits < 10 * Price)
                    {
                        Deactivate();
                        InputManager.NeutralizeControlState();
                        MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                        MenuObjectManager.notificationPopupMenu.Description = "Insufficient Funds.";
                        MenuObjectManager.notificationPopupMenu.ShowAButton = true;
                        MenuObjectManager.notificationPopupMenu.ShowBButton = false;
                    }
                    else
                    {
                        if (PlayerCarrier.Armor >= PlayerCarrier.maxArmor)
                        {
                            Deactivate();
                            InputManager.NeutralizeControlState();
                            MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                            MenuObjectManager.notificationPopupMenu.Description = "Base is fully repaired.";
                            MenuObjectManager.notificationPopupMenu.ShowAButton = true;
                            MenuObjectManager.notificationPopupMenu.ShowBButton = false;
                        }
                        else
                        {
                            PlayerHelicopterManager.Credits -= 10 * Price;//Each iteration costs 100 credits
                            MapObjectManager.mapCarrier.ChangeArmor(10);
                        }
                    }
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            string text = Price.ToString() + " Credit/Armor";
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -120), Color.White);
            text = "Credits: " + PlayerHelicopterManager.Credits.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, -30), Color.White);
            text = "Base Armor: " + ((int)PlayerCarrier.Armor).ToString() + "/" + PlayerCarrier.maxArmor.ToString();
            spriteBatch.DrawString(Font, text, Position + new Vector2(-0.5f * Font.MeasureString(text).X, 0), Color.White);
        }
    }
}
