/*
 * Main-menu entry that opens the campaign menu for the selecting player and returns to the title
 * on B or Back. In trial mode it also draws an X prompt to unlock the full game, and pressing X
 * starts a direct purchase.
 */
namespace ChopperStormV1_5
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Graphics;

	class CampaignMenu : MenuObject
	{
		public CampaignMenu(Vector2 position) : base(position, MenuType.Normal)
		{
			Name = "Campaign";
	
			Description = "Play Campaign Mode";
		}

		public override void Update()
		{
			base.Update();
			
			// Requiring Pressed now and Released last frame makes each press act once rather than
			// on every frame it is held; the title menu is opened with player 0, not playerIndex.
			if ((InputManager.currentGamePadState[playerIndex].Buttons.B == ButtonState.Pressed && InputManager.previousGamePadState[playerIndex].Buttons.B == ButtonState.Released) ||
				(InputManager.currentGamePadState[playerIndex].Buttons.Back == ButtonState.Pressed &&	InputManager.previousGamePadState[playerIndex].Buttons.Back == ButtonState.Released))
			{
				MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Title, 0);
			}

            if (MarketplaceManager.IsTrialMode)
            {
                // Reads pad 0 whatever playerIndex is.
                if (InputManager.CheckJustPressed(0, Buttons.X)) Select3();
            }
		}

		public override void Select1()
		{
			base.Select1();
	
			MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignMenu, playerIndex);
		}

        public void Select3()
        {
            base.Select1();
            
            MarketplaceManager.DirectPurchase();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // The prompt is hidden while the arcade or boss rush entry is highlighted.
            if (MarketplaceManager.IsTrialMode && !MenuObjectManager.arcadeMenu.Highlighted && !MenuObjectManager.bossRushMenu.Highlighted)
            {
                MenuObjectManager.DrawButton(spriteBatch, Buttons.X, new Vector2(850, 76), FontManager.HUDFont, "Unlock Full Game");
            }
        }
	}
}
