/*
 * A centred popup that confirms starting a new campaign. The first selection switches to the
 * campaign game state, runs SaveManager's initial-data, progress and save calls in that order,
 * builds the map for MapObjectManager.Level and deploys the first player; the second selection
 * only closes the popup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    public class NewGameWarning : MenuObject
    {
        public NewGameWarning() : base(new Vector2(Game1.MainDisplayWidth / 2, Game1.MainDisplayHeight / 2), MenuType.Popup)
        {
            Name = "New Game Warning";
            Description = "Warning: starting a new\ngame will overwrite\ncurrent campaign save.\nStart a new game?";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignGame, 0);
            BackgroundManager.BackgroundElementsOn = false;

            SaveManager.SetInitialCampaignData();
            SaveManager.SaveDataToCampaignProgress();
            SaveManager.SaveGameData(true);

            // The map is built after the save calls, then player 0 is deployed with the first
            // helicopter.
            MapObjectManager.NewMap(MapObjectManager.Level);
            GameObjectManager.players[0].Deploy(PlayerHelicopterManager.playerHelicopters[0]);
        }

        public override void Select2()
        {
            base.Select2();
            Deactivate();
        }
    }
}
