#region File Description
//-----------------------------------------------
// ChopperStorm
// Floating text that shows cash being added.
//-----------------------------------------------
#endregion
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ChopperStormV1_5
{
    /// <summary>
    /// To tell the player how much cash they picked up, or are about to pick up.
    /// </summary>
    
    class AddedCashShower
    {
        /// <summary>
        /// Set by Initialize and cleared by Update once DisplayTimer counts down to zero, so one
        /// instance can be reset and shown again.
        /// </summary>
        public bool Active;

        Vector2 Position;
        int DisplayTimer;

        int CashAmount;

        public void Initialize(Vector2 position, int amount)
        {
            Active = true;
            Position = position;
            CashAmount = amount;
            // 180 updates of display time; Update moves the text up one pixel per update, so it
            // rises 180 pixels before Active goes false.
            DisplayTimer = 180;
        }

        public void Update()
        {
            DisplayTimer--;
            // The check runs after the decrement, so Initialize's 180 gives exactly 180 active
            // updates.
            if (DisplayTimer == 0) Active = false;
            Position.Y -= 1;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            string cashString;
            // Arcade stages label the amount as score and other stages as credit; the "N" format
            // applies the game's shared number formatting.
            if (Game1.CurrentStage is ArcadeStage) cashString = ("Score + " + CashAmount.ToString("N", Game1.numberFormatInfo));
            else cashString = ("Credit + " + CashAmount.ToString("N", Game1.numberFormatInfo));

            // Subtracting half the measured size centres the text on Position; a black copy 2
            // pixels right and down is drawn first, then the white text on top, as a drop shadow.
            spriteBatch.DrawString(FontManager.HUDFont, cashString, Position - 0.5f * FontManager.HUDFont.MeasureString(cashString) + new Vector2(2), Color.Black);
            spriteBatch.DrawString(FontManager.HUDFont, cashString, Position - 0.5f * FontManager.HUDFont.MeasureString(cashString), Color.White);
        }


    }
}
