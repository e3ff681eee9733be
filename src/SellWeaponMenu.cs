/*
 * A menu entry that, when chosen, deactivates every menu and opens the weapon seller popup for the
 * same player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class SellWeaponMenu : MenuObject
    {
        public SellWeaponMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "Sell";
            Description = "Sell this weapon.";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.DeactivateAllMenus();
            // WeaponSeller acts on MenuObjectManager.CurrentWeaponIndex, so that index must
            // already name the weapon to sell.
            MenuObjectManager.weaponSellerMenu.Initialize(playerIndex);
        }
    }
}
