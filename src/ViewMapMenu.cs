/*
 * This entry leaves the menus for a look at the campaign map. It plays the wind track, sets the
 * CampaignGame menu state for player 0, switches the game to Map state, deactivates mapPlayers,
 * and marks the carrier as viewing rather than piloting.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Option that allows player(s) to view the battlefield on the campaign map.
    /// </summary>
    public class ViewMapMenu : MenuObject
    {
        public ViewMapMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            Name = "View Map";
            Description = "Survey the battlefield without consuming fuel.";
        }

        public override void Select1()
        {
            base.Select1();
            MusicManager.Play(MusicManager.Wind, true);
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignGame, 0);
            Game1.gameState = Game1.GameState.Map;
            MapObjectManager.mapPlayers.Deactivate();
            PlayerCarrier.Piloting = false;
            PlayerCarrier.Viewing = true;
        }
    }
}
