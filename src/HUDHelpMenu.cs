/*
 * Draws a labelled mock-up of the in-game HUD next to MenuObjectManager.HelpPosition, but only
 * while this help-menu entry is highlighted. Every value shown is a fixed sample. Draw first runs
 * the base drawing. It then lays out text labels, a sample player name, armor and fuel bars sized
 * from the Heli4 maxima, three weapon symbols with ammo counts, a red border on the selected
 * weapon slot, and rows of life and bomb icons. Selecting this entry has no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class HUDHelpMenu : MenuObject
    {
        public HUDHelpMenu(Vector2 position) : base(position, MenuType.Normal)
        {
            Name = "HUD";
            Description = "";
        }

        /// <summary>
        /// Selection does nothing here, and this override does not call the base Select1.
        /// </summary>
        public override void Select1()
        {
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // The help content appears only while this entry is highlighted; otherwise only the
            // base drawing shows.
            if (Highlighted)
            {
                // Lives and bombs.
                spriteBatch.DrawString(FontManager.HUDFont, "Arcade Lives", MenuObjectManager.HelpPosition + new Vector2(-70, 20), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "Arcade Bombs", MenuObjectManager.HelpPosition + new Vector2(-70, 45), Color.White);

                spriteBatch.DrawString(FontManager.HUDFont, "Ammo", MenuObjectManager.HelpPosition + new Vector2(180, 95), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "Armor", MenuObjectManager.HelpPosition + new Vector2(370, 20), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "Fuel", MenuObjectManager.HelpPosition + new Vector2(370, 45), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "Primary Weapon", MenuObjectManager.HelpPosition + new Vector2(370, 70), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "Secondary Weapons", MenuObjectManager.HelpPosition + new Vector2(370, 120), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "(Selected)", MenuObjectManager.HelpPosition + new Vector2(370, 145), Color.Red);

                // Heli4 is a fixed sample type; its armor and fuel maxima set both the fill and
                // the width of the sample bars.
                var heliType = PlayerHelicopter.HelicopterType.Heli4;
                // The sample HUD is right-aligned to an anchor 350 pixels right of the help
                // position, so each element below subtracts its own width from position.X.
                var position = MenuObjectManager.HelpPosition + new Vector2(350, 0);

                // Draw player name.
                var thisText = "Player Name";
                var textSize = FontManager.HUDFont.MeasureString(thisText);
                // Text is drawn twice: the black copy sits 2 pixels right of and 2 pixels below
                // the white copy, giving a drop shadow.
                spriteBatch.DrawString(FontManager.HUDFont, thisText, new Vector2(position.X - textSize.X, position.Y + 2f), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, thisText, new Vector2(position.X - 2 - textSize.X, position.Y), Color.White);

                // Draw status bars.
                var armorWidth = (int) (0.1f*PlayerHelicopter.GetArmorMax(heliType));
                var fuelWidth = (int) (0.1f*PlayerHelicopter.GetFuelMax(heliType));
                // The armor sample is filled to 2/5 of its maximum using integer division, so a
                // maximum of 500 shows 200. The fuel bar below shows 4/5, computed in float and
                // then truncated to int.
                HUDManager.DrawStatusBar(spriteBatch, (2*PlayerHelicopter.GetArmorMax(heliType))/5, PlayerHelicopter.GetArmorMax(heliType), false, true,
                                   (int) (position.X - armorWidth), (int) (position.Y + 35), armorWidth, 15, HUDManager.StatusBarSprite, Color.Red,
                                   Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.White, 0,
                                    HUDManager.StatusBarSprite, Color.DarkRed, true);
                HUDManager.DrawStatusBar(spriteBatch, (int) ((4f*PlayerHelicopter.GetFuelMax(heliType))/5f), PlayerHelicopter.GetFuelMax(heliType), false, true,
                                   (int) (position.X - fuelWidth), (int) position.Y + 50, fuelWidth, 15, HUDManager.StatusBarSprite, Color.Lime,
                                   Game1.WhitePixel, Color.Black, 1, Game1.WhitePixel, Color.White, 0,
                                    HUDManager.StatusBarSprite, Color.DarkGreen, true);

                // Draw weapon items.
                Rectangle sourceRectangle;
                // Each pass picks a sample ammo count and weapon symbol. Rows are 32 pixels apart,
                // starting 70 below the anchor.
                for (var i = 0; i < 3; i++)
                {
                    thisText = "";
                    sourceRectangle = new Rectangle();

                    switch (i)
                    {
                        case 0: thisText = "735"; sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.FlameThrower); break;
                        case 1: thisText = "23"; sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Missiles2); break;
                        case 2: thisText = "18"; sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Bombs2); break;
                    }

                    textSize = FontManager.HUDFont.MeasureString(thisText);
                    // The symbol is drawn 32 pixels left of the anchor, and the count is
                    // right-aligned to its left with the same black-under-white shadow as the
                    // name.
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X - 32, position.Y + 70 + 32*i), sourceRectangle, Color.White);
                    spriteBatch.DrawString(FontManager.HUDFont, thisText, new Vector2(position.X - 37 - textSize.X, position.Y + 72 + 32*i), Color.Black);
                    spriteBatch.DrawString(FontManager.HUDFont, thisText, new Vector2(position.X - 39 - textSize.X, position.Y + 70 + 32*i), Color.White);
                }

                // Draw selected weapon border.
                Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int) (position.X - 35), (int) (position.Y + 67 + 64), 38, 38), 3, Color.Red);
            
                // Draw lives and bombs.
                var width = 33 + (int) MathHelper.Max(MathHelper.Max(armorWidth, fuelWidth), 95f);
                // Three red life icons step 26 pixels leftward, each on a black 20x10 backing that
                // extends one pixel past the 18x8 icon on every side.
                for (var i = 0; i < 3; i++)
                {
                    spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int) (position.X - width - 1 - 26*i), (int) (position.Y + 36), 20, 10), Color.Black);
                    spriteBatch.Draw(HUDManager.StatusBarSprite, new Rectangle((int) (position.X - width - 26*i), (int) (position.Y + 37), 18, 8), Color.Red);
                }
                // Two blue bomb icons are built the same way, in a row 15 pixels lower.
                for (var i = 0; i < 2; i++)
                {
                    spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int) (position.X - width - 1 - 26*i), (int) (position.Y + 51), 20, 10), Color.Black);
                    spriteBatch.Draw(HUDManager.StatusBarSprite, new Rectangle((int) (position.X - width - 26*i), (int) (position.Y + 52), 18, 8), Color.Blue);
                }
            }
        }
    }
}
