/*
 * Adds a "Purchase Fuel" menu entry. Selecting it runs the base selection and then initializes
 * baseRefuelerMenu for the same player index, after which the player can buy more fuel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    public class PurchaseFuelMenu : MenuObject
    {
        // Constructor. Call base constructor too.
        public PurchaseFuelMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Purchase Fuel";
            Description = "Buy more fuel.";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.baseRefuelerMenu.Initialize(playerIndex);
        }
    }
}
