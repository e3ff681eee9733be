/*
 * Runs the helicopter pick screen for a squad of up to four gamepad players. Each included player
 * moves a cursor over a grid of six helicopter types in two rows of three, confirms a pick, and
 * can take the confirmation back. Update reads each player's input, keeps cursor indices in the
 * static Hover array and confirmations in PlayerHasSelected. Once every included player has
 * confirmed, Select1 rebuilds the squad from Hover and opens the game for the current
 * chopper-select state, while Select2 returns to the matching squad-select state. Draw renders the
 * grid with a colored border for each hovering player, plus a stat card per included player in a
 * screen corner. Initialize clears confirmations but leaves Hover, so cursors keep their last
 * positions when the screen is entered again.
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
    /// <summary>
    /// Built at Vector2.Zero because Draw places everything with absolute coordinates around the
    /// point 640,360 rather than relative to the menu object's position.
    /// </summary>
    class FreeChopperSelector : MenuObject
    {
        //Menu object that lets each squad member select a helicopter
        Texture2D Sprite;
        /// <summary>
        /// Cursor index per player slot, 0 to 5: indices 0, 1, 2 are the top row and 3, 4, 5 the
        /// bottom row, and each index is cast straight to HelicopterType. Being static and public,
        /// it is shared by every instance and is not reset by Initialize.
        /// </summary>
        public static int[] Hover = new int[4];
        /// <summary>
        /// Used both as the distance between grid cell centers and as the width and height of each
        /// cell's border, in pixels.
        /// </summary>
        int GridSpacing = 110;
        /// <summary>
        /// True once that slot's player has confirmed; while true, the player's cursor is frozen
        /// until they deselect.
        /// </summary>
        bool[] PlayerHasSelected = new bool[4];

        public FreeChopperSelector() :
            base(Vector2.Zero, MenuObject.MenuType.Normal)
        {
            
        }

        public override void Initialize(int playerIndex)
        {
            base.Initialize(playerIndex);
            
            Sprite = GameObjectManager.PlayerSpriteSheet;
            // Only the confirmations are cleared here, so every player must confirm again each
            // time the screen opens, while their cursors keep their old cells.
            PlayerHasSelected = new bool[4];
        }

        public override void Select1()
        {
            // Removes at most four entries from the front of the list (all of them if it holds
            // fewer than four) before appending four new helicopters, one per slot in slot order.
            base.Select1();

            //Cull last squad
            PlayerHelicopterManager.playerHelicopters.RemoveRange(0, MathHelper.Min(4, PlayerHelicopterManager.playerHelicopters.Count));
            //Add new squad
            for (int i = 0; i < 4; i++)
            {
                // Runs for all four slots, including ones not in the squad; such a slot uses
                // whatever its Hover value is, which is 0 if it was never moved.
                PlayerHelicopterManager.AddHelicopter((PlayerHelicopter.HelicopterType)Hover[i]);
            }

            //Change menu state
            switch (MenuObjectManager.menuState)
            {
                // The target game state is picked from the chopper-select state that is currently
                // open; any other state matches no case and the menu stays where it is.
                case MenuObjectManager.MenuState.ArcadeChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArcadeGame, PlayerHelicopterManager.SquadLeaderDOA); break;
                case MenuObjectManager.MenuState.BossRushChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.BossRushGame, PlayerHelicopterManager.SquadLeaderDOA); break;
                case MenuObjectManager.MenuState.VsChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsGame, PlayerHelicopterManager.SquadLeaderDOA); break;
            }
        }

        public override void Select2()
        {
            base.Select2();

            //Change menu state
            switch (MenuObjectManager.menuState)
            {
                // Backing out passes 0 here, whereas the forward transitions in Select1 pass
                // PlayerHelicopterManager.SquadLeaderDOA.
                case MenuObjectManager.MenuState.ArcadeChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.ArcadeSquadSelect, 0); break;
                case MenuObjectManager.MenuState.BossRushChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.BossRushSquadSelect, 0); break;
                case MenuObjectManager.MenuState.VsChopperSelect: MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.VsSquadSelect, 0); break;
            }
        }

        public override void Update()
        {
            // Slots run in order 0 to 3, and slots not in the squad are skipped entirely, so they
            // never move, confirm or back out.
            for (int i = 0; i < 4; i++)
            {
                if (PlayerHelicopterManager.SquadIncludes[i])
                {
                    //If player has selected...
                    if (PlayerHasSelected[i])
                    {
                        //...allow them to deselect
                        if (InputManager.CheckJustPressed(i, Buttons.X) || InputManager.CheckJustPressed(i, Buttons.Back))
                        {
                            // X or Back on a confirmed player only undoes the confirmation; it
                            // cannot back out of the menu in the same press.
                            SoundManager.PlayDeselect();
                            PlayerHasSelected[i] = false;
                        }
                    }
                    else
                    {
                        //Move right
                        if ((InputManager.currentGamePadState[i].ThumbSticks.Left.X > MenuObjectManager.StickThreshold && InputManager.previousGamePadState[i].ThumbSticks.Left.X <= MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(i, Buttons.DPadRight))
                        {
                            // The stick only moves the cursor on the frame it first passes the
                            // threshold, so holding it moves one cell per push. The column is
                            // Hover modulo 3, so right is refused in column 2 (indices 2 and 5):
                            // from 4 a push gives 5, and a second push leaves it at 5.
                            if (Hover[i] % 3 != 2)
                                Hover[i]++;
                        }
                        //Move left
                        if ((InputManager.currentGamePadState[i].ThumbSticks.Left.X < -MenuObjectManager.StickThreshold && InputManager.previousGamePadState[i].ThumbSticks.Left.X >= -MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(i, Buttons.DPadLeft))
                        {
                            // Left is refused in column 0 (indices 0 and 3).
                            if (Hover[i] % 3 != 0)
                                Hover[i]--;
                        }
                        //Move down
                        if ((InputManager.currentGamePadState[i].ThumbSticks.Left.Y < -MenuObjectManager.StickThreshold && InputManager.previousGamePadState[i].ThumbSticks.Left.Y >= -MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(i, Buttons.DPadDown))
                        {
                            // Moving down adds one row of three, allowed only from the top row: 1
                            // becomes 4.
                            if (Hover[i] < 3)
                                Hover[i] += 3;
                        }
                        //Move up
                        if ((InputManager.currentGamePadState[i].ThumbSticks.Left.Y > MenuObjectManager.StickThreshold && InputManager.previousGamePadState[i].ThumbSticks.Left.Y <= MenuObjectManager.StickThreshold) || InputManager.CheckJustPressed(i, Buttons.DPadUp))
                        {
                            // Moving up subtracts three, allowed only from the bottom row: 5
                            // becomes 2.
                            if (Hover[i] > 2)
                                Hover[i] -= 3;
                        }

                        //Select
                        if (InputManager.CheckJustPressed(i, Buttons.A) || InputManager.CheckJustPressed(i, Buttons.Start))
                        {
                            // A slot that is not in the squad counts as done in the check below,
                            // so a squad of players 0 and 2 advances as soon as both of them have
                            // confirmed.
                            SoundManager.PlaySelect();
                            PlayerHasSelected[i] = true;
                            //Goto next state
                            if ((PlayerHasSelected[0] || !PlayerHelicopterManager.SquadIncludes[0]) &&
                                (PlayerHasSelected[1] || !PlayerHelicopterManager.SquadIncludes[1]) &&
                                (PlayerHasSelected[2] || !PlayerHelicopterManager.SquadIncludes[2]) &&
                                (PlayerHasSelected[3] || !PlayerHelicopterManager.SquadIncludes[3]))
                            {
                                // Return at once, because Select1 has already changed the menu
                                // state and the remaining slots should not process input this
                                // frame.
                                Select1();
                                return;
                            }
                        }
                        //Back up a menu
                        else if (InputManager.CheckJustPressed(i, Buttons.X) || InputManager.CheckJustPressed(i, Buttons.Back))
                        {
                            // This branch is only reached when A and Start were not pressed this
                            // frame, so a confirm and a back-out cannot both happen in the same
                            // frame.
                            Select2();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cards are drawn before the grid, and each grid row draws its helicopter before the
        /// borders, so borders sit on top of the helicopter sprite.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            //Draw player cards
            if (PlayerHelicopterManager.SquadIncludes[0]) DrawPlayerCard0(spriteBatch);
            if (PlayerHelicopterManager.SquadIncludes[1]) DrawPlayerCard1(spriteBatch);
            if (PlayerHelicopterManager.SquadIncludes[2]) DrawPlayerCard2(spriteBatch);
            if (PlayerHelicopterManager.SquadIncludes[3]) DrawPlayerCard3(spriteBatch);
            
            //Draw helicopter grid
            for (int i = 0; i < 3; i++)
            {
                PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)i;
                // Column centers fall at 530, 640 and 750, and the top row's center is at 360 - 55
                // - 7 = 298, which is 7 pixels above the middle of its cell (250 to 360).
                Vector2 position = new Vector2(640 - GridSpacing + GridSpacing * i, 360 - 0.5f * GridSpacing - 7);
                PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, position, 3 * MathHelper.PiOver2);

                // Each further player hovering the same cell draws 2 pixels further in, so borders
                // nest instead of overlapping. Lower slot numbers are outermost: players 0 and 2
                // on one cell give a red border at full size and a blue one 2 pixels inside it.
                int borderInset = 0;
                for (int p = 0; p < 4; p++)
                {
                    if (PlayerHelicopterManager.SquadIncludes[p] && Hover[p] == i)
                    {
                        Color borderColor;
                        switch (p)
                        {
                            // Slot 0 falls into the default case and gets red; the colors match
                            // the slots across both rows.
                            default:    borderColor = Color.Red; break;
                            case 1:     borderColor = Color.Lime; break;
                            case 2:     borderColor = Color.Blue; break;
                            case 3:     borderColor = Color.Yellow; break;
                        }

                        // Left edge is 640 - 165 + 110 * i, giving 475, 585 and 695, so the three
                        // cells of 110 pixels sit side by side from 475 to 805. With the top at
                        // 250, the top row spans 250 to 360.
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle(
                        640 - 3 * GridSpacing / 2 + GridSpacing * i + borderInset,
                        360 - GridSpacing + borderInset,
                        GridSpacing - 2 * borderInset,
                        GridSpacing - 2 * borderInset), 2, borderColor);

                        borderInset += 2;
                    }
                }
            }

            for (int i = 0; i < 3; i++)
            {
                // The bottom row shows types 3, 4 and 5, matching cursor indices 3 to 5.
                PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)(i + 3);
                // Same columns as the top row, with the center at 360 + 55 - 7 = 408, inside the
                // bottom cells that span 360 to 470.
                Vector2 position = new Vector2(640 - GridSpacing + GridSpacing * i, 360 + 0.5f * GridSpacing - 7);
                PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, position, 3 * MathHelper.PiOver2);

                int borderInset = 0;
                for (int p = 0; p < 4; p++)
                {
                    if (PlayerHelicopterManager.SquadIncludes[p] && Hover[p] == i + 3)
                    {
                        Color borderColor;
                        switch (p)
                        {
                            default: borderColor = Color.Red; break;
                            case 1: borderColor = Color.Lime; break;
                            case 2: borderColor = Color.Blue; break;
                            case 3: borderColor = Color.Yellow; break;
                        }

                        // The bottom row's borders start at y 360, directly below the top row's,
                        // with the same nesting and colors.
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle(
                        640 - 3 * GridSpacing / 2 + GridSpacing * i + borderInset,
                        360 + borderInset,
                        GridSpacing - 2 * borderInset,
                        GridSpacing - 2 * borderInset), 2, borderColor);

                        borderInset += 2;
                    }
                }
            }
        }

        /// <summary>
        /// Top-left card, laid out left-aligned and growing downward from pos. It shows the
        /// helicopter under player 0's cursor, not only a confirmed pick.
        /// </summary>
        void DrawPlayerCard0(SpriteBatch spriteBatch)
        {
            PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)Hover[0];

            Vector2 pos;
            // Screens with an aspect ratio below 1.4 pull the card in to x 106. The narrow-screen
            // flag moves the top cards down by 45 pixels, from y 20 to 65.
            if (HUDManager.AspectRatio < 1.4f)
            {
                //If wiiide
                if (HUDManager.IsNarrowScreen)
                    pos = new Vector2(106, 65);
                else
                    pos = new Vector2(106, 20);
            }
            else
                pos = new Vector2(30, 20);

            // The player picture is a 32 by 32 square starting 4 pixels above pos.
            spriteBatch.Draw(InputManager.GetPlayerPicture(0), new Rectangle((int)pos.X, (int)pos.Y - 4, 32, 32), null, Color.White);
            // The name is drawn twice: first in black 2 pixels right and down, then in white,
            // which gives it a drop shadow.
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(pos.X + 42, pos.Y + 2), Color.Black);
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(pos.X + 40, pos.Y), Color.White);

            PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, pos + new Vector2(200, 60), 3 * MathHelper.PiOver2);
            string text = PlayerHelicopter.GetName(heli);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, 40), Color.White);
            text = "Armor: " + PlayerHelicopter.GetArmorMax(heli);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, 70), Color.White);
            // The thrust value is scaled by 1000 and rounded for display, so a maximum of 0.25
            // shows as "Thrust: 250".
            text = "Thrust: " + Math.Round(1000 * PlayerHelicopter.GetThrustMax(heli));
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, 100), Color.White);

            if (PlayerHasSelected[0])
            {
                text = "Selected";
                spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, 130), Color.Lime);
            }
        }

        /// <summary>
        /// Top-right card, mirrored from card 0: pos is the right edge (1174 = 1280 - 106 and 1250
        /// = 1280 - 30), and every text is shifted left by its measured width so it ends at that
        /// edge.
        /// </summary>
        void DrawPlayerCard1(SpriteBatch spriteBatch)
        {
            PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)Hover[1];

            Vector2 pos;
            if (HUDManager.AspectRatio < 1.4f)
            {
                //If wiiide
                if (HUDManager.IsNarrowScreen)
                    pos = new Vector2(1174, 65);
                else
                    pos = new Vector2(1174, 20);
            }
            else
                pos = new Vector2(1250, 20);

            spriteBatch.Draw(InputManager.GetPlayerPicture(1), new Rectangle((int)pos.X - 32, (int)pos.Y - 4, 32, 32), null, Color.White);
            var stringDimensions = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(1));
            // The name's right end lands 42 pixels left of pos, clearing the 32 pixel picture. Its
            // black shadow still sits 2 pixels to the right, as on card 0.
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(pos.X - stringDimensions.X - 40, pos.Y + 2), Color.Black);
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(pos.X - stringDimensions.X - 42, pos.Y), Color.White);

            // The helicopter preview is placed 200 pixels to the left of pos, the mirror of card
            // 0's +200.
            PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, pos + new Vector2(-200, 60), 3 * MathHelper.PiOver2);
            string text = PlayerHelicopter.GetName(heli);
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, 40), Color.White);
            text = "Armor: " + PlayerHelicopter.GetArmorMax(heli);
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, 70), Color.White);
            text = "Thrust: " + Math.Round(1000 * PlayerHelicopter.GetThrustMax(heli));
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, 100), Color.White);

            if (PlayerHasSelected[1])
            {
                text = "Selected";
                stringDimensions = FontManager.HUDFont.MeasureString(text);
                spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, 130), Color.Lime);
            }
        }

        /// <summary>
        /// Bottom-left card: pos is its bottom edge, so rows use negative offsets and stack upward,
        /// with "Selected" at the very top (-160). The narrow-screen flag raises it from y 700 to
        /// 655.
        /// </summary>
        void DrawPlayerCard2(SpriteBatch spriteBatch)
        {
            PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)Hover[2];

            Vector2 pos;
            if (HUDManager.AspectRatio < 1.4f)
            {
                //If wiiide
                if (HUDManager.IsNarrowScreen)
                    pos = new Vector2(106, 655);
                else
                    pos = new Vector2(106, 700);
            }
            else
                pos = new Vector2(30, 700);

            // Starting the picture 28 pixels above pos puts its bottom edge 4 pixels below pos,
            // the vertical mirror of card 0.
            spriteBatch.Draw(InputManager.GetPlayerPicture(2), new Rectangle((int)pos.X, (int)pos.Y - 28, 32, 32), null, Color.White);
            var stringDimensions = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(2));
            // Subtracting the measured text height makes the name's bottom, rather than its top,
            // line up with pos.
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(pos.X + 42, pos.Y - stringDimensions.Y + 2), Color.Black);
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(pos.X + 40, pos.Y - stringDimensions.Y), Color.White);

            // The preview sits 90 pixels above pos, while on the top cards it sits 60 pixels
            // below.
            PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, pos + new Vector2(200, -90), 3 * MathHelper.PiOver2);
            string text = PlayerHelicopter.GetName(heli);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, -130), Color.White);
            text = "Armor: " + PlayerHelicopter.GetArmorMax(heli);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, -100), Color.White);
            text = "Thrust: " + Math.Round(1000 * PlayerHelicopter.GetThrustMax(heli));
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, -70), Color.White);

            if (PlayerHasSelected[2])
            {
                text = "Selected";
                spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(0, -160), Color.Lime);
            }
        }

        /// <summary>
        /// Bottom-right card, combining card 1's right alignment with card 2's upward stacking from
        /// the bottom edge.
        /// </summary>
        void DrawPlayerCard3(SpriteBatch spriteBatch)
        {
            PlayerHelicopter.HelicopterType heli = (PlayerHelicopter.HelicopterType)Hover[3];

            Vector2 pos;
            if (HUDManager.AspectRatio < 1.4f)
            {
                //If wiiide
                if (HUDManager.IsNarrowScreen)
                    pos = new Vector2(1174, 655);
                else
                    pos = new Vector2(1174, 700);
            }
            else
                pos = new Vector2(1250, 700);

            // The picture ends at pos on the right and sits 28 pixels up, matching the corners
            // used by cards 1 and 2.
            spriteBatch.Draw(InputManager.GetPlayerPicture(3), new Rectangle((int)pos.X - 32, (int)pos.Y - 28, 32, 32), null, Color.White);
            var stringDimensions = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(3));
            // The name is shifted left by its width and up by its height, so its bottom-right
            // corner is fixed relative to pos.
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(pos.X - stringDimensions.X - 40, pos.Y - stringDimensions.Y + 2), Color.Black);
            spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(pos.X - stringDimensions.X - 42, pos.Y - stringDimensions.Y), Color.White);

            PlayerHelicopter.DrawHelicopterWithBlades(spriteBatch, heli, 0, pos + new Vector2(-200, -90), 3 * MathHelper.PiOver2);
            string text = PlayerHelicopter.GetName(heli);
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, -130), Color.White);
            text = "Armor: " + PlayerHelicopter.GetArmorMax(heli);
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, -100), Color.White);
            text = "Thrust: " + Math.Round(1000 * PlayerHelicopter.GetThrustMax(heli));
            stringDimensions = FontManager.HUDFont.MeasureString(text);
            spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, -70), Color.White);

            if (PlayerHasSelected[3])
            {
                text = "Selected";
                stringDimensions = FontManager.HUDFont.MeasureString(text);
                spriteBatch.DrawString(FontManager.HUDFont, text, pos + new Vector2(-stringDimensions.X, -160), Color.Lime);
            }
        }
    }
}
