/*
 * Draws the game's heads-up display over the play field: a centred credit, score or time banner, a
 * card in each screen corner for up to four players, a carrier card on the map, and the stage
 * start countdown. The constructor copies the display aspect ratio and widescreen state into
 * static fields, and every draw method uses them to pick corner positions. Load must supply the
 * bar texture before any drawing. Update runs a 60-call cycle that raises per-slot flags in
 * flashFuelLight when fuel is low and plays a warning sound; the card that next draws that slot
 * turns its fuel bar white for that one draw and clears the flag. Draw picks which banner and
 * cards appear from the game state, stage type and menu state, and every bar goes through
 * DrawStatusBar.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Holds one game reference, but almost all state is static, so the fuel flags, layout values
    /// and bar texture are shared by every instance and by callers of the static Update, Load and
    /// DrawStatusBar.
    /// </summary>
    class HUDManager
    {
        /// <summary>
        /// Used only by the constructor, to reach the graphics device and its adapter.
        /// </summary>
        Game1 ThisGame;

        //HUD Elements
        public static int DisplayGoTimer = 0;

        /// <summary>
        /// Stays null until Load runs; every bar fill, bar background and life or bomb pip drawn
        /// here uses it as its texture.
        /// </summary>
        public static Texture2D StatusBarSprite;

        static Color WeaponBarBackgroundColor = new Color(64, 64, 64, 127);

        //Aspect states
        public static float AspectRatio;
        /// <summary>
        /// Set when the display adapter is not in widescreen mode.
        /// </summary>
        public static bool IsNarrowScreen;

        //Fuel Light
        static int FuelLightTimer = 60;
        /// <summary>
        /// One flag per HUD slot. Indices 0 to 3 are the four corner cards, shared by the co-op and
        /// versus cards with the same index, and index 4 is the carrier. Update only ever sets them
        /// and the drawing code only ever clears them, so a flag raised for a card that is not
        /// drawn stays set.
        /// </summary>
        static bool[] flashFuelLight = new bool[5];

        /// <summary>
        /// Creating an instance overwrites the static layout fields for every other user of this
        /// class, and it needs the game's graphics device to exist already, since both values are
        /// read through it.
        /// </summary>
        public HUDManager(Game1 thisGame)
        {
            ThisGame = thisGame;
            // Read once here; a later change of display mode is not seen until another HUDManager
            // is constructed.
            AspectRatio = ThisGame.GraphicsDevice.DisplayMode.AspectRatio;
            // Inverted so that true means the adapter is not widescreen; the layout code moves
            // elements only when this is true and AspectRatio is also below 1.4.
            IsNarrowScreen = !(ThisGame.GraphicsDevice.Adapter.IsWideScreen);
        }

        /// <summary>
        /// Static so the texture can be loaded without an instance; Draw and DrawStatusBar read
        /// StatusBarSprite, so this has to run before the first draw.
        /// </summary>
        public static void Load(ContentManager content)
        {
            StatusBarSprite = content.Load<Texture2D>("Sprites/statusBar");
        }

        /// <summary>
        /// Each call counts the shared timer down, and the fuel check runs only on every 60th call.
        /// The check never clears a flag; clearing is left to the card that draws it.
        /// </summary>
        public static void Update()
        {
            // Counts from 60 down to 0 and reloads to 60 at 0, so with the initial value the first
            // check happens on the 60th call and then on every 60th after it.
            FuelLightTimer--;
            if (FuelLightTimer == 0)
            {
                FuelLightTimer = 60;

                // Slots 0 to 3 are tested against both the co-op player and the versus player with
                // the same index. The versus test runs only when the co-op test fails, so either
                // kind of low fuel raises the same flag.
                for (int i = 0; i < 4; i++)
                {
                    // Low fuel means less than 60 * 30 = 1800 times the consumption rate: with a
                    // rate of 0.5 the light flashes below 900 fuel. The versus branch applies the
                    // same 1800 multiplier to the rate looked up from the player's helicopter
                    // type, and counts only while that versus player is active.
                    if (GameObjectManager.players[i].Deployed && GameObjectManager.players[i].helicopter.Fuel < GameObjectManager.players[i].helicopter.FuelConsumptionRate * 60 * 30)
                        flashFuelLight[i] = true;
                    else if (GameObjectManager.vsPlayers[i].Active && GameObjectManager.vsPlayers[i].Fuel < PlayerHelicopter.GetFuelConsumptionRate(GameObjectManager.vsPlayers[i].heliType) * 60 * 30)
                        flashFuelLight[i] = true;
                }

                // The carrier uses a fixed threshold of 500 fuel rather than a rate-based one, and
                // is checked only while PlayerCarrier.Piloting is set.
                if (PlayerCarrier.Piloting && PlayerCarrier.Fuel < 500)
                    flashFuelLight[4] = true;

                // Tests all five flags after this cycle's checks, so a flag left set from an
                // earlier cycle, because its card was not drawn, also sounds the warning again.
                if (flashFuelLight[0] || flashFuelLight[1] || flashFuelLight[2] || flashFuelLight[3] || flashFuelLight[4])
                    SoundManager.fuelLights.Play(0f, 0f, 1f);
            }
        }

        /// <summary>
        /// Every element is drawn through the given SpriteBatch, so this has to be called between
        /// its Begin and End. Card draws also clear fuel flags here, which makes the first Draw
        /// after a low-fuel check the one that flashes.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Only InGame, Map and Menus draw anything; any other game state leaves the screen
            // with no HUD.
            switch (Game1.gameState)
            {
                case Game1.GameState.InGame:
                    {
                        // Versus stages show no banner; every other in-game stage shows credit,
                        // score or time.
                        if (!(Game1.CurrentStage is VsStage))
                            DrawCredits(spriteBatch);

                        // Versus stages use the versus cards, which read
                        // GameObjectManager.vsPlayers and VsStage lives; all other stages use the
                        // co-op cards, which read GameObjectManager.players. Each card draws
                        // nothing when its slot is not in use.
                        if (Game1.CurrentStage is VsStage)
                        {
                            DrawVsCard0(spriteBatch);
                            DrawVsCard1(spriteBatch);
                            DrawVsCard2(spriteBatch);
                            DrawVsCard3(spriteBatch);
                        }
                        else
                        {
                            DrawPlayerCard0(spriteBatch);
                            DrawPlayerCard1(spriteBatch);
                            DrawPlayerCard2(spriteBatch);
                            DrawPlayerCard3(spriteBatch);
                        }

                        // StageCountDown / 60 + 1 turns the counter into whole seconds rounded up:
                        // 150 gives 2 + 1 = 3 and shows as "03", and every value from 1 to 59
                        // shows "01".
                        if (Game1.StageCountDown > 0)
                        {
                            // Measuring "00" instead of the live text gives a fixed size to centre
                            // on (640, 360), so the number stays put as its digits change.
                            Vector2 statusSize = FontManager.MenuNormalFont.MeasureString("00");
                            // The black copy, 2 pixels right and down and drawn before the red
                            // text, forms its drop shadow.
                            spriteBatch.DrawString(FontManager.MenuNormalFont, (Game1.StageCountDown / 60 + 1).ToString("00"), new Vector2(642, 362) - 0.5f * statusSize, Color.Black);
                            spriteBatch.DrawString(FontManager.MenuNormalFont, (Game1.StageCountDown / 60 + 1).ToString("00"), new Vector2(640, 360) - 0.5f * statusSize, Color.Red);
                        }
                        else if (DisplayGoTimer > 0)
                        {
                            // Once the countdown is zero or less, GO shows while DisplayGoTimer is
                            // positive; the "00" measurement keeps GO centred on the same point
                            // the digits used.
                            Vector2 statusSize = FontManager.MenuNormalFont.MeasureString("00");
                            // The timer is decremented here in Draw rather than in Update, and
                            // only while the game is not paused, so GO stays up for as many
                            // unpaused draws as DisplayGoTimer held.
                            if (!Game1.Paused) DisplayGoTimer--;
                            // "GO" is a custom numeric format with no digit placeholders, so a
                            // non-negative value formats as the literal letters GO; the number
                            // only carries the format call.
                            spriteBatch.DrawString(FontManager.MenuNormalFont, (Game1.StageCountDown / 60 + 1).ToString("GO"), new Vector2(642, 362) - 0.5f * statusSize, Color.Black);
                            spriteBatch.DrawString(FontManager.MenuNormalFont, (Game1.StageCountDown / 60 + 1).ToString("GO"), new Vector2(640, 360) - 0.5f * statusSize, Color.Red);
                        }
                    } break;
                // On the map the co-op cards are always used, even though the banner and cards are
                // the same calls as in a co-op stage.
                case Game1.GameState.Map:
                    {
                        DrawCredits(spriteBatch);
                        DrawPlayerCard0(spriteBatch);
                        DrawPlayerCard1(spriteBatch);
                        DrawPlayerCard2(spriteBatch);
                        DrawPlayerCard3(spriteBatch);
                        // The map is the only place Draw shows the carrier card, and only while
                        // the map's carrier is active.
                        if (MapObjectManager.mapCarrier.Active)
                            DrawCarrierCard(spriteBatch);
                    } break;
                // In menus only the listed states show the banner, and they show it alone without
                // cards; any other menu state draws nothing.
                case Game1.GameState.Menus:
                    switch (MenuObjectManager.menuState)
                    {
                        case MenuObjectManager.MenuState.CampaignGame:
                        case MenuObjectManager.MenuState.ArcadeGame:
                        case MenuObjectManager.MenuState.BossRushGame:
                        case MenuObjectManager.MenuState.VsGame:
                        case MenuObjectManager.MenuState.Paused:
                        case MenuObjectManager.MenuState.Carrier:
                        case MenuObjectManager.MenuState.LaunchPadChopperSelect:
                        case MenuObjectManager.MenuState.Hangar:
                        case MenuObjectManager.MenuState.HangarOptions:
                        case MenuObjectManager.MenuState.Equip:
                        case MenuObjectManager.MenuState.HelicopterStore:
                        case MenuObjectManager.MenuState.Armory:
                        case MenuObjectManager.MenuState.ArmoryOptions:
                        case MenuObjectManager.MenuState.WeaponStore:
                        case MenuObjectManager.MenuState.Bridge:
                        case MenuObjectManager.MenuState.Victory:
                            DrawCredits(spriteBatch); break;
                        default: break;
                    }
                    break;
            }

        }

        /// <summary>
        /// Lays out a title, armor bar and fuel bar for the carrier at a fixed point near the
        /// bottom centre. Both bars are 200 by 15 pixels with a 1-pixel black border and fill left
        /// to right.
        /// </summary>
        private void DrawCarrierCard(SpriteBatch spriteBatch)
        {
            Vector2 position;
            // An aspect ratio under 1.4 is treated as a narrow screen. Within that, IsNarrowScreen
            // moves the element down 45 px. On a wide aspect the fixed position is used.
            if (AspectRatio < 1.4f)
            {
                if (IsNarrowScreen)
                    position = new Vector2(540, 585);
                else
                    position = new Vector2(540, 630);
            }
            else
                position = new Vector2(540, 630);

            // The title starts 5 pixels left of the bars' left edge.
            spriteBatch.DrawString(FontManager.HUDFont, "Aerial Fortress", position + new Vector2(-5, 0), Color.White);

            // Armor bar 30 pixels below the title. The float armor is truncated to an int before
            // the fraction is taken, so 99.9 of 100 counts as 99 and fills (int)(198 * 0.99) = 196
            // of the 198 inner pixels.
            DrawStatusBar(
                spriteBatch,
                (int)PlayerCarrier.Armor,
                PlayerCarrier.maxArmor,
                false,
                false,
                (int)position.X,
                (int)position.Y + 30,
                200,
                15,
                StatusBarSprite,
                Color.Red,
                Game1.WhitePixel,
                Color.Black,
                1,
                Game1.WhitePixel,
                Color.Red,
                0,
                StatusBarSprite,
                Color.DarkRed,
                true);

            // When Update has raised the carrier flag, the fuel bar and its background are both
            // drawn white for this one call, giving a single flash after each check that finds
            // fuel under 500.
            if (flashFuelLight[4])
            {
                DrawStatusBar(
                    spriteBatch,
                    (int)PlayerCarrier.Fuel,
                    PlayerCarrier.maxFuel,
                    false,
                    false,
                    (int)position.X,
                    (int)position.Y + 45,
                    200,
                    15,
                    StatusBarSprite,
                    Color.White,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.Red,
                    0,
                    StatusBarSprite,
                    Color.White,
                    true);

                // Clearing here limits the flash to one draw; Update never clears flags, so
                // without this the bar would stay white.
                flashFuelLight[4] = false;
            }
            else
                DrawStatusBar(
                    spriteBatch,
                    (int)PlayerCarrier.Fuel,
                    PlayerCarrier.maxFuel,
                    false,
                    false,
                    (int)position.X,
                    (int)position.Y + 45,
                    200,
                    15,
                    StatusBarSprite,
                    Color.Lime,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.Red,
                    0,
                    StatusBarSprite,
                    Color.DarkGreen,
                    true);
        }

        /// <summary>
        /// Picks one banner text by stage type: arcade stages show score, boss rush stages show
        /// elapsed time, and all others show credit. Arcade and boss rush runs that beat the first
        /// entry of the high score table for their starting player count get a red outline.
        /// </summary>
        private static void DrawCredits(SpriteBatch spriteBatch)
        {
            bool addShadow = false;
            string creditString;
            // ArcadeStage is tested before BossRushStage; a stage that is neither falls through to
            // the credit text.
            if (Game1.CurrentStage is ArcadeStage)
            {
                // The N format with the game's number format info adds digit grouping and whatever
                // decimal digits that format info defines.
                creditString = "Score: " + PlayerHelicopterManager.Credits.ToString("N", Game1.numberFormatInfo);

                // A record needs a score strictly greater than index 0 of the table for the player
                // count the stage started with; a tie does not count, and a starting count outside
                // 1 to 4 never does.
                if ((ArcadeStage.InitialPlayerCount == 1 && PlayerHelicopterManager.Credits > SaveManager.highScoreData.arcadeScores1p[0]) ||
                    (ArcadeStage.InitialPlayerCount == 2 && PlayerHelicopterManager.Credits > SaveManager.highScoreData.arcadeScores2p[0]) ||
                    (ArcadeStage.InitialPlayerCount == 3 && PlayerHelicopterManager.Credits > SaveManager.highScoreData.arcadeScores3p[0]) ||
                    (ArcadeStage.InitialPlayerCount == 4 && PlayerHelicopterManager.Credits > SaveManager.highScoreData.arcadeScores4p[0]))
                    addShadow = true;
            }
            else if (Game1.CurrentStage is BossRushStage)
            {
                // ScoreTimer is read as 60 units per second: dividing by 3600 gives minutes, by 60
                // modulo 60 gives seconds, and times 5 / 3 modulo 100 gives hundredths. For 7290
                // that is 2, 121 % 60 = 1 and 12150 % 100 = 50, shown as Time: 2:01:50.
                creditString = "Time: " + (BossRushStage.ScoreTimer / 3600).ToString() + ":" +
                        (BossRushStage.ScoreTimer / 60 % 60).ToString("00") + ":" +
                        (BossRushStage.ScoreTimer * 5 / 3 % 100).ToString("00");

                // For time the test is reversed: the run must be strictly faster, so ScoreTimer
                // has to be below index 0 of the table for the starting player count.
                if ((BossRushStage.InitialPlayerCount == 1 && BossRushStage.ScoreTimer < SaveManager.highScoreData.bossTimes1p[0]) ||
                    (BossRushStage.InitialPlayerCount == 2 && BossRushStage.ScoreTimer < SaveManager.highScoreData.bossTimes2p[0]) ||
                    (BossRushStage.InitialPlayerCount == 3 && BossRushStage.ScoreTimer < SaveManager.highScoreData.bossTimes3p[0]) ||
                    (BossRushStage.InitialPlayerCount == 4 && BossRushStage.ScoreTimer < SaveManager.highScoreData.bossTimes4p[0]))
                    addShadow = true;
            }
            else
                creditString = "Credit: " + PlayerHelicopterManager.Credits.ToString("N", Game1.numberFormatInfo);

            // Measured before the position is chosen, so the banner is centred on x 640 whatever
            // the length of its text.
            Vector2 creditSize = FontManager.HUDFont.MeasureString(creditString);
            Vector2 position;
            // Same layout rule as the cards: the banner drops from y 10 to 55 only when the aspect
            // is below 1.4 and IsNarrowScreen is set.
            if (AspectRatio < 1.4f)
            {
                if (IsNarrowScreen)
                    position = new Vector2(640 - 0.5f * creditSize.X, 55);
                else
                    position = new Vector2(640 - 0.5f * creditSize.X, 10);
            }
            else
                position = new Vector2(640 - 0.5f * creditSize.X, 10);

            // A translucent black panel reaching 10 pixels past the text on each side, running
            // from the top of the screen to 5 pixels below the text, so in the lowered layout it
            // grows by the 45-pixel drop instead of floating.
            spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)position.X - 10, 0, (int)creditSize.X + 20, (int)creditSize.Y + (int)position.Y + 5), new Color(0, 0, 0, 64));
            // On a record run, the text is drawn in red and then in white offset by
            // Vector2.One, leaving a red outline.
            if (addShadow)
            {
                spriteBatch.DrawString(FontManager.HUDFont, creditString, position, Color.Red);
                spriteBatch.DrawString(FontManager.HUDFont, creditString, position + Vector2.One, Color.White);
            }
            else
                spriteBatch.DrawString(FontManager.HUDFont, creditString, position, Color.White);
        }

        #region Draw VS Cards

        /// <summary>
        /// Top-left versus card, drawn only for a slot in the squad. While the player has lives
        /// left or armor above zero it shows portrait, name, armor and fuel bars, remaining lives
        /// as red pips and special weapon ammo; otherwise it shows DEFEATED under the name.
        /// </summary>
        private void DrawVsCard0(SpriteBatch spriteBatch)
        {
            if (PlayerHelicopterManager.SquadIncludes[0])
            {
                Vector2 position;
                // Aspects of 1.4 and above place the card 30 pixels from the left; narrower
                // aspects move it in to x 106, and the extra 45-pixel drop applies only when
                // IsNarrowScreen is also set.
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(106, 65);
                    else
                        position = new Vector2(106, 20);
                }
                else
                    position = new Vector2(30, 20);

                PlayerHelicopter.HelicopterType heliType = GameObjectManager.vsPlayers[0].heliType;
                PlayerVS player0 = GameObjectManager.vsPlayers[0];

                // The portrait is a 32 by 32 square raised 4 pixels, with the name starting 40
                // pixels to its right over a black copy offset by 2 pixels.
                spriteBatch.Draw(InputManager.GetPlayerPicture(0), new Rectangle((int)position.X, (int)position.Y - 4, 32, 32), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(position.X + 42, position.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(position.X + 40, position.Y), Color.White);

                // The card stays live while either lives remain or armor is still above zero, so a
                // player on the last life keeps bars until armor reaches zero.
                if (VsStage.Lives[0] > 0 || player0.Armor > 0)
                {
                    // Bar length is a tenth of the helicopter type's maximum, so a 1000 armor
                    // maximum gives a 100-pixel bar; both widths come from the type, not from the
                    // live helicopter.
                    int armorWidth = (int)(0.1f * PlayerHelicopter.GetArmorMax(heliType));
                    int fuelWidth = (int)(0.1f * PlayerHelicopter.GetFuelMax(heliType));

                    // Armor bar 35 pixels below the card origin, red over a dark red background,
                    // filling left to right inside a 1-pixel black border.
                    DrawStatusBar(
                        spriteBatch,
                        (int)player0.Armor,
                        PlayerHelicopter.GetArmorMax(heliType),
                        false,
                        false,
                        (int)position.X,
                        (int)(position.Y + 35),
                        armorWidth,
                        15,
                        StatusBarSprite,
                        Color.Red,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        Color.DarkRed,
                        true);

                    // A raised flag turns both fill and background white for this single draw and
                    // clears the flag, so the whole fuel bar flashes once per low-fuel check.
                    Color lightColor, darkColor;
                    if (flashFuelLight[0])
                    {
                        flashFuelLight[0] = false;
                        lightColor = Color.White;
                        darkColor = Color.White;
                    }
                    else
                    {
                        lightColor = Color.Lime;
                        darkColor = Color.DarkGreen;
                    }

                    // Fuel bar directly under the armor bar, using the colours chosen above and
                    // the type's fuel maximum.
                    DrawStatusBar(
                        spriteBatch,
                        (int)player0.Fuel,
                        PlayerHelicopter.GetFuelMax(heliType),
                        false,
                        false,
                        (int)position.X,
                        (int)position.Y + 50,
                        fuelWidth,
                        15,
                        StatusBarSprite,
                        lightColor,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        darkColor,
                        true);

                    // One pip per remaining life in a row 70 pixels down: a 20 by 10 black box
                    // with an 18 by 8 red fill inset by 1 pixel, spaced 26 pixels apart.
                    for (int i = 0; i < VsStage.Lives[0]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + 26 * i), (int)(position.Y + 70), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + 1 + 26 * i), (int)(position.Y + 71), 18, 8), Color.Red);
                    }

                    // Ammo shows only when positive. The icon is the three-missile symbol unless
                    // SpecialIsRockets is set, in which case it is the three-rocket symbol.
                    if (player0.SpecialWeaponAmmo > 0)
                    {
                        string ammoText = player0.SpecialWeaponAmmo.ToString();
                        Rectangle sourceRectangle = new Rectangle();

                        if (!player0.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Missiles3);
                        else if (player0.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Rockets3);

                        // Icon 90 pixels down, below the lives row, with the count 37 pixels to
                        // its right over a 2-pixel black shadow.
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X, position.Y + 90), sourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 39, position.Y + 92), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 37, position.Y + 90), Color.White);
                    }
                }
                else
                    spriteBatch.DrawString(FontManager.HUDFont, "DEFEATED", position + new Vector2(0, 35), Color.Red);
            }
        }

        /// <summary>
        /// Top-right mirror of the first versus card: position.X is the card's right edge, so the
        /// portrait, name, bars, pips and ammo are placed by subtracting their widths from it.
        /// </summary>
        private void DrawVsCard1(SpriteBatch spriteBatch)
        {
            if (PlayerHelicopterManager.SquadIncludes[1])
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(1174, 65);
                    else
                        position = new Vector2(1174, 20);
                }
                else
                    position = new Vector2(1250, 20);

                PlayerHelicopter.HelicopterType heliType = GameObjectManager.vsPlayers[1].heliType;
                PlayerVS player1 = GameObjectManager.vsPlayers[1];

                spriteBatch.Draw(InputManager.GetPlayerPicture(1), new Rectangle((int)position.X - 32, (int)position.Y - 4, 32, 32), Color.White);
                // The measured width lets the name end about 40 pixels left of the anchor, clear
                // of the portrait that fills the 32 pixels next to it.
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(1));
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(position.X - 40 - textSize.X, position.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(position.X - 42 - textSize.X, position.Y), Color.White);

                if (VsStage.Lives[1] > 0 || player1.Armor > 0)
                {
                    int armorWidth = (int)(0.1f * PlayerHelicopter.GetArmorMax(heliType));
                    int fuelWidth = (int)(0.1f * PlayerHelicopter.GetFuelMax(heliType));

                    // flipped true fills from the right, and starting the bar at position.X -
                    // armorWidth makes its right edge meet the anchor.
                    DrawStatusBar(
                        spriteBatch,
                        (int)player1.Armor,
                        PlayerHelicopter.GetArmorMax(heliType),
                        false,
                        true,
                        (int)position.X - armorWidth,
                        (int)position.Y + 35,
                        armorWidth,
                        15,
                        StatusBarSprite,
                        Color.Red,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        Color.DarkRed,
                        true);

                    Color lightColor, darkColor;
                    if (flashFuelLight[1])
                    {
                        flashFuelLight[1] = false;
                        lightColor = Color.White;
                        darkColor = Color.White;
                    }
                    else
                    {
                        lightColor = Color.Lime;
                        darkColor = Color.DarkGreen;
                    }

                    DrawStatusBar(
                        spriteBatch,
                        (int)player1.Fuel,
                        PlayerHelicopter.GetFuelMax(heliType),
                        false,
                        true,
                        (int)position.X - fuelWidth,
                        (int)position.Y + 50,
                        fuelWidth,
                        15,
                        StatusBarSprite,
                        lightColor,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        darkColor,
                        true);

                    for (int i = 0; i < VsStage.Lives[1]; i++)
                    {
                        // Pips run leftwards: pip i's black box starts at X - 21 - 26 * i, so the
                        // first one ends 1 pixel short of the anchor.
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - 21 - 26 * i), (int)(position.Y + 70), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - 20 - 26 * i), (int)(position.Y + 71), 18, 8), Color.Red);
                    }

                    if (player1.SpecialWeaponAmmo > 0)
                    {
                        string ammoText = player1.SpecialWeaponAmmo.ToString();
                        textSize = FontManager.HUDFont.MeasureString(ammoText);
                        Rectangle sourceRectangle = new Rectangle();

                        if (!player1.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Missiles3);
                        else if (player1.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Rockets3);

                        // The ammo text is measured so the number ends 37 to 39 pixels left of the
                        // anchor, beside the icon drawn 32 pixels in.
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X - 32, position.Y + 90), sourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 37 - textSize.X, position.Y + 92), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 39 - textSize.X, position.Y + 90), Color.White);
                    }
                }
                else
                {
                    // DEFEATED is right-aligned to the anchor by subtracting its measured width.
                    textSize = FontManager.HUDFont.MeasureString("DEFEATED");
                    spriteBatch.DrawString(FontManager.HUDFont, "DEFEATED", position + new Vector2(-textSize.X, 35), Color.Red);
                }
            }
        }

        /// <summary>
        /// Bottom-left versus card: position.Y is the card's bottom edge, so the name sits above it
        /// and the bars, pips and ammo stack upwards at fixed negative offsets.
        /// </summary>
        private void DrawVsCard2(SpriteBatch spriteBatch)
        {
            if (PlayerHelicopterManager.SquadIncludes[2])
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    // Bottom cards rise by 45 pixels in the narrow layout, from 700 to 655,
                    // matching the top cards' drop.
                    if (IsNarrowScreen)
                        position = new Vector2(106, 655);
                    else
                        position = new Vector2(106, 700);
                }
                else
                    position = new Vector2(30, 700);

                PlayerHelicopter.HelicopterType heliType = GameObjectManager.vsPlayers[2].heliType;
                PlayerVS player2 = GameObjectManager.vsPlayers[2];

                spriteBatch.Draw(InputManager.GetPlayerPicture(2), new Rectangle((int)position.X, (int)position.Y - 28, 32, 32), Color.White);
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(2));
                // Subtracting the measured text height puts the bottom of the name on the anchor
                // line.
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(position.X + 40, position.Y - textSize.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(position.X + 42, position.Y - textSize.Y), Color.White);

                if (VsStage.Lives[2] > 0 || player2.Armor > 0)
                {
                    int armorWidth = (int)(0.1f * PlayerHelicopter.GetArmorMax(heliType));
                    int fuelWidth = (int)(0.1f * PlayerHelicopter.GetFuelMax(heliType));

                    // Armor sits 50 pixels above the anchor and fuel 65, so fuel is above armor,
                    // the reverse of the top cards.
                    DrawStatusBar(
                        spriteBatch,
                        (int)player2.Armor,
                        PlayerHelicopter.GetArmorMax(heliType),
                        false,
                        false,
                        (int)position.X,
                        (int)position.Y - 50,
                        armorWidth,
                        15,
                        StatusBarSprite,
                        Color.Red,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        Color.DarkRed,
                        true);

                    Color lightColor, darkColor;
                    if (flashFuelLight[2])
                    {
                        flashFuelLight[2] = false;
                        lightColor = Color.White;
                        darkColor = Color.White;
                    }
                    else
                    {
                        lightColor = Color.Lime;
                        darkColor = Color.DarkGreen;
                    }

                    DrawStatusBar(
                        spriteBatch,
                        (int)player2.Fuel,
                        PlayerHelicopter.GetFuelMax(heliType),
                        false,
                        false,
                        (int)position.X,
                        (int)position.Y - 65,
                        fuelWidth,
                        15,
                        StatusBarSprite,
                        lightColor,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        darkColor,
                        true);

                    // Lives pips start 81 pixels above the anchor, just above the fuel bar.
                    for (int i = 0; i < VsStage.Lives[2]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + 26 * i), (int)(position.Y - 81), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + 1 + 26 * i), (int)(position.Y - 80), 18, 8), Color.Red);
                    }

                    if (player2.SpecialWeaponAmmo > 0)
                    {
                        string ammoText = player2.SpecialWeaponAmmo.ToString();
                        textSize = FontManager.HUDFont.MeasureString(ammoText);
                        Rectangle sourceRectangle = new Rectangle();

                        if (!player2.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Missiles3);
                        else if (player2.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Rockets3);

                        // The icon is drawn 122 pixels up, and the count is raised by its own
                        // measured height so it sits beside the icon.
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X, position.Y - 122), sourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 35, position.Y - 90 - textSize.Y), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 37, position.Y - 92 - textSize.Y), Color.White);
                    }
                }
                else
                {
                    textSize = FontManager.HUDFont.MeasureString("DEFEATED");
                    // DEFEATED is placed so its bottom edge is 35 pixels above the anchor.
                    spriteBatch.DrawString(FontManager.HUDFont, "DEFEATED", position + new Vector2(0, -35 - textSize.Y), Color.Red);
                }
            }
        }

        /// <summary>
        /// Bottom-right versus card, combining the right-edge anchoring of the top-right card with
        /// the upward stacking of the bottom-left card.
        /// </summary>
        private void DrawVsCard3(SpriteBatch spriteBatch)
        {
            if (PlayerHelicopterManager.SquadIncludes[3])
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(1174, 655);
                    else
                        position = new Vector2(1174, 700);
                }
                else
                    position = new Vector2(1250, 700);

                PlayerHelicopter.HelicopterType heliType = GameObjectManager.vsPlayers[3].heliType;
                PlayerVS player3 = GameObjectManager.vsPlayers[3];

                spriteBatch.Draw(InputManager.GetPlayerPicture(3), new Rectangle((int)position.X - 32, (int)position.Y - 28, 32, 32), Color.White);
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(3));
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(position.X - 40 - textSize.X, position.Y - textSize.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(position.X - 42 - textSize.X, position.Y - textSize.Y), Color.White);

                if (VsStage.Lives[3] > 0 || player3.Armor > 0)
                {
                    int armorWidth = (int)(0.1f * PlayerHelicopter.GetArmorMax(heliType));
                    int fuelWidth = (int)(0.1f * PlayerHelicopter.GetFuelMax(heliType));

                    DrawStatusBar(
                        spriteBatch,
                        (int)player3.Armor,
                        PlayerHelicopter.GetArmorMax(heliType),
                        false,
                        true,
                        (int)position.X - armorWidth,
                        (int)position.Y - 50,
                        armorWidth,
                        15,
                        StatusBarSprite,
                        Color.Red,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        Color.DarkRed,
                        true);

                    Color lightColor, darkColor;
                    if (flashFuelLight[3])
                    {
                        flashFuelLight[3] = false;
                        lightColor = Color.White;
                        darkColor = Color.White;
                    }
                    else
                    {
                        darkColor = Color.DarkGreen;
                        lightColor = Color.Lime;
                    }

                    DrawStatusBar(
                        spriteBatch,
                        (int)player3.Fuel,
                        PlayerHelicopter.GetFuelMax(heliType),
                        false,
                        true,
                        (int)position.X - fuelWidth,
                        (int)position.Y - 65,
                        fuelWidth,
                        15,
                        StatusBarSprite,
                        lightColor,
                        Game1.WhitePixel,
                        Color.Black,
                        1,
                        Game1.WhitePixel,
                        Color.White,
                        0,
                        StatusBarSprite,
                        darkColor,
                        true);

                    for (int i = 0; i < VsStage.Lives[3]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - 21 - 26 * i), (int)(position.Y - 81), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - 20 - 26 * i), (int)(position.Y - 80), 18, 8), Color.Red);
                    }

                    if (player3.SpecialWeaponAmmo > 0)
                    {
                        string ammoText = player3.SpecialWeaponAmmo.ToString();
                        textSize = FontManager.HUDFont.MeasureString(ammoText);
                        Rectangle sourceRectangle = new Rectangle();

                        if (!player3.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Missiles3);
                        else if (player3.SpecialIsRockets)
                            sourceRectangle = PlayerWeapon.GetSymbolSourceRectangle(PlayerWeapon.WeaponType.Rockets3);

                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X - 32, position.Y - 122), sourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 37 - textSize.X, position.Y - 90 - textSize.Y), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 39 - textSize.X, position.Y - 92 - textSize.Y), Color.White);
                    }
                }
                else
                {
                    textSize = FontManager.HUDFont.MeasureString("DEFEATED");
                    spriteBatch.DrawString(FontManager.HUDFont, "DEFEATED", position + new Vector2(-textSize.X, -35 - textSize.Y), Color.Red);
                }
            }
        }

        #endregion

        #region Draw Playing Cards

        /// <summary>
        /// Top-left co-op card, drawn only while player 0 is deployed with a helicopter. It reads
        /// live maximums from the helicopter, lists up to three weapon slots with ammo, outlines
        /// the selected special weapon, and in arcade stages adds lives and bomb pips beside the
        /// bars.
        /// </summary>
        private void DrawPlayerCard0(SpriteBatch spriteBatch)
        {
            PlayerHelicopter player = GameObjectManager.players[0].helicopter;
            // Both the deployed flag and a non-null helicopter are required, since every later
            // line reads from the helicopter.
            if (GameObjectManager.players[0].Deployed && player != null)
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(106, 65);
                    else
                        position = new Vector2(106, 20);
                }
                else
                    position = new Vector2(30, 20);

                spriteBatch.Draw(InputManager.GetPlayerPicture(0), new Rectangle((int)position.X, (int)position.Y - 4, 32, 32), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(position.X + 42, position.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(0), new Vector2(position.X + 40, position.Y), Color.White);

                // Widths use this helicopter's own ArmorMax and FuelMax, so a higher maximum
                // lengthens the bar: 1500 armor gives 150 pixels.
                int armorWidth = (int)(0.1f * player.ArmorMax);
                int fuelWidth = (int)(0.1f * player.FuelMax);

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Armor,
                    player.ArmorMax,
                    false,
                    false,
                    (int)position.X,
                    (int)(position.Y + 35),
                    armorWidth,
                    15,
                    StatusBarSprite,
                    Color.Red,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    Color.DarkRed,
                    true);

                Color lightColor, darkColor;
                if (flashFuelLight[0])
                {
                    flashFuelLight[0] = false;
                    lightColor = Color.White;
                    darkColor = Color.White;
                }
                else
                {
                    lightColor = Color.Lime;
                    darkColor = Color.DarkGreen;
                }

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Fuel,
                    player.FuelMax,
                    false,
                    false,
                    (int)position.X,
                    (int)position.Y + 50,
                    fuelWidth,
                    15,
                    StatusBarSprite,
                    lightColor,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    darkColor,
                    true);

                // Slots 0 to 2 are drawn in a column starting 70 pixels down, 32 pixels apart; an
                // empty slot leaves a gap rather than moving later slots up.
                for (int i = 0; i < 3; i++)
                {
                    if (player.Weapons[i] != null)
                    {
                        string ammoText = player.Weapons[i].Ammo.ToString();
                        // A nuke shows N/A instead of its count on any stage that is neither a
                        // MapStage nor a StageBases.
                        if (player.Weapons[i].weaponType == PlayerWeapon.WeaponType.Nuke && !(Game1.CurrentStage is MapStage || Game1.CurrentStage is StageBases))
                            ammoText = "N/A";
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X, position.Y + 70 + 32 * i), player.Weapons[i].SymbolSourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 39, position.Y + 72 + 32 * i), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 37, position.Y + 70 + 32 * i), Color.White);
                    }
                }

                // The red 38 by 38 outline, 3 pixels thick, appears only when both slots 1 and 2
                // hold weapons: around slot 1 when SpecialWeapon1Selected is set, otherwise around
                // slot 2.
                for (int i = 1; i < 3; i++)
                {
                    if (player.Weapons[1] != null && player.Weapons[2] != null && ((i == 1 && GameObjectManager.players[0].SpecialWeapon1Selected) || (i == 2 && !GameObjectManager.players[0].SpecialWeapon1Selected)))
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 3, (int)position.Y + 67 + 32 * i, 38, 38), 3, Color.Red);
                }

                // In arcade stages lives and bombs are shown as pip rows beside the bars instead
                // of a separate row.
                if (Game1.CurrentStage is ArcadeStage)
                {
                    // The rows start 13 pixels past the longer bar but never closer than 95
                    // pixels: armor 120 and fuel 80 give 13 + 120 = 133, while two 60-pixel bars
                    // give 13 + 95 = 108.
                    int xPad = 13 + MathHelper.Max(MathHelper.Max(armorWidth, fuelWidth), 95);

                    // Red lives pips line up with the armor bar at 36 and blue bomb pips with the
                    // fuel bar at 51, each 26 pixels apart.
                    for (int i = 0; i < ArcadeStage.Lives[0]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + xPad + 26 * i), (int)(position.Y + 36), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + xPad + 1 + 26 * i), (int)(position.Y + 37), 18, 8), Color.Red);
                    }
                    for (int i = 0; i < GameObjectManager.players[0].ArcadeBombAmmo; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + xPad + 26 * i), (int)(position.Y + 51), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + xPad + 1 + 26 * i), (int)(position.Y + 52), 18, 8), Color.Blue);
                    }
                }
            }
        }

        /// <summary>
        /// Top-right co-op card, laid out like the top-left one but anchored on its right edge,
        /// with bars filling from the right and weapon icons 32 pixels left of the anchor.
        /// </summary>
        private void DrawPlayerCard1(SpriteBatch spriteBatch)
        {
            PlayerHelicopter player = GameObjectManager.players[1].helicopter;
            if (GameObjectManager.players[1].Deployed && player != null)
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(1174, 65);
                    else
                        position = new Vector2(1174, 20);
                }
                else
                    position = new Vector2(1250, 20);

                spriteBatch.Draw(InputManager.GetPlayerPicture(1), new Rectangle((int)position.X - 32, (int)position.Y - 4, 32, 32), Color.White);
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(1));
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(position.X - 40 - textSize.X, position.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(1), new Vector2(position.X - 42 - textSize.X, position.Y), Color.White);

                int armorWidth = (int)(0.1f * player.ArmorMax);
                int fuelWidth = (int)(0.1f * player.FuelMax);

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Armor,
                    player.ArmorMax,
                    false,
                    true,
                    (int)(position.X - armorWidth),
                    (int)position.Y + 35,
                    armorWidth,
                    15,
                    StatusBarSprite,
                    Color.Red,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    Color.DarkRed,
                    true);

                Color lightColor, darkColor;
                if (flashFuelLight[1])
                {
                    darkColor = Color.White;
                    lightColor = Color.White;
                    flashFuelLight[1] = false;
                }
                else
                {
                    darkColor = Color.DarkGreen;
                    lightColor = Color.Lime;
                }

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Fuel,
                    player.FuelMax,
                    false,
                    true,
                    (int)(position.X - fuelWidth),
                    (int)position.Y + 50,
                    fuelWidth,
                    15,
                    StatusBarSprite,
                    lightColor,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    darkColor,
                    true);

                for (int i = 0; i < 3; i++)
                {
                    if (player.Weapons[i] != null)
                    {
                        string ammoText = player.Weapons[i].Ammo.ToString();
                        if (player.Weapons[i].weaponType == PlayerWeapon.WeaponType.Nuke && !(Game1.CurrentStage is MapStage || Game1.CurrentStage is StageBases))
                            ammoText = "N/A";
                        // Each slot's ammo text is measured so the number ends to the left of its
                        // icon.
                        textSize = FontManager.HUDFont.MeasureString(ammoText);
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X - 32, position.Y + 70 + 32 * i), player.Weapons[i].SymbolSourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 37 - textSize.X, position.Y + 72 + 32 * i), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 39 - textSize.X, position.Y + 70 + 32 * i), Color.White);
                    }
                }

                for (int i = 1; i < 3; i++)
                {
                    // The outline starts 35 pixels left of the anchor to enclose the icon drawn at
                    // X - 32.
                    if (player.Weapons[1] != null && player.Weapons[2] != null && ((i == 1 && GameObjectManager.players[1].SpecialWeapon1Selected) || (i == 2 && !GameObjectManager.players[1].SpecialWeapon1Selected)))
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 35, (int)position.Y + 67 + 32 * i, 38, 38), 3, Color.Red);
                }

                if (Game1.CurrentStage is ArcadeStage)
                {
                    // The 33-pixel base, against 13 on the left cards, offsets the pips' own
                    // width: pip 0's black box ends at X - max(bars, 95) - 14.
                    int xPad = 33 + MathHelper.Max(MathHelper.Max(armorWidth, fuelWidth), 95);

                    for (int i = 0; i < ArcadeStage.Lives[1]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - xPad - 1 - 26 * i), (int)(position.Y + 36), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - xPad - 26 * i), (int)(position.Y + 37), 18, 8), Color.Red);
                    }
                    for (int i = 0; i < GameObjectManager.players[1].ArcadeBombAmmo; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - xPad - 1 - 26 * i), (int)(position.Y + 51), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - xPad - 26 * i), (int)(position.Y + 52), 18, 8), Color.Blue);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom-left co-op card: bars sit above the anchor with fuel on top, and weapon slots
        /// stack upwards from 102 pixels above it.
        /// </summary>
        private void DrawPlayerCard2(SpriteBatch spriteBatch)
        {
            PlayerHelicopter player = GameObjectManager.players[2].helicopter;
            if (GameObjectManager.players[2].Deployed && player != null)
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(106, 655);
                    else
                        position = new Vector2(106, 700);
                }
                else
                    position = new Vector2(30, 700);

                spriteBatch.Draw(InputManager.GetPlayerPicture(2), new Rectangle((int)position.X, (int)position.Y - 28, 32, 32), Color.White);
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(2));
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(position.X + 42, position.Y - textSize.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(2), new Vector2(position.X + 40, position.Y - textSize.Y), Color.White);

                int armorWidth = (int)(0.1f * player.ArmorMax);
                int fuelWidth = (int)(0.1f * player.FuelMax);

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Armor,
                    player.ArmorMax,
                    false,
                    false,
                    (int)position.X,
                    (int)(position.Y - 50),
                    armorWidth,
                    15,
                    StatusBarSprite,
                    Color.Red,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    Color.DarkRed,
                    true);

                Color lightColor, darkColor;
                if (flashFuelLight[2])
                {
                    darkColor = Color.White;
                    lightColor = Color.White;
                    flashFuelLight[2] = false;
                }
                else
                {
                    darkColor = Color.DarkGreen;
                    lightColor = Color.Lime;
                }

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Fuel,
                    player.FuelMax,
                    false,
                    false,
                    (int)position.X,
                    (int)position.Y - 65,
                    fuelWidth,
                    15,
                    StatusBarSprite,
                    lightColor,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    darkColor,
                    true);

                for (int i = 0; i < 3; i++)
                {
                    if (player.Weapons[i] != null)
                    {
                        string ammoText = player.Weapons[i].Ammo.ToString();
                        if (player.Weapons[i].weaponType == PlayerWeapon.WeaponType.Nuke && !(Game1.CurrentStage is MapStage || Game1.CurrentStage is StageBases))
                            ammoText = "N/A";
                        // Slot i's icon is 102 + 32 * i pixels up, so slot 0 is lowest and slot 2
                        // highest.
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X, position.Y - 102 - 32 * i), player.Weapons[i].SymbolSourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 39, position.Y - 100 - 32 * i), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X + 37, position.Y - 102 - 32 * i), Color.White);
                    }
                }

                for (int i = 1; i < 3; i++)
                {
                    // The outline is 105 + 32 * i pixels above the anchor, 3 pixels outside the
                    // icon of slot i.
                    if (player.Weapons[1] != null && player.Weapons[2] != null && ((i == 1 && GameObjectManager.players[2].SpecialWeapon1Selected) || (i == 2 && !GameObjectManager.players[2].SpecialWeapon1Selected)))
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 3, (int)position.Y - 105 - 32 * i, 38, 38), 3, Color.Red);
                }

                if (Game1.CurrentStage is ArcadeStage)
                {
                    int xPad = 13 + MathHelper.Max(MathHelper.Max(armorWidth, fuelWidth), 95);
                    // Pips at 49 and 64 above the anchor line up with the armor and fuel bars at
                    // 50 and 65.
                    for (int i = 0; i < ArcadeStage.Lives[2]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + xPad + 26 * i), (int)(position.Y - 49), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + xPad + 1 + 26 * i), (int)(position.Y - 48), 18, 8), Color.Red);
                    }
                    for (int i = 0; i < GameObjectManager.players[2].ArcadeBombAmmo; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X + xPad + 26 * i), (int)(position.Y - 64), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X + xPad + 1 + 26 * i), (int)(position.Y - 63), 18, 8), Color.Blue);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom-right co-op card, combining right-edge anchoring with upward stacking of bars,
        /// pips and weapon slots.
        /// </summary>
        private void DrawPlayerCard3(SpriteBatch spriteBatch)
        {
            PlayerHelicopter player = GameObjectManager.players[3].helicopter;
            if (GameObjectManager.players[3].Deployed && player != null)
            {
                Vector2 position;
                if (AspectRatio < 1.4f)
                {
                    if (IsNarrowScreen)
                        position = new Vector2(1174, 655);
                    else
                        position = new Vector2(1174, 700);
                }
                else
                    position = new Vector2(1250, 700);

                spriteBatch.Draw(InputManager.GetPlayerPicture(3), new Rectangle((int)position.X - 32, (int)position.Y - 28, 32, 32), Color.White);
                Vector2 textSize = FontManager.HUDFont.MeasureString(InputManager.GetPlayerName(3));
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(position.X - 40 - textSize.X, position.Y - textSize.Y + 2), Color.Black);
                spriteBatch.DrawString(FontManager.HUDFont, InputManager.GetPlayerName(3), new Vector2(position.X - 42 - textSize.X, position.Y - textSize.Y), Color.White);

                int armorWidth = (int)(0.1f * player.ArmorMax);
                int fuelWidth = (int)(0.1f * player.FuelMax);

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Armor,
                    player.ArmorMax,
                    false,
                    true,
                    (int)(position.X - armorWidth),
                    (int)(position.Y - 50),
                    armorWidth,
                    15,
                    StatusBarSprite,
                    Color.Red,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    Color.DarkRed,
                    true);

                Color lightColor, darkColor;
                if (flashFuelLight[3])
                {
                    darkColor = Color.White;
                    lightColor = Color.White;
                    flashFuelLight[3] = false;
                }
                else
                {
                    darkColor = Color.DarkGreen;
                    lightColor = Color.Lime;
                }

                DrawStatusBar(
                    spriteBatch,
                    (int)player.Fuel,
                    player.FuelMax,
                    false,
                    true,
                    (int)(position.X - fuelWidth),
                    (int)position.Y - 65,
                    fuelWidth,
                    15,
                    StatusBarSprite,
                    lightColor,
                    Game1.WhitePixel,
                    Color.Black,
                    1,
                    Game1.WhitePixel,
                    Color.White,
                    0,
                    StatusBarSprite,
                    darkColor,
                    true);

                for (int i = 0; i < 3; i++)
                {
                    if (player.Weapons[i] != null)
                    {
                        string ammoText = player.Weapons[i].Ammo.ToString();
                        if (player.Weapons[i].weaponType == PlayerWeapon.WeaponType.Nuke && !(Game1.CurrentStage is MapStage || Game1.CurrentStage is StageBases))
                            ammoText = "N/A";
                        textSize = FontManager.HUDFont.MeasureString(ammoText);
                        spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet, new Vector2(position.X - 32, position.Y - 102 - 32 * i), player.Weapons[i].SymbolSourceRectangle, Color.White);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 37 - textSize.X, position.Y - 100 - 32 * i), Color.Black);
                        spriteBatch.DrawString(FontManager.HUDFont, ammoText, new Vector2(position.X - 39 - textSize.X, position.Y - 102 - 32 * i), Color.White);
                    }
                }

                // Only i of 1 or 2 can satisfy the condition, so at most one outline is drawn,
                // around slot 1 or slot 2.
                for (int i = 0; i < 3; i++)
                {
                    if (player.Weapons[1] != null && player.Weapons[2] != null && ((i == 1 && GameObjectManager.players[3].SpecialWeapon1Selected) || (i == 2 && !GameObjectManager.players[3].SpecialWeapon1Selected)))
                        Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)position.X - 35, (int)position.Y - 105 - 32 * i, 38, 38), 3, Color.Red);
                }

                if (Game1.CurrentStage is ArcadeStage)
                {
                    int xPad = 33 + MathHelper.Max(MathHelper.Max(armorWidth, fuelWidth), 95);
                    for (int i = 0; i < ArcadeStage.Lives[3]; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - xPad - 1 - 26 * i), (int)(position.Y - 49), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - xPad - 26 * i), (int)(position.Y - 48), 18, 8), Color.Red);
                    }
                    for (int i = 0; i < GameObjectManager.players[3].ArcadeBombAmmo; i++)
                    {
                        spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)(position.X - xPad - 1 - 26 * i), (int)(position.Y - 64), 20, 10), Color.Black);
                        spriteBatch.Draw(StatusBarSprite, new Rectangle((int)(position.X - xPad - 26 * i), (int)(position.Y - 63), 18, 8), Color.Blue);
                    }
                }
            }
        }
        #endregion

        #region Bar Drawing Utilities

        /// <summary>
        /// Draws value as a fraction of maxValue inside the rectangle at (x, y) of size w by h: an
        /// optional border, a background texture over the unfilled part, the filled part, and an
        /// optional marker line at the fill edge. vertical and flipped choose the fill direction,
        /// and borderThickness is taken off every side to get the inner area, so w and h need to
        /// exceed twice the border.
        /// </summary>
        public static void DrawStatusBar(SpriteBatch spriteBatch, int value, float maxValue, bool vertical, bool flipped, int x, int y, int w, int h, Texture2D tex, Color c, Texture2D borderTex, Color borderC, int borderThickness, Texture2D barTex, Color barC, int barThickness, Texture2D backTex, Color backC, bool backgroundFlipped)
        {
            // Float division because maxValue is a float, so 45 of 60 gives 0.75 rather than 0.
            // The fraction is not clamped: a value above maxValue gives more than 1, a negative
            // value less than 0, and the widths below follow it.
            float percentage = value / maxValue;

            // Zero or less skips the border, and the inner area is then the full rectangle.
            if (borderThickness > 0)
            {
                // The border gets the full rectangle; every part below is inset by the same
                // thickness so it sits inside it.
                Game1.DrawBorder(spriteBatch, borderTex, new Rectangle(x, y, w, h), borderThickness, borderC);
            }

            int direction = 0;
            if (!vertical)
            {
                if (!flipped)
                    direction = 0; //left to right
                else if (flipped == true)
                    direction = 2; //right to left
            }
            else if (vertical == true)
            {
                if (!flipped)
                    direction = 3; //bottom to top
                else if (flipped == true)
                    direction = 1; //top to bottom
            }

            switch (direction)
            {
                // Left to right: the fill width is the inner width w - 2 * borderThickness times
                // percentage, truncated. With w 100, border 1 and 0.6, the inner width is 98, the
                // fill covers 58 pixels from x + 1 and the background covers the other 40 from x +
                // 59. backgroundFlipped flips only the background texture vertically.
                case 0:
                    {
                        //Background bar
                        if (backgroundFlipped)
                            spriteBatch.Draw(backTex, new Rectangle(x + borderThickness + (int)((w - 2 * borderThickness) * percentage), y + borderThickness, w - 2 * borderThickness - (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), null, backC, 0f, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                        else
                            spriteBatch.Draw(backTex, new Rectangle(x + borderThickness + (int)((w - 2 * borderThickness) * percentage), y + borderThickness, w - 2 * borderThickness - (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), backC);

                        //Occupied bar
                        spriteBatch.Draw(tex, new Rectangle(x + borderThickness, y + borderThickness, (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), c);

                        // The marker is centred on the fill edge, barThickness / 2 in integer
                        // division to its left, and is drawn only strictly between empty and full.
                        if (barThickness > 0 && percentage > 0 && percentage < 1)
                            spriteBatch.Draw(barTex, new Rectangle(x + borderThickness + (int)((w - 2 * borderThickness) * percentage - (barThickness / 2)), y + borderThickness, barThickness, h - 2 * borderThickness), barC);
                    }
                    break;
                // Right to left: the same widths, but the background takes the left part and the
                // fill sits flush with the inner right edge. With w 100, border 1 and 0.6, the
                // background runs from x + 1 to x + 41 and the fill covers 58 pixels from x + 41.
                case 2:
                    {
                        //Background bar
                        if (backgroundFlipped)
                            spriteBatch.Draw(backTex, new Rectangle(x + borderThickness, y + borderThickness, w - 2 * borderThickness - (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), null, backC, 0f, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                        else
                            spriteBatch.Draw(backTex, new Rectangle(x + borderThickness, y + borderThickness, w - 2 * borderThickness - (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), backC);

                        //Occupied bar
                        spriteBatch.Draw(tex, new Rectangle(x + w - borderThickness - (int)((w - 2 * borderThickness) * percentage), y + borderThickness, (int)((w - 2 * borderThickness) * percentage), h - 2 * borderThickness), c);

                        // The marker sits on the fill's left edge, shifted by half its thickness.
                        if (barThickness > 0 && percentage > 0 && percentage < 1)
                            spriteBatch.Draw(barTex, new Rectangle(x + w - borderThickness - (int)((w - 2 * borderThickness) * percentage + (barThickness / 2)), y + borderThickness, barThickness, h - 2 * borderThickness), barC);
                    }
                    break;
                // Bottom to top draws with a rotation of 4.71238899 radians, three quarters of a
                // turn about the texture's top-left corner, which turns the texture's width upward
                // from the draw point and its height to the right. The scale maps texture width to
                // the filled or empty height and texture height to the inner width.
                case 3:
                    {
                        //Background bar
                        SpriteEffects backEffect;

                        // Here too only the background can be flipped; the fill is always drawn
                        // without effects.
                        if (backgroundFlipped)
                            backEffect = SpriteEffects.FlipVertically;
                        else
                            backEffect = SpriteEffects.None;

                        // The background starts at the top of the fill and stretches up over the
                        // empty fraction. With h 50, border 1 and 0.25, the inner height is 48,
                        // the fill rises 12 pixels from y + 49 to y + 37, and the background
                        // covers the 36 pixels above it.
                        spriteBatch.Draw(backTex, new Vector2(x + borderThickness, y + borderThickness + (h - 2 * borderThickness) * (1 - percentage)), null, backC, 4.71238899f, Vector2.Zero, new Vector2((h - 2 * borderThickness) * (1 - percentage) / backTex.Width, (float)(w - 2 * borderThickness) / backTex.Height), backEffect, 0f);

                        //Occupied bar
                        spriteBatch.Draw(tex, new Vector2(x + borderThickness, y + borderThickness + h - 2 * borderThickness), null, c, 4.71238899f, Vector2.Zero, new Vector2((h - 2 * borderThickness) * percentage / tex.Width, (float)(w - 2 * borderThickness) / tex.Height), SpriteEffects.None, 0f);

                        // The marker is a plain horizontal rectangle across the inner width at the
                        // fill's top edge, drawn without rotation.
                        if (barThickness > 0 && percentage > 0 && percentage < 1)
                            spriteBatch.Draw(barTex, new Rectangle(x + borderThickness, y + borderThickness + (int)((h - 2 * borderThickness) * (1 - percentage) - (barThickness / 2)), w - 2 * borderThickness, barThickness), barC);
                    }
                    break;
            }
        }
        #endregion
    }
}
