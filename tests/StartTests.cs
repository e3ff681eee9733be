/*
 * Drives the game from its opening screens to the main menu with simulated pad presses, then
 * checks the menu's items in screen order, player 0's name and that the down pad moves the
 * highlight.
 */
using ChopperStormV1_5;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;
using Xunit;

namespace ChopperStorm.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleToMainMenuThroughThePad()
        {
            // Back to the screen the game starts on, whatever ran before.
            GameHost.Do(() => { Game1.QuitGame(0, true, false); MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Logo, 0); });
            // Either state passes here, since the logo may already have given way to the autosave
            // warning when this is first checked.
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Logo || MenuObjectManager.menuState == MenuObjectManager.MenuState.AutosaveWarning));
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.AutosaveWarning));
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Title));

            GameHost.Press(Buttons.Start);
            Assert.True(GameHost.Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Main));

            // Sorting by Y gives the items in on-screen order, top to bottom; only the first eight
            // are compared.
            string[] items = GameHost.Get(() => MenuObjectManager.menuObjects.Where(m => m.Active).OrderBy(m => m.Position.Y).Select(m => m.Name).ToArray());
            Assert.Equal(new[] { "Campaign", "Arcade", "Boss Rush", "Versus", "Medals", "Help", "Options", "Exit" }, items.Take(8));
            Assert.Equal(Environment.UserName, GameHost.Get(() => InputManager.GetPlayerName(0)));

            string first = GameHost.Get(() => MenuObjectManager.menuObjects.First(m => m.Active && m.Highlighted).Name);
            // One press moves the highlight one item down, from Campaign to Arcade.
            GameHost.Press(Buttons.DPadDown);
            string second = GameHost.Get(() => MenuObjectManager.menuObjects.First(m => m.Active && m.Highlighted).Name);
            Assert.Equal("Campaign", first);
            Assert.Equal("Arcade", second);
        }
    }
}
