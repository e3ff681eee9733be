/*
 * Menu entry that, when selected, deactivates all menus and hands this entry's player to the
 * helicopter sell menu.
 */
namespace ChopperStormV1_5
{
	using Microsoft.Xna.Framework;

	public class SellHelicopterMenu : MenuObject
	{
		public SellHelicopterMenu(Vector2 position) : base(position, MenuType.Normal)
		{
			Name = "Sell";
	
			Description = "Sell this helicopter.";
		}
		
		public override void Select1()
		{
			base.Select1();
	
			MenuObjectManager.DeactivateAllMenus();
	
			MenuObjectManager.helicopterSellMenu.Initialize(playerIndex);
		}
	}
}
