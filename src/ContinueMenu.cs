/*
 * Main-menu entry that resumes a saved campaign: when the saved level is above zero it switches to
 * the campaign game, loads the saved progress, builds that level's map and deploys the first
 * player into the first helicopter. Otherwise it shows a notification popup saying no save data
 * exists.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class ContinueMenu : MenuObject
    {
        public ContinueMenu(Vector2 position)
            :
            base(position, MenuType.Normal)
        {
            Name = "Continue";
            Description = "Resume Current Campaign";
        }

        public override void Select1()
        {
            // A saved level of zero or less counts as no progress, so the popup branch runs
            // instead.
            if (SaveManager.savedGameData.Level > 0)
            {
                base.Select1();
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignGame, 0);
                BackgroundManager.BackgroundElementsOn = false;
                // Runs before NewMap, which reads MapObjectManager.Level.
                SaveManager.SaveDataToCampaignProgress();
                MapObjectManager.NewMap(MapObjectManager.Level);
                // The guard keeps Deploy from running when the helicopter list is empty.
                if (PlayerHelicopterManager.playerHelicopters.Count > 0)
                    GameObjectManager.players[0].Deploy(PlayerHelicopterManager.playerHelicopters[0]);
            }
            else
            {
                SoundManager.PlayDeselect();
                InputManager.NeutralizeControlState();
                MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
                MenuObjectManager.notificationPopupMenu.ShowAButton = true;
                MenuObjectManager.notificationPopupMenu.ShowBButton = true;
                MenuObjectManager.notificationPopupMenu.Description = "No campaign progress\nsave data detected.";
            }
        }
    }
}
