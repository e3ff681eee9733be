/*
 * A carrier menu entry labelled Pilot Carrier. Selecting it leaves the menus for the campaign map
 * with the carrier under the player's control. Pressing B or Back returns to the Carrier menu with
 * the bridge entry highlighted for the same player.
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
    public class PilotMenu : MenuObject
    {
        #region Initialization

        public PilotMenu(Vector2 position)
            : base(position, MenuObject.MenuType.Normal)
        {
            this.Name = "Pilot Carrier";
            this.Description = "Move the aerial fortress.";
        }

        #endregion

        #region Update Methods

        public override void Update()
        {
            base.Update();

            // Checked after base.Update, for this entry's player only, and handled through
            // Select2.
            if (InputManager.CheckJustPressed(this.playerIndex, Buttons.B) || InputManager.CheckJustPressed(this.playerIndex, Buttons.Back))
                this.Select2();
        }

        #endregion

        #region Methods

        public override void Select1()
        {
            base.Select1();

            // Starts the looping Wind track; the loop makes the same call four times.
            for (int i = 0; i < 4; i++)
                MusicManager.Play(MusicManager.Wind, true);

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.CampaignGame, 0);
            // Switches the game to the map, deactivates the map players and turns carrier viewing
            // off and piloting on.
            Game1.gameState = Game1.GameState.Map;
            MapObjectManager.mapPlayers.Deactivate();
            PlayerCarrier.Viewing = false;
            PlayerCarrier.Piloting = true;
        }

        public override void Select2()
        {
            base.Select2();

            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Carrier, this.playerIndex);
            // Highlights the bridge entry so the cursor returns to it for this player.
            MenuObjectManager.Highlight(MenuObjectManager.bridgeMenu, this.playerIndex);
        }

        #endregion 
    }
}
