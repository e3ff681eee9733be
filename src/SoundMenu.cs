/*
 * A menu entry that raises or lowers the saved sound volume in 0.1 steps between 0 and 1. It shows
 * ten times the value and applies it to SoundEffect.MasterVolume immediately. Pressing B leaves
 * the entry: it returns to the main menu or the pause menu depending on the game state, saves, and
 * highlights the options entry.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class SoundMenu : MenuObject
    {
        public SoundMenu(Vector2 position) : base(position, MenuType.Toggle)
        {
            Name = "Sound";
            Description = "Adjust Sound Volume";
            // The volume is shown as ten times the stored value, so 0.7 is displayed as 7.
            ValueString = (10f * SaveManager.savedGameData.SoundVolume).ToString();
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            // The text is recomputed on each Initialize, so it reflects the saved volume at that
            // moment rather than at construction.
            ValueString = (10f * SaveManager.savedGameData.SoundVolume).ToString();
        }

        public override void Select1()
        {
            // Does nothing at the maximum, including the base selection behaviour. Otherwise it
            // adds 0.1, rounds to the nearest tenth so repeated float steps do not drift, caps at
            // 1, and updates both the text and the master volume.
            if (SaveManager.savedGameData.SoundVolume < 1f)
            {
                base.Select1();
                SaveManager.savedGameData.SoundVolume += 0.1f;
                SaveManager.savedGameData.SoundVolume = (float)(0.1f * Math.Round(10f * SaveManager.savedGameData.SoundVolume));
                if (SaveManager.savedGameData.SoundVolume > 1)
                    SaveManager.savedGameData.SoundVolume = 1;
                ValueString = (10f * SaveManager.savedGameData.SoundVolume).ToString();

                SoundEffect.MasterVolume = SaveManager.savedGameData.SoundVolume;
            }
        }

        public override void Select2()
        {
            // The mirror of Select1: it does nothing at 0, and otherwise subtracts 0.1, rounds to
            // a tenth, floors at 0 and applies the result.
            if (SaveManager.savedGameData.SoundVolume > 0f)
            {
                base.Select2();
                SaveManager.savedGameData.SoundVolume -= 0.1f;
                SaveManager.savedGameData.SoundVolume = (float)(0.1f * Math.Round(10f * SaveManager.savedGameData.SoundVolume));
                if (SaveManager.savedGameData.SoundVolume < 0)
                    SaveManager.savedGameData.SoundVolume = 0;
                ValueString = (10f * SaveManager.savedGameData.SoundVolume).ToString();

                SoundEffect.MasterVolume = SaveManager.savedGameData.SoundVolume;
            }
        }

        public void Select3()
        {
            base.Select2();
            // The destination depends on the game state: the Menus state returns to the main menu,
            // and any other state returns to the pause menu.
            if (Game1.gameState == Game1.GameState.Menus)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, playerIndex);
            else
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Paused, playerIndex);
            SaveManager.SaveGameData(false);
            MenuObjectManager.Highlight(MenuObjectManager.optionsMenu, playerIndex);
        }

        public override void Update()
        {
            base.Update();

            // Pressing B on the controller that owns this entry triggers Select3 after the base
            // update.
            if (InputManager.CheckJustPressed(playerIndex, Buttons.B))
                Select3();
        }
    }
}
