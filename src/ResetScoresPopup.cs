/*
 * A centred popup that wipes every stored arcade and boss high score on confirmation. It then
 * reuses the shared notification popup, showing only its A button, to report the reset.
 */
namespace ChopperStormV1_5
{
    public class ResetScoresPopup : MenuObject
    {
        public ResetScoresPopup() :
            base(new Microsoft.Xna.Framework.Vector2(640f, 360f), MenuType.Popup)
        {
            this.Name = "Reset Scores?";
            this.Description = "Are you sure you want\nto reset all scores?\nThis will reset all\narcade and boss tables.";
        }

        public override void Select1()
        {
            // The select sound is played here directly instead of through base.Select1.
            SoundManager.PlaySelect();
            SaveManager.ResetHighScores();
            this.Deactivate();
            // Input is neutralised after this popup closes and before the notification opens, so
            // the press that confirmed the reset does not also act on the notification.
            InputManager.NeutralizeControlState();

            MenuObjectManager.notificationPopupMenu.Description = "Scores were reset.";
            MenuObjectManager.notificationPopupMenu.ShowBButton = false;
            MenuObjectManager.notificationPopupMenu.ShowAButton = true;
            // The notification is initialised only after its text and buttons are set, so it opens
            // with the new message.
            MenuObjectManager.notificationPopupMenu.Initialize(playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            this.Deactivate();
        }
    }
}
