using Microsoft.Xna.Framework;
#if WINDOWS
using Microsoft.Xna.Framework.Input;
#endif
#if XBOX
using Microsoft.Xna.Framework.GamerServices;
#endif

namespace ChopperStormV1_5
{
    public class ScreenAdjustMenu : MenuObject
    {
        public ScreenAdjustMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            this.Name = "Screen Adjust";
            this.Description = "Adjust Screen Size and Position";
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.screenAdjusterMenu.Initialize(this.playerIndex);
        }
    }
}
