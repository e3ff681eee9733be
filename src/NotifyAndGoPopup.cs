/*
 * Notification popup that, once SetUp has stored a target menu, sends the player there on confirm
 * and highlights a given entry if one was supplied. Cancel does the same unless the popup was set
 * up as cancelable, in which case it only closes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    public class NotifyAndGoPopup : MenuObject
    {
        /// <summary>
        /// May be null, in which case no entry is highlighted after leaving.
        /// </summary>
        private MenuObject ObjectToHighlight;
        private MenuObjectManager.MenuState menuState;
        private bool cancelable;

        public NotifyAndGoPopup()
            :
            base(new Vector2(640, 360), MenuType.Popup)
        {
            Name = "Notification";
            Description = "";
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
        }

        /// <summary>
        /// Callers in this code run Initialize, set Description and then call SetUp.
        /// </summary>
        public void SetUp(MenuObjectManager.MenuState state, bool canCancel, MenuObject objectToHighlight)
        {
            menuState = state;
            cancelable = canCancel;
            InputManager.NeutralizeControlState();
            ObjectToHighlight = objectToHighlight;
        }

        public override void Select1()
        {
            base.Select1();
            MenuObjectManager.GotoMenu(menuState, playerIndex);
            if (ObjectToHighlight != null)
                MenuObjectManager.Highlight(ObjectToHighlight, playerIndex);
        }

        public override void Select2()
        {
            base.Select2();
            if (cancelable)
                Deactivate();
            else
            {
                MenuObjectManager.GotoMenu(menuState, playerIndex);
                if (ObjectToHighlight != null)
                    MenuObjectManager.Highlight(ObjectToHighlight, playerIndex);
            }
        }
    }
}
