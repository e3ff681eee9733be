/*
 * A message popup placed at (640, 360). Callers call Initialize and then set Description to the
 * text, and either select action closes it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ChopperStormV1_5
{
    public class NotificationPopup : MenuObject
    {
        public NotificationPopup()
            : base(new Vector2(640, 360), MenuType.Popup)
        {
            this.Name = "Notification";
            this.Description = "";
        }
        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
        }
        public override void Select1()
        {
            base.Select1();
            this.Deactivate();
        }
        public override void Select2()
        {
            base.Select2();
            this.Deactivate();
        }

    }
}
