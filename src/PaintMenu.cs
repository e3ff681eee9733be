using Microsoft.Xna.Framework;
#if WINDOWS
using Microsoft.Xna.Framework.Input;
#endif
#if XBOX
using Microsoft.Xna.Framework.GamerServices;
#endif

namespace ChopperStormV1_5
{
    class PaintMenu : MenuObject
    {
        public PaintMenu(Vector2 position)
            : base(position, MenuType.Normal)
        {
            this.Name = "Paint";
            this.Description = "Change the appearence of this helicopter.";
        }
        public override void Select1()
        {
            base.Select1();
            PlayerHelicopter playerHelicopter = PlayerHelicopterManager.playerHelicopters[MenuObjectManager.CurrentChopperIndex];
            playerHelicopter.ColorVariation++;
            if (playerHelicopter.ColorVariation == 4) playerHelicopter.ColorVariation = 0;
        }
    }
}
