/*
 * A menu entry whose selection runs the base step and then initializes the shared reset-scores
 * popup for the selecting player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    class ResetScoresMenu : MenuObject
    {
        public ResetScoresMenu(Vector2 position)
            :base(position, MenuType.Normal)
        {
            Name = "Reset Scores";
            Description = "Reset All Score Tables";
        }
        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.resetScoresPopup.Initialize(playerIndex);
        }
    }
}
