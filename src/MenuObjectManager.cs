/*
 * Runs the game's menu layer as a static state machine. GotoMenu switches menuState, deactivates
 * every registered menu object and initializes only the items of the new screen. Each frame,
 * Update and Draw walk the shared menuObjects array and act on the active items. Load must run
 * first, because it fills that array and loads the textures Update and Draw use. Update also moves
 * each player's highlight to the nearest active row in screen Y, runs the timed logo, game over
 * and victory screens, and scrolls the background. The DrawButton overloads cut controller icons
 * from one sprite sheet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Holds only static state. Every menu object is a static field created with its screen
    /// position, so all screens share one set of instances for the whole run.
    /// </summary>
    public class MenuObjectManager
    {
        /// <summary>
        /// Each value is one screen or mode. GotoMenu decides which menu objects a state shows, and
        /// Update and Draw branch on the current value for timed screens and backdrops.
        /// </summary>
        public enum MenuState
        {
            Logo,
            AutosaveWarning,
            Title,
            Main,
            CampaignMenu,
            Medals,
            ArcadeSquadSelect,
            ArcadeChopperSelect,
            BossRushSquadSelect,
            BossRushChopperSelect,
            VsSquadSelect,
            VsChopperSelect,
            Options,
            Help,
            CampaignGame,
            ArcadeGame,
            BossRushGame,
            VsGame,
            VsSummary,
            Paused,
            Carrier,
            LaunchPadSquadSelect,
            LaunchPadChopperSelect,
            Hangar,
            HangarOptions,
            Equip,
            HelicopterStore,
            Armory,
            ArmoryOptions,
            WeaponStore,
            Bridge,
            GameOver,
            Victory,
            Advertisement
        };
        /// <summary>
        /// Starts on Title. GotoMenu is the routine that changes it and reconfigures the active
        /// items to match.
        /// </summary>
        public static MenuState menuState = MenuState.Title;

        /// <summary>
        /// Top-left anchor of the left-hand menu column. Items sit at BasePosition plus n rows of
        /// MenuSpacing, so row 3 lands at (100, 280).
        /// </summary>
        public static Vector2 BasePosition = new Vector2(100,100);
        /// <summary>
        /// Anchor of the side panel used by the hangar and armory option lists. Draw frames a black
        /// box around it starting at offset (-150, -100).
        /// </summary>
        private static Vector2 AltPosition = new Vector2(520, 225);
        public static Vector2 HelpPosition = new Vector2(520, 200);
        /// <summary>
        /// Vertical distance between menu rows in pixels. Navigation in Update works only from
        /// these Y positions, so one player's items need distinct Y values to be reachable.
        /// </summary>
        public static float MenuSpacing = 60;


        /// <summary>
        /// Last item highlighted for each of the four controller indexes. Update compares candidate
        /// rows against this entry's Y when moving up or down.
        /// </summary>
        private static MenuObject[] HighlightedMenu = new MenuObject[4];
        /// <summary>
        /// A stick move counts as one step only on the frame it crosses this value, so holding the
        /// stick does not repeat the step.
        /// </summary>
        public static float StickThreshold = 0.5f;


        /// <summary>
        /// Speed lost per frame by the scrolling background. From the 5 set by ScrollBackground,
        /// the speed reaches zero after 34 frames.
        /// </summary>
        private static float MenuBackgroundFriction = 0.15f;

        /// <summary>
        /// Registry of every menu object, filled slot by slot in Load. Its length must equal the
        /// number of registrations (64 single objects plus the four chopper selectors), since
        /// Update, Draw and DeactivateAllMenus dereference every slot.
        /// </summary>
        public static MenuObject[] menuObjects = new MenuObject[68];
        /// <summary>
        /// Constructor positions set each item's default row. Medals, help and options are moved
        /// again in GotoMenu, because the main and pause screens place them on different rows.
        /// </summary>
        private static PressStartMenu pressStartMenu = new PressStartMenu(BasePosition + new Vector2(0, MenuSpacing), 0);
        private static CampaignMenu campaignMenu = new CampaignMenu(BasePosition + new Vector2(0, MenuSpacing));
        public static ArcadeMenu arcadeMenu = new ArcadeMenu(BasePosition + new Vector2(0, 2*MenuSpacing));
        public static BossRushMenu bossRushMenu = new BossRushMenu(BasePosition + new Vector2(0, 3*MenuSpacing));
        public static VsMenu vsMenu = new VsMenu(BasePosition + new Vector2(0, 4*MenuSpacing));
        public static MedalsMenu medalsMenu = new MedalsMenu(BasePosition + new Vector2(0, 5*MenuSpacing));
        public static HelpMenu helpMenu = new HelpMenu(BasePosition + new Vector2(0, 6*MenuSpacing));
        public static OptionsMenu optionsMenu = new OptionsMenu(BasePosition + new Vector2(0, 67 * MenuSpacing));
        private static ExitMenu exitMenu = new ExitMenu(BasePosition + new Vector2(0, 8*MenuSpacing));

        

        private static MedalViewer medalViewer = new MedalViewer();

        /// <summary>
        /// Campaign submenu rows: new game on row 1, continue on row 2.
        /// </summary>
        private static NewGameMenu newGameMenu = new NewGameMenu(BasePosition + new Vector2(0, MenuSpacing));
        private static ContinueMenu continueMenu = new ContinueMenu(BasePosition + new Vector2(0,2*MenuSpacing));
        public static NewGameWarning newGameWarning = new NewGameWarning();

        

        /// <summary>
        /// Options screen rows 1 to 6. The screen adjuster and the reset popup take no row
        /// position.
        /// </summary>
        private static DifficultyMenu difficultyMenu = new DifficultyMenu(BasePosition + new Vector2(0, MenuSpacing));
        private static SoundMenu soundMenu = new SoundMenu(BasePosition + new Vector2(0, 2 * MenuSpacing));
        private static MusicMenu musicMenu = new MusicMenu(BasePosition + new Vector2(0, 3 * MenuSpacing));
        private static VibrationMenu vibrationMenu = new VibrationMenu(BasePosition + new Vector2(0, 4*MenuSpacing));
        public static ScreenAdjustMenu screenAdjustMenu = new ScreenAdjustMenu(BasePosition + new Vector2(0, 5 * MenuSpacing));
        public static ScreenAdjuster screenAdjusterMenu = new ScreenAdjuster();
        private static ResetScoresMenu resetScoresMenu = new ResetScoresMenu(BasePosition + new Vector2(0, 6 * MenuSpacing));
        public static ResetScoresPopup resetScoresPopup = new ResetScoresPopup();
        
        /// <summary>
        /// Help screen rows 1 to 6. GotoMenu reassigns the rows of the mode-specific entries
        /// depending on whether a game is paused.
        /// </summary>
        private static ControlsHelp controlsHelp = new ControlsHelp(BasePosition + new Vector2(0, MenuSpacing));
        private static HUDHelpMenu hudHelp = new HUDHelpMenu(BasePosition + new Vector2(0, 2*MenuSpacing));
        private static CampaignHelp campaignHelp = new CampaignHelp(BasePosition + new Vector2(0, 3 * MenuSpacing));
        private static ArcadeHelp arcadeHelp = new ArcadeHelp(BasePosition + new Vector2(0, 4 * MenuSpacing));
        private static BossRushHelp bossRushHelp = new BossRushHelp(BasePosition + new Vector2(0, 5 * MenuSpacing));
        private static VersusHelp versusHelp = new VersusHelp(BasePosition + new Vector2(0, 6 * MenuSpacing));
        
    
        /// <summary>
        /// Pause screen rows: resume on row 1 and quit on row 5. GotoMenu moves medals, help and
        /// options to rows 2 to 4.
        /// </summary>
        private static ResumeMenu resumeMenu = new ResumeMenu(BasePosition + new Vector2(0, MenuSpacing));
        private static QuitMenu quitMenu = new QuitMenu(BasePosition + new Vector2(0, 5 * MenuSpacing));
        public static QuitConfirmMenu quitConfirmMenu = new QuitConfirmMenu();
        
        /// <summary>
        /// Carrier screen rows 1 to 4.
        /// </summary>
        private static LaunchPadMenu launchPadMenu = new LaunchPadMenu(BasePosition + new Vector2(0, MenuSpacing));
        public static HangarMenu hangarMenu = new HangarMenu(BasePosition + new Vector2(0, 2*MenuSpacing));
        public static ArmoryMenu armoryMenu = new ArmoryMenu(BasePosition + new Vector2(0, 3*MenuSpacing));
        public static BridgeMenu bridgeMenu = new BridgeMenu(BasePosition + new Vector2(0, 4 * MenuSpacing));
        
        
        private static SquadBuilder squadBuilderMenu = new SquadBuilder();
        public static NotificationPopup notificationPopupMenu = new NotificationPopup();
        public static NotifyAndGoPopup notifyAndGoPopupMenu = new NotifyAndGoPopup();
      
        /// <summary>
        /// One selector per index 0 to 3. CurrentChopperIndex picks which of them GotoMenu
        /// highlights on the hangar and launch pad screens.
        /// </summary>
        private static ChopperSelector[] chopperSelectors = new ChopperSelector[] { new ChopperSelector(0), new ChopperSelector(1), new ChopperSelector(2), new ChopperSelector(3) };
        private static FreeChopperSelector freeChopperSelector = new FreeChopperSelector();
        /// <summary>
        /// Hangar option rows stack down from AltPosition rather than BasePosition, so they sit
        /// inside the side panel.
        /// </summary>
        private static EquipMenu equipMenu = new EquipMenu(AltPosition);
        public static RepairMenu repairMenu = new RepairMenu(AltPosition + new Vector2(0, MenuSpacing));
        public static RefuelMenu refuelMenu = new RefuelMenu(AltPosition + new Vector2(0, 2 * MenuSpacing));
        private static PaintMenu paintMenu = new PaintMenu(AltPosition + new Vector2(0, 3 * MenuSpacing));
        public static SellHelicopterMenu sellHelicopterMenu = new SellHelicopterMenu(AltPosition + new Vector2(0, 4 * MenuSpacing));
       public static HelicopterRefueler helicopterRefuelMenu = new HelicopterRefueler();
        public static HelicopterRepairer helicopterRepairMenu = new HelicopterRepairer();
        public static HelicopterSeller helicopterSellMenu = new HelicopterSeller();
        /// <summary>
        /// Bridge screen rows 1 to 5.
        /// </summary>
        public static ViewMapMenu viewMenu = new ViewMapMenu(BasePosition + new Vector2(0, MenuSpacing));
        public static PilotMenu pilotMenu = new PilotMenu(BasePosition + new Vector2(0, 2*MenuSpacing));
        private static RepairBaseMenu repairBaseMenu = new RepairBaseMenu(BasePosition + new Vector2(0, 3*MenuSpacing));
        private static PurchaseFuelMenu purchaseFuelMenu = new PurchaseFuelMenu(BasePosition + new Vector2(0, 4*MenuSpacing));
        private static BankruptcyMenu bankruptcyMenu = new BankruptcyMenu(BasePosition + new Vector2(0, 5*MenuSpacing));
        public static BaseRepairer baseRepairMenu = new BaseRepairer();
        public static BaseRefueler baseRefuelerMenu = new BaseRefueler();
       
        private static WeaponSelector weaponSelector = new WeaponSelector();
        /// <summary>
        /// Armory option rows start one row below AltPosition, matching the smaller black panel
        /// Draw frames for them.
        /// </summary>
        private static ReloadMenu reloadMenu = new ReloadMenu(AltPosition + new Vector2(0, MenuSpacing));
        public static ReloaderMenu reloaderMenu = new ReloaderMenu();
        public static SellWeaponMenu sellWeaponMenu = new SellWeaponMenu(AltPosition + new Vector2(0, 2*MenuSpacing));
        public static WeaponSeller weaponSellerMenu = new WeaponSeller();
        private static WeaponStore weaponStoreMenu = new WeaponStore();
        public static WeaponBuyer weaponBuyerMenu = new WeaponBuyer();
        
        private static HelicopterStore helicopterStoreMenu = new HelicopterStore();
        public static HelicopterBuyer helicopterBuyerMenu = new HelicopterBuyer();
        public static EquipperMenu equipperMenu = new EquipperMenu();
        private static VsSummary vsSummaryMenu = new VsSummary();
       
        /// <summary>
        /// Checked once when the victory timer runs out. Update clears it after opening the unlock
        /// popup.
        /// </summary>
        public static bool NotifyBossRushModeUnlocked;

        /// <summary>
        /// Frame countdown for the Logo and AutosaveWarning screens, set to 300 by GotoMenu. Draw
        /// derives the fade from it.
        /// </summary>
        private static int MenuTimer;
        /// <summary>
        /// Set by a button press during a timed screen and kept until the timer reaches zero. A
        /// press during the fade-in therefore still shortens the screen later.
        /// </summary>
        private static bool MenuTimerEndRequest;
        private static Texture2D Logo;
        private static Texture2D MenuBackground;
        private static Texture2D MenuBackgroundGradient;
        private static Texture2D BoxArt;

    

        /// <summary>
        /// While true, Update skips navigation and updates only active Popup-type objects.
        /// </summary>
        public static bool popupMenuPresent;
        /// <summary>
        /// Y offset of the tiled background. The wrap in Update keeps it between -720 and 0 while
        /// it scrolls.
        /// </summary>
        private static Vector2 MenuBackgroundPosition = new Vector2();
        /// <summary>
        /// A positive value scrolls the image down and a negative one scrolls it up. Update pulls
        /// it toward zero by MenuBackgroundFriction each frame.
        /// </summary>
        private static float MenuBackgroundSpeed;



        private static Texture2D ButtonsSpriteSheet;

     
        /// <summary>
        /// Selector index restored as the highlight when entering Hangar or LaunchPadChopperSelect.
        /// ClearAll resets it to 0.
        /// </summary>
        public static int CurrentChopperIndex = 0;
        public static int CurrentWeaponIndex = 0;
        public static PlayerWeapon.WeaponType StoreWeaponType;
        public static PlayerHelicopter.HelicopterType StoreHelicopterType;

        public static Texture2D ArsenalArrowSprite;

        /// <summary>
        /// Frames left on the game over screen; GotoMenu sets it to 840.
        /// </summary>
        public static int GameOverTimer = 0;
        /// <summary>
        /// Frames left on the victory screen; GotoMenu sets it to 1020. Draw fades the image out
        /// over its last frames.
        /// </summary>
        public static int VictoryTimer = 0;

        /// <summary>
        /// Frames left in the screen flash. Draw scales the overlay by FlashTimer over
        /// MaxFlashTimer as it counts down.
        /// </summary>
        public static int FlashTimer;
        public static int MaxFlashTimer;

        /// <summary>
        /// Loads the menu textures and registers every menu object in menuObjects in a fixed order.
        /// That order sets the update and draw order, and the running index i must end exactly at
        /// the array length.
        /// </summary>
        public static void Load(ContentManager content)
        {
           
            BoxArt = content.Load<Texture2D>("Backgrounds/BoxArt");
            Logo = content.Load<Texture2D>("Backgrounds/EvviNixLogo1280");
            ButtonsSpriteSheet = content.Load<Texture2D>("Sprites/buttonsSpriteSheet");
            ArsenalArrowSprite = content.Load<Texture2D>("Sprites/arsenalArrow");
            MenuBackground = content.Load<Texture2D>("Backgrounds/MenuBackground");
            MenuBackgroundGradient = content.Load<Texture2D>("Backgrounds/MenuBackgroundGradient");
            // Shared cursor into menuObjects, advanced by each AddToMenuObjects call.
            int i = 0;
            AddToMenuObjects(pressStartMenu, ref i);
            AddToMenuObjects(arcadeMenu, ref i);
            AddToMenuObjects(bossRushMenu, ref i);
            AddToMenuObjects(campaignMenu, ref i);
            AddToMenuObjects(newGameMenu, ref i);
            AddToMenuObjects(newGameWarning, ref i);
            AddToMenuObjects(continueMenu, ref i);
            AddToMenuObjects(vsMenu, ref i);
            AddToMenuObjects(helpMenu, ref i);
            AddToMenuObjects(optionsMenu, ref i);
            AddToMenuObjects(exitMenu, ref i);
            AddToMenuObjects(medalsMenu, ref i);
            AddToMenuObjects(medalViewer, ref i);
            AddToMenuObjects(difficultyMenu, ref i);
            AddToMenuObjects(soundMenu, ref i);
            AddToMenuObjects(musicMenu, ref i);
            AddToMenuObjects(vibrationMenu, ref i);
            AddToMenuObjects(screenAdjustMenu, ref i);
            AddToMenuObjects(screenAdjusterMenu, ref i);
            AddToMenuObjects(resetScoresMenu, ref i);
            AddToMenuObjects(resetScoresPopup, ref i);
            AddToMenuObjects(controlsHelp, ref i);
            AddToMenuObjects(hudHelp, ref i);
            AddToMenuObjects(campaignHelp, ref i);
            AddToMenuObjects(arcadeHelp, ref i);
            AddToMenuObjects(bossRushHelp, ref i);
            AddToMenuObjects(versusHelp, ref i);
            AddToMenuObjects(resumeMenu, ref i);
            AddToMenuObjects(quitMenu, ref i);
            AddToMenuObjects(quitConfirmMenu, ref i);
            AddToMenuObjects(launchPadMenu, ref i);
            AddToMenuObjects(hangarMenu, ref i);
            AddToMenuObjects(armoryMenu, ref i);
            AddToMenuObjects(bridgeMenu, ref i);
            AddToMenuObjects(squadBuilderMenu, ref i);
            // The array overload adds all four chopper selectors to consecutive slots.
            AddToMenuObjects(chopperSelectors, ref i);
            AddToMenuObjects(freeChopperSelector, ref i);
            AddToMenuObjects(repairMenu, ref i);
            AddToMenuObjects(refuelMenu, ref i);
            AddToMenuObjects(equipMenu, ref i);
            AddToMenuObjects(paintMenu, ref i);
            AddToMenuObjects(sellHelicopterMenu, ref i);
            AddToMenuObjects(helicopterRefuelMenu, ref i);
            AddToMenuObjects(helicopterRepairMenu, ref i);
            AddToMenuObjects(helicopterSellMenu, ref i);
            AddToMenuObjects(viewMenu, ref i);
            AddToMenuObjects(pilotMenu, ref i);
            AddToMenuObjects(repairBaseMenu, ref i);
            AddToMenuObjects(purchaseFuelMenu, ref i);
            AddToMenuObjects(bankruptcyMenu, ref i);
            AddToMenuObjects(baseRepairMenu, ref i);
            AddToMenuObjects(baseRefuelerMenu, ref i);
            AddToMenuObjects(weaponSelector, ref i);
            AddToMenuObjects(reloadMenu, ref i);
            AddToMenuObjects(reloaderMenu, ref i);
            AddToMenuObjects(sellWeaponMenu, ref i);
            AddToMenuObjects(weaponSellerMenu, ref i);
            AddToMenuObjects(weaponStoreMenu, ref i);
            AddToMenuObjects(weaponBuyerMenu, ref i);
            AddToMenuObjects(helicopterStoreMenu, ref i);
            AddToMenuObjects(helicopterBuyerMenu, ref i);
            AddToMenuObjects(equipperMenu, ref i);
            AddToMenuObjects(vsSummaryMenu, ref i);
            AddToMenuObjects(notifyAndGoPopupMenu, ref i);
            AddToMenuObjects(notificationPopupMenu, ref i);
        }

        /// <summary>
        /// Stores one object at slot i and advances i. A registration past the array length throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static void AddToMenuObjects(MenuObject menuObject, ref int i)
        {
            menuObjects[i] = menuObject;
            i++;
        }
        /// <summary>
        /// Copies each element of the array in order, advancing i once per element.
        /// </summary>
        private static void AddToMenuObjects(MenuObject[] menuObject, ref int i)
        {
            for (int j = 0; j < menuObject.Length; j++)
            {
                menuObjects[i] = menuObject[j];
                i++;
            }
        }
        /// <summary>
        /// Runs once per frame. It scrolls the background and counts down the timers of timed
        /// screens. It then updates all active items and applies vertical navigation, or, while a
        /// popup is up, updates only popups.
        /// </summary>
        public static void Update()
        {
            // Velocity is applied before friction, so a new ScrollBackground impulse moves the
            // image on this same frame.
            MenuBackgroundPosition.Y += MenuBackgroundSpeed;

            // Friction acts toward zero and clamps, so the speed never flips sign. The wrap keeps
            // two stacked 720-pixel copies covering the screen; for example, Y of 3 jumps to -717.
            if (MenuBackgroundSpeed > 0)
            {
                MenuBackgroundSpeed -= MenuBackgroundFriction;
                if (MenuBackgroundSpeed < 0) MenuBackgroundSpeed = 0;
                if (MenuBackgroundPosition.Y > 0) MenuBackgroundPosition.Y -= 720;
            }
            else if (MenuBackgroundSpeed < 0)
            {
                // Mirror of the case above for upward scrolling: a Y below -720 is lifted back by
                // one image height.
                MenuBackgroundSpeed += MenuBackgroundFriction;
                if (MenuBackgroundSpeed > 0) MenuBackgroundSpeed = 0;
                if (MenuBackgroundPosition.Y < -720) MenuBackgroundPosition.Y += 720;
            }

            if (FlashTimer > 0) FlashTimer--;

           


            // Logo and AutosaveWarning timing covers 300 frames. Draw fades in over the first 60
            // and out over the last 60.
            if (MenuTimer > 0)
            {
                MenuTimer--;
                // Any of the four controllers can request a skip with A, B or Start.
                for (int i = 0; i < 4;i++ )
                    if (InputManager.CheckJustPressed(i, Buttons.A) || InputManager.CheckJustPressed(i, Buttons.B) || InputManager.CheckJustPressed(i, Buttons.Start))
                        MenuTimerEndRequest = true;
                // A skip only jumps to the start of the fade-out, and only within the fully
                // visible span. A press at 280 waits until the timer falls to 239 and then sets it
                // to 60, so the fade-in and fade-out always play.
                if (MenuTimerEndRequest)
                {
                    if (MenuTimer < 240 && MenuTimer > 60) MenuTimer = 60;
                }
                // The request flag is cleared before the next timed screen starts, so one press
                // does not skip both screens.
                if (MenuTimer == 0)
                {
                    MenuTimerEndRequest = false;
                    if (menuState == MenuState.Logo)
                        GotoMenu(MenuState.AutosaveWarning, 0);

                    else if (menuState == MenuState.AutosaveWarning)
                        GotoMenu(MenuState.Title, 0);
                }
            }

            // Game over ends when the 840-frame countdown hits zero, or when controller 0 just
            // presses A, B, Start, Back, X or Y. Input state is neutralized and the music stopped
            // before quitting.
            if (menuState == MenuState.GameOver)
            {
                GameOverTimer--;
                if ((GameOverTimer == 0 || InputManager.CheckJustPressed(0, Buttons.A) || InputManager.CheckJustPressed(0, Buttons.B) || InputManager.CheckJustPressed(0, Buttons.Start) || InputManager.CheckJustPressed(0, Buttons.Back) || InputManager.CheckJustPressed(0, Buttons.X) || InputManager.CheckJustPressed(0, Buttons.Y)))
                {
                    InputManager.NeutralizeControlState();
                    MusicManager.Stop();
                    Game1.QuitGame(0, false, true);
                }
            }

            // Victory waits out the full 1020 frames with no skip. After QuitGame, a pending boss
            // rush unlock is shown as a notification popup for player 0.
            if (menuState == MenuState.Victory)
            {
                VictoryTimer--;
                if (VictoryTimer == 0)
                {
                    MusicManager.Stop();
                    Game1.QuitGame(0, false, true);
                    if (NotifyBossRushModeUnlocked)
                    {
                        NotifyBossRushModeUnlocked = false;
                        InputManager.NeutralizeControlState();
                        notificationPopupMenu.Initialize(0);
                        notificationPopupMenu.Description = "Boss rush mode unlocked!";
                    }
                }
            }

            // The advertisement screen reads input from the exit menu's player. X starts a
            // marketplace purchase and B runs the exit menu's Exit.
            if (menuState == MenuState.Advertisement)
            {
                
                if (InputManager.CheckJustPressed(exitMenu.playerIndex, Buttons.X))
                {
                    MarketplaceManager.DirectPurchase();
                }
                else if (InputManager.CheckJustPressed(exitMenu.playerIndex, Buttons.B))
                {
                    exitMenu.Exit();
                }
            }

            // Without a popup, every active item updates before navigation runs, so item changes
            // made this frame are in place before the stick and d-pad steps are applied.
            if (!popupMenuPresent)
            {
                for (int i = 0; i < menuObjects.Length; i++)
                {
                    if (menuObjects[i].Active) menuObjects[i].Update();
                }

                // Logo, warning and title screens have no navigable list, so vertical navigation
                // is skipped there.
                switch (menuState)
                {
                    case MenuState.Logo:
                    case MenuState.AutosaveWarning:
                    case MenuState.Title:
                        break;

                    default:

                        // Each controller navigates only its own items, meaning those whose
                        // playerIndex matches p.
                        for (int p = 0; p < 4; p++)
                        {
                            // Up is a rising edge: either the stick crosses StickThreshold this
                            // frame, or the d-pad up button was not pressed last frame and is
                            // pressed now.
                            if ((InputManager.previousGamePadState[p].ThumbSticks.Left.Y < StickThreshold && InputManager.currentGamePadState[p].ThumbSticks.Left.Y >= StickThreshold)
                            || (InputManager.previousGamePadState[p].DPad.Up != ButtonState.Pressed && InputManager.currentGamePadState[p].DPad.Up == ButtonState.Pressed))
                            {
                                // Finds the nearest row above. Among active Normal or Toggle items
                                // of player p with Y less than the highlighted item's, it keeps
                                // the largest Y. With rows at 160, 220 and 280 and 220
                                // highlighted, 160 wins. Starting pickPos at 0 excludes items at Y
                                // 0 or less.
                                MenuObject pickNext = null;
                                float pickPos = 0;
                                for (int i = 0; i < menuObjects.Length; i++)
                                {
                                    if (menuObjects[i].Active && menuObjects[i].playerIndex == p && (menuObjects[i].menuType == MenuObject.MenuType.Normal || menuObjects[i].menuType == MenuObject.MenuType.Toggle)
                                        && menuObjects[i].Position.Y < HighlightedMenu[p].Position.Y && pickPos < menuObjects[i].Position.Y)
                                    {
                                        pickNext = menuObjects[i];
                                        pickPos = pickNext.Position.Y;
                                    }
                                }

                                // On the top row nothing qualifies, so the highlight stays put and
                                // no sound plays.
                                if (pickNext != null)
                                {
                                    SoundManager.PlayMenuNavigate();
                                    HighlightedMenu[p].Highlighted = false;
                                    Highlight(pickNext, p);
                                    // Moving up sets a positive speed, which scrolls the
                                    // background downward.
                                    ScrollBackground(false);
                                }
                            }

                            else if ((InputManager.previousGamePadState[p].ThumbSticks.Left.Y > -StickThreshold && InputManager.currentGamePadState[p].ThumbSticks.Left.Y <= -StickThreshold)
                          || (InputManager.previousGamePadState[p].DPad.Down != ButtonState.Pressed && InputManager.currentGamePadState[p].DPad.Down == ButtonState.Pressed))
                            {
                                // Finds the nearest row below: the smallest Y greater than the
                                // highlighted item's. Starting at 1080, only items above Y 1080
                                // qualify. With 220 highlighted and rows at 280 and 340, 280 is
                                // chosen.
                                MenuObject pickNext = null;
                                float pickPos = 1080;
                                for (int i = 0; i < menuObjects.Length; i++)
                                {
                                    if (menuObjects[i].Active && menuObjects[i].playerIndex == p && (menuObjects[i].menuType == MenuObject.MenuType.Normal || menuObjects[i].menuType == MenuObject.MenuType.Toggle)
                                        && menuObjects[i].Position.Y > HighlightedMenu[p].Position.Y && pickPos > menuObjects[i].Position.Y)
                                    {
                                        pickNext = menuObjects[i];
                                        pickPos = pickNext.Position.Y;
                                    }
                                }
                                if (pickNext != null)
                                {
                                    SoundManager.PlayMenuNavigate();
                                    HighlightedMenu[p].Highlighted = false;
                                    Highlight(pickNext, p);
                                    // Moving down sets a negative speed, which scrolls the
                                    // background upward.
                                    ScrollBackground(true);
                                }
                            }
                        }
                        break;
                }
            }

            else
            {
                // With a popup present, only Popup items update. Normal items and navigation
                // freeze until popupMenuPresent clears.
                for (int i = 0; i < menuObjects.Length; i++)
                {
                    if (menuObjects[i].Active && menuObjects[i].menuType == MenuObject.MenuType.Popup)
                        menuObjects[i].Update();
                }
            }
        }

        /// <summary>
        /// Switches to newMenu for the given controller. Every menu object is deactivated, then
        /// only the new screen's items are initialized, and one of them is highlighted for that
        /// player. Items not initialized here stay inactive, so they are neither updated nor drawn.
        /// </summary>
        public static void GotoMenu(MenuState newMenu, int playerIndex)
        {
            menuState = newMenu;
            DeactivateAllMenus();
            // Entering Paused never changes gameState. While the game is paused, only Title
            // switches gameState back to Menus, so submenus opened from the pause screen leave the
            // paused state alone.
            if (newMenu != MenuState.Paused && (!Game1.Paused || newMenu == MenuState.Title)) Game1.gameState = Game1.GameState.Menus;

            switch (menuState)
            {
                // Logo resets save data to defaults. It starts the menu music only when nothing is
                // playing, so coming back here does not restart a track.
                case MenuState.Logo:
                    SaveManager.SetDefaultData();
                    if (!MusicManager.IsPlaying()) MusicManager.Play(MusicManager.MenuLoop, true);
                    MenuTimer = 300;
                    break;

                case MenuState.AutosaveWarning:
                    MenuTimer = 300;
                    break;

                // Title plays an explosion sound, starts the 120-frame flash and resets save data
                // to defaults again.
                case MenuState.Title:
                    SoundManager.playerExplodes.Play(0,0,1);
                    Flash();
                    pressStartMenu.Initialize(playerIndex);
                    Highlight(pressStartMenu, playerIndex);
                    SaveManager.SetDefaultData();
                    if (!MusicManager.IsPlaying()) MusicManager.Play(MusicManager.MenuLoop, true);
                    break;

                // Main uses rows 1 to 8. Medals, help and options are repositioned here because
                // Paused puts them on rows 2 to 4.
                case MenuState.Main:
                    campaignMenu.Initialize(playerIndex);
                    Highlight(campaignMenu, playerIndex);
                    arcadeMenu.Initialize(playerIndex);
                    bossRushMenu.Initialize(playerIndex);
                    vsMenu.Initialize(playerIndex);
                    medalsMenu.Initialize(playerIndex);
                    medalsMenu.Position = BasePosition + new Vector2(0, 5 * MenuSpacing);
                    helpMenu.Initialize(playerIndex);
                    helpMenu.Position = BasePosition + new Vector2(0, 6 * MenuSpacing);
                    optionsMenu.Initialize(playerIndex);
                    optionsMenu.Position = BasePosition + new Vector2(0, 7 * MenuSpacing);
                    exitMenu.Initialize(playerIndex);
                    break;
              
                case MenuState.Medals:
                    medalViewer.Initialize(playerIndex);
                    Highlight(medalViewer, playerIndex);
                    break;

                case MenuState.CampaignMenu:
                    newGameMenu.Initialize(playerIndex);
                    Highlight(newGameMenu, playerIndex);
                    continueMenu.Initialize(playerIndex);
                    break;

                // All three free-play squad screens share the squad builder. Every player is
                // marked not deployed, and slot 0 of SquadIncludes is forced on.
                case MenuState.ArcadeSquadSelect:
                case MenuState.BossRushSquadSelect:
                case MenuState.VsSquadSelect:
                    squadBuilderMenu.Initialize(playerIndex);
                    Highlight(squadBuilderMenu, playerIndex);
                    for (int i = 0; i < 4; i++) GameObjectManager.players[i].Deployed = false;
                    PlayerHelicopterManager.SquadIncludes[0] = true;
                    break;

                // The three mode-specific chopper screens share one free selector.
                case MenuState.ArcadeChopperSelect:
                case MenuState.BossRushChopperSelect:
                case MenuState.VsChopperSelect:
                    freeChopperSelector.Initialize(playerIndex);
                    Highlight(freeChopperSelector, playerIndex);
                    break;

                // Reset scores is offered only outside a paused game. Opened from the pause
                // screen, the options list ends at screen adjust.
                case MenuState.Options:
                    difficultyMenu.Initialize(playerIndex);
                    Highlight(difficultyMenu, playerIndex);
                    soundMenu.Initialize(playerIndex);
                    musicMenu.Initialize(playerIndex);
                    vibrationMenu.Initialize(playerIndex);
                    screenAdjustMenu.Initialize(playerIndex);
                    if (!Game1.Paused) resetScoresMenu.Initialize(playerIndex);
                    break;

                // Outside a game, all four mode help entries appear on rows 3 to 6. During a
                // paused game, only the entry matching the current stage type is shown, always on
                // row 3. A stage of none of the listed types shows only the controls and HUD help.
                case MenuState.Help:
                    controlsHelp.Initialize(playerIndex);
                    hudHelp.Initialize(playerIndex);
                    Highlight(controlsHelp, playerIndex);
                    if (!Game1.Paused)
                    {
                        campaignHelp.Initialize(playerIndex);
                        campaignHelp.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                        arcadeHelp.Initialize(playerIndex);
                        arcadeHelp.Position = BasePosition + new Vector2(0, 4 * MenuSpacing);
                        bossRushHelp.Initialize(playerIndex);
                        bossRushHelp.Position = BasePosition + new Vector2(0, 5 * MenuSpacing);
                        versusHelp.Initialize(playerIndex);
                        versusHelp.Position = BasePosition + new Vector2(0, 6 * MenuSpacing);
                    }
                    else
                    {
                        if (Game1.CurrentStage is MapStage || Game1.CurrentStage is StageCampaignBoss || Game1.CurrentStage is StageBases || Game1.CurrentStage is StageSquad)
                        {
                            campaignHelp.Initialize(playerIndex);
                            campaignHelp.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                        }
                        else if (Game1.CurrentStage is ArcadeStage)
                        {
                            arcadeHelp.Initialize(playerIndex);
                            arcadeHelp.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                        }
                        else if (Game1.CurrentStage is BossRushStage)
                        {
                            bossRushHelp.Initialize(playerIndex);
                            bossRushHelp.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                        }
                        else if (Game1.CurrentStage is VsStage)
                        {
                            versusHelp.Initialize(playerIndex);
                            versusHelp.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                        }
                    }
                    break;

                //In any case that the game starts, put the state on "InGame"
                case MenuState.CampaignGame:
                    Game1.gameState = Game1.GameState.InGame;
                    break;

                // Arcade, boss rush and versus stages are constructed here with the current squad
                // size and are not kept in a variable. CampaignGame creates no stage.
                case MenuState.ArcadeGame:
                    Game1.gameState = Game1.GameState.InGame;
                    new ArcadeStage(PlayerHelicopterManager.SquadSize);
                    break;

                case MenuState.BossRushGame:
                    Game1.gameState = Game1.GameState.InGame;
                    new BossRushStage(PlayerHelicopterManager.SquadSize, 0);
                    break;

                case MenuState.VsGame:
                    Game1.gameState = Game1.GameState.InGame;
                    new VsStage(PlayerHelicopterManager.SquadSize);
                    break;

                // The summary is initialized for the caller's index but highlighted for the index
                // in SquadLeaderDOA, so navigation on this screen follows that player.
                case MenuState.VsSummary:
                    vsSummaryMenu.Initialize(playerIndex);
                    Highlight(vsSummaryMenu, PlayerHelicopterManager.SquadLeaderDOA);
                    break;

                // Quit appears in arcade, boss rush and versus games for any player. In other
                // stages it appears only when player 0 paused.
                case MenuState.Paused:
                    resumeMenu.Initialize(playerIndex);
                    Highlight(resumeMenu, playerIndex);
                    medalsMenu.Initialize(playerIndex);
                    medalsMenu.Position = BasePosition + new Vector2(0, 2 * MenuSpacing);
                    helpMenu.Initialize(playerIndex);
                    helpMenu.Position = BasePosition + new Vector2(0, 3 * MenuSpacing);
                    optionsMenu.Initialize(playerIndex);
                    optionsMenu.Position = BasePosition + new Vector2(0, 4 * MenuSpacing);
                    if (Game1.CurrentStage is ArcadeStage || Game1.CurrentStage is BossRushStage || Game1.CurrentStage is VsStage || playerIndex == 0) quitMenu.Initialize(playerIndex);
                    break;


            //Areas inside the carrier
                case MenuState.Carrier:
                    // Carrier starts the FunkBeat track only if nothing is playing, so moving
                    // between carrier rooms keeps the music continuous.
                    launchPadMenu.Initialize(playerIndex);
                    Highlight(launchPadMenu, playerIndex);
                    hangarMenu.Initialize(playerIndex);
                    armoryMenu.Initialize(playerIndex);
                    bridgeMenu.Initialize(playerIndex);

                    if (!MusicManager.IsPlaying()) MusicManager.Play(MusicManager.FunkBeat, true);
                    break;

                // Besides the shared squad builder setup, the launch pad also clears each player's
                // helicopter, so choppers are chosen again on the next screen.
                case MenuState.LaunchPadSquadSelect:
                    squadBuilderMenu.Initialize(playerIndex);
                    Highlight(squadBuilderMenu, playerIndex);
                    for (int i = 0; i < 4; i++)
                    {
                        GameObjectManager.players[i].Deployed = false;
                        GameObjectManager.players[i].helicopter = null;
                    }
                    break;

                // All four chopper selectors are shown, and the highlight returns to the one at
                // CurrentChopperIndex, which must stay within 0 to 3.
                case MenuState.LaunchPadChopperSelect:
                    for (int i = 0; i < chopperSelectors.Length; i++) chopperSelectors[i].Initialize(playerIndex);
                    Highlight(chopperSelectors[CurrentChopperIndex], playerIndex);
                    break;

                    case MenuState.Hangar:
                    // Hangar uses the same four selectors and remembered index as the launch pad
                    // chopper screen.
                    for (int i = 0; i < chopperSelectors.Length; i++) chopperSelectors[i].Initialize(playerIndex);
                    Highlight(chopperSelectors[CurrentChopperIndex], playerIndex);
                    break;

                // Equip is highlighted first, above repair, refuel, paint and sell in the side
                // panel.
                case MenuState.HangarOptions:
                    equipMenu.Initialize(playerIndex);
                    Highlight(equipMenu, playerIndex);
                    repairMenu.Initialize(playerIndex);
                    refuelMenu.Initialize(playerIndex);
                    paintMenu.Initialize(playerIndex);
                    sellHelicopterMenu.Initialize(playerIndex);
                    break;

                case MenuState.Equip:
                    equipperMenu.Initialize(playerIndex);
                    Highlight(equipperMenu, playerIndex);
                    break;

                case MenuState.HelicopterStore:
                    helicopterStoreMenu.Initialize(playerIndex);
                    Highlight(helicopterStoreMenu, playerIndex);
                    break;

                case MenuState.Armory:
                    // Armory and weapon store each show and highlight a single selector object.
                    weaponSelector.Initialize(playerIndex);
                    Highlight(weaponSelector, playerIndex);
                    break;

                // Reload is highlighted first, with sell on the row below it.
                case MenuState.ArmoryOptions:
                    reloadMenu.Initialize(playerIndex);
                    Highlight(reloadMenu, playerIndex);
                    sellWeaponMenu.Initialize(playerIndex);
                    break;

                case MenuState.WeaponStore:
                    weaponStoreMenu.Initialize(playerIndex);
                    Highlight(weaponStoreMenu, playerIndex);
                    break;

                // Bridge initializes five rows and highlights view map, the first of them.
                case MenuState.Bridge:
                    viewMenu.Initialize(playerIndex);
                    pilotMenu.Initialize(playerIndex);
                    repairBaseMenu.Initialize(playerIndex);
                    purchaseFuelMenu.Initialize(playerIndex);
                    bankruptcyMenu.Initialize(playerIndex);
                    Highlight(viewMenu, playerIndex);
                    break;

                // Sound effects stop and the game over track plays once. Update ends the screen
                // after 840 frames or on a button from controller 0.
                case MenuState.GameOver:
                    SoundManager.StopSounds();
                    GameOverTimer = 840;
                    MusicManager.Play(MusicManager.GameOver, false);
                    break;

                // Victory music plays once over a 1020-frame screen, which Draw fades out in its
                // closing frames.
                case MenuState.Victory:
                    SoundManager.StopSounds();
                    VictoryTimer = 1020;
                    MusicManager.Play(MusicManager.Victory, false);
                    break;

              
                    
            }
        }

        /// <summary>
        /// Calls Deactivate on every registered object. GotoMenu relies on this so that only the
        /// new screen's items are active.
        /// </summary>
        public static void DeactivateAllMenus()
        {
            for (int i = 0; i < menuObjects.Length; i++) menuObjects[i].Deactivate();
        }

        public static void ClearAll()
        {
            // ClearAll also resets the selected chopper and weapon indexes, so later screens open
            // on index 0.
            DeactivateAllMenus();
            CurrentChopperIndex = 0;
            CurrentWeaponIndex = 0;
            weaponSelector.SelectedWeaponIndex = 0;
            weaponStoreMenu.SelectedWeaponIndex = 0;
        }

        //Highlights the given menu for the player
        public static void Highlight(MenuObject obj, int player)
        {
           
            // Clears the flag on every registered object, including items tracked for other
            // players, so only obj ends up highlighted. HighlightedMenu still keeps a separate
            // entry per player.
            for (int i = 0; i < menuObjects.Length; i++) menuObjects[i].Highlighted = false;
            obj.Highlighted = true;
            HighlightedMenu[player] = obj;
        }

        //Screen flashes
        private static void Flash()
        {
            // The flash lasts 120 frames. Draw scales the overlay by FlashTimer over
            // MaxFlashTimer.
            MaxFlashTimer = 120;
            FlashTimer = MaxFlashTimer;
        }

        //Makes the background move when navigating the menu
        public static void ScrollBackground(bool up)
        {
            // The sign is inverted: moving the highlight down scrolls the image up (negative Y),
            // and moving it up scrolls it down.
            if (up) MenuBackgroundSpeed = -5;
            else MenuBackgroundSpeed = 5;
        }

        /// <summary>
        /// Drawn only on unpaused menu screens other than Victory. Two copies 720 pixels apart fill
        /// the screen for any offset between -720 and 0, and the gradient is drawn at half tint on
        /// top.
        /// </summary>
        public static void DrawMenuBackground(SpriteBatch spriteBatch)
        {
            if (!Game1.Paused && Game1.gameState == Game1.GameState.Menus && menuState != MenuState.Victory)
            {
                spriteBatch.Draw(MenuBackground, MenuBackgroundPosition, Color.White);
                spriteBatch.Draw(MenuBackground, MenuBackgroundPosition + new Vector2(0,720), Color.White);
                spriteBatch.Draw(MenuBackgroundGradient, Vector2.Zero, new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }
        }

        /// <summary>
        /// Draws the state-specific backdrop first, then every active menu object in registry
        /// order, then the flash overlay last so it covers everything else.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            
            if (menuState == MenuState.GameOver)
            {
                spriteBatch.DrawString(FontManager.MenuNormalFont, "Game Over", new Vector2(640, 360) - 0.5f * FontManager.MenuNormalFont.MeasureString("Game Over"), Color.LightGreen);
            }

            else if (menuState == MenuObjectManager.MenuState.Victory)
            {
                // The victory image stays fully bright until 120 frames remain, then darkens
                // linearly to black at 60. For example, a VictoryTimer of 90 gives a shade of 0.5.
                float shade = MathHelper.Clamp((VictoryTimer - 60) / 60f,0,1);
                spriteBatch.Draw(BackgroundManager.VictoryScreen, new Rectangle(0, 0, 1280, 720), new Color(shade,shade,shade,255));
            }

            else if (menuState == MenuState.HangarOptions)
            {
                // Hangar options draw all four chopper selectors whether active or not, so the
                // chopper list stays visible behind the options.
                for (int i = 0; i < chopperSelectors.Length; i++) chopperSelectors[i].Draw(spriteBatch);
                // The black, white-bordered panel is 450 by 480, starting 150 pixels left of and
                // 100 pixels above AltPosition, behind the option rows.
                if (repairMenu.Active)
                {
                    spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)AltPosition.Y - 100, 450, 480), Color.Black);
                    Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)AltPosition.Y - 100, 450, 480), 3, Color.White);

                }
            }

            else if (menuState == MenuState.ArmoryOptions)
            {
                weaponSelector.Draw(spriteBatch);
                if (reloadMenu.Active)
                {
                    // The armory panel starts one row lower and is three rows shorter than the
                    // hangar one: its top is at 225 + 60 - 100 = 185 and its height is 480 - 180 =
                    // 300.
                    spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)(AltPosition.Y + MenuSpacing-100),450, 480-(int)(3*MenuSpacing)), Color.Black);
                    Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)(AltPosition.Y + MenuSpacing - 100), 450, 480 - (int)(3 * MenuSpacing)), 3, Color.White);

                }
            }

            else if (menuState == MenuState.Equip)
            {
                // Equip draws the equipper and reuses the armory panel size, shown only while
                // reloadMenu is active.
                equipperMenu.Draw(spriteBatch);
                if (reloadMenu.Active)
                {
                    spriteBatch.Draw(Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)(AltPosition.Y + MenuSpacing - 100), 450, 480-(int)(3*MenuSpacing)), Color.Black);
                    Game1.DrawBorder(spriteBatch, Game1.WhitePixel, new Rectangle((int)AltPosition.X - 150, (int)(AltPosition.Y + MenuSpacing - 100), 450, 480-(int)(3 * MenuSpacing)), 3, Color.White); 
                
                }
            }

            else if (menuState == MenuState.Title || menuState == MenuState.Main)
                DrawTitle(spriteBatch, "CHOPPER STORM");
            else if (menuState == MenuState.CampaignMenu)
                DrawTitle(spriteBatch, "CAMPAIGN");
            else if (menuState == MenuState.Options && !screenAdjusterMenu.Active)
                DrawTitle(spriteBatch, "OPTIONS");
            else if (menuState == MenuState.Help)
                DrawTitle(spriteBatch, "HELP");
            else if (menuState == MenuState.Carrier)
                DrawTitle(spriteBatch, "CARRIER");
            else if (menuState == MenuState.Bridge)
                DrawTitle(spriteBatch, "BRIDGE");
            else if (menuState == MenuState.Paused && Game1.Paused)
                DrawTitle(spriteBatch, "PAUSED");

            else if (menuState == MenuState.Logo || menuState == MenuState.AutosaveWarning)
            {
                Color LogoColor;
                // Fades in over the first 60 of the 300 frames and out over the last 60, with all
                // four channels scaling together. For example, a timer of 270 gives a shade of
                // 0.5, a timer of 30 also gives 0.5, and any value from 60 to 240 is full white.
                if (MenuTimer > 240)
                {
                    float shade = 1 - (MenuTimer - 240f) / 60;
                    LogoColor = new Color(shade, shade, shade, shade);
                }
                else if (MenuTimer < 60)
                {
                    float shade = MenuTimer / 60f;
                    LogoColor = new Color(shade, shade, shade, shade);
                }
                else LogoColor = Color.White;
                
                switch (menuState)
                {
                    case MenuState.Logo:
                        // The logo is centered on a 1280 by 720 screen.
                        spriteBatch.Draw(Logo, 0.5f * new Vector2(1280 - Logo.Width, 720 - Logo.Height), LogoColor);
                        break;
                    case MenuState.AutosaveWarning:
                        // The icon is centered horizontally and raised 100 pixels above vertical
                        // center. Each text line is centered on x 640 using its measured width.
                        spriteBatch.Draw(GameObjectManager.AutoSaveIcon, 0.5f * new Vector2(1280 - GameObjectManager.AutoSaveIcon.Width, 720 - GameObjectManager.AutoSaveIcon.Height-200), LogoColor);
                        spriteBatch.DrawString(FontManager.HUDFont, "This game uses an auto-save function.", new Vector2(640 - 0.5f * FontManager.HUDFont.MeasureString("This game uses an auto-save function.").X, 345), LogoColor); 
                        spriteBatch.DrawString(FontManager.HUDFont, "Do not remove storage devices or power", new Vector2(640 - 0.5f * FontManager.HUDFont.MeasureString("Do not remove storage devices or power").X, 395), LogoColor); 
                        spriteBatch.DrawString(FontManager.HUDFont, "off your console when you see this logo.", new Vector2(640 - 0.5f * FontManager.HUDFont.MeasureString("off your console when you see this logo.").X, 420), LogoColor); 
                        break;
                }
            }

            else if (menuState == MenuState.Advertisement)
            {
                // The layout uses fixed pixels on a 1280 by 720 screen. The X and B prompts match
                // the input handling for this state in Update.
                spriteBatch.Draw(BoxArt, new Vector2(80, 10), Color.White);
                spriteBatch.DrawString(FontManager.MenuNormalFont, "UNLOCK FULL VERSION", BasePosition + new Vector2(620, -0.5f * MenuSpacing), Color.LightGreen);
                spriteBatch.DrawString(FontManager.HUDFont, "  - Four Player Co-op and Versus!",  BasePosition + new Vector2(620, 1 * MenuSpacing), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "  - Six Helicopters and 18 Weapons\n    in the Complete Campaign!",  BasePosition + new Vector2(620, 2 * MenuSpacing), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "  - Uninterrupted Score Attack\n    for Higher Scores!", BasePosition + new Vector2(620, 3.5f * MenuSpacing), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "  - Unlock the Boss Rush Challenge!",  BasePosition + new Vector2(620, 5 * MenuSpacing), Color.White);
                spriteBatch.DrawString(FontManager.HUDFont, "  - Earn All 22 Medals!",  BasePosition + new Vector2(620, 6 * MenuSpacing), Color.White);
                DrawButton(spriteBatch, Buttons.X, BasePosition + new Vector2(820, 8*MenuSpacing), FontManager.HUDFont, "Unlock Full Game");
                DrawButton(spriteBatch, Buttons.B, BasePosition + new Vector2(820, 8.6f * MenuSpacing), FontManager.HUDFont, "Return to Arcade");
            }

            // Inactive objects are skipped, so only items activated for the current screen are
            // drawn.
            for (int i = 0; i < menuObjects.Length; i++)
            {
                if (menuObjects[i].Active) menuObjects[i].Draw(spriteBatch);
            }

            if (FlashTimer > 0)
            {
                // Red fades linearly with the remaining fraction, green with its square and blue
                // with its cube. The flash therefore starts white and shifts toward warmer tones
                // as it fades; at half time the channels are 0.5, 0.25 and 0.125.
                spriteBatch.Draw(Game1.WhitePixel, new Rectangle(0, 0, 1280, 720), new Color((float)FlashTimer / MaxFlashTimer, (float)Math.Pow((float)FlashTimer / MaxFlashTimer, 2), (float)Math.Pow((float)FlashTimer / MaxFlashTimer, 3), FlashTimer / MaxFlashTimer));
            }
        }

        /// <summary>
        /// The title text sits half a row above BasePosition at y 70, with a 3-pixel rule across
        /// the full width at y 132.
        /// </summary>
        private static void DrawTitle(SpriteBatch spriteBatch, string title)
        {
            spriteBatch.DrawString(FontManager.MenuNormalFont, title, BasePosition + new Vector2(0, -0.5f * MenuSpacing), Color.LightGreen);
            Game1.DrawLine(spriteBatch, Game1.WhitePixel, new Vector2(0, BasePosition.Y + 32), new Vector2(1280, BasePosition.Y + 32), 3, Color.LightGreen, 0);
        }

        /// <summary>
        /// Without a color flag, the black variant icons are used.
        /// </summary>
        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, Vector2 position)
        {
            DrawButton(spriteBatch, button, true, position);
        }

        /// <summary>
        /// The label is drawn 45 pixels right of the icon's left edge, level with its top.
        /// </summary>
        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, Vector2 position, SpriteFont font, string text)
        {
            DrawButton(spriteBatch, button, position);
            spriteBatch.DrawString(font, text, position + new Vector2(45, 0), Color.White);
            
        }

        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, Vector2 position, SpriteFont font, string text, float xOffset)
        {
            DrawButton(spriteBatch, button, position);
            spriteBatch.DrawString(font, text, position + new Vector2(xOffset, 0), Color.White);

        }

        /// <summary>
        /// Both label offsets come from the caller, and the icon always uses the black variant.
        /// </summary>
        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, Vector2 position, SpriteFont font, string text, float xOffset, float yOffset)
        {
            DrawButton(spriteBatch, button, position);
            spriteBatch.DrawString(font, text, position + new Vector2(xOffset, yOffset), Color.White);

        }

        /// <summary>
        /// Cuts the icon for the button from the sheet. Face buttons are 30 by 30 on the top row,
        /// Start and Back 32 by 22, shoulders 64 by 20, triggers 25 by 64, and sticks and d-pad 64
        /// by 64. The black flag picks the variant for Start, Back, shoulders and triggers only.
        /// Any other button leaves clip as an empty rectangle.
        /// </summary>
        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, bool black, Vector2 position)
        {
            Rectangle clip = new Rectangle();
            switch (button)
            {
                case Buttons.A:
                    clip = new Rectangle(0, 0, 30, 30);
                    break;

                case Buttons.B:
                    clip = new Rectangle(32, 0, 30, 30);
                    break;

                case Buttons.X:
                    clip = new Rectangle(64, 0, 30, 30);
                    break;

                case Buttons.Y:
                    clip = new Rectangle(96, 0, 30, 30);
                    break;

                case Buttons.Start:
                    if (black) clip = new Rectangle(0, 32, 32, 22);
                    else clip = new Rectangle(64, 32, 32, 22);
                    break;

                case Buttons.Back:
                    if (black) clip = new Rectangle(32, 32, 32, 22);
                    else clip = new Rectangle(96, 32, 32, 22);
                    break;

                case Buttons.RightShoulder:
                    if (black) clip = new Rectangle(128, 0, 64, 20);
                    else clip = new Rectangle(128, 64, 64, 20);
                    break;

                case Buttons.LeftShoulder:
                    if (black) clip = new Rectangle(128, 32, 64, 20);
                    else clip = new Rectangle(128, 96, 64, 20);
                    break;

                case Buttons.LeftTrigger:
                    if (black) clip = new Rectangle(0, 64, 25, 64);
                    else clip = new Rectangle(64, 64, 25, 64);
                    break;

                case Buttons.RightTrigger:
                    if (black) clip = new Rectangle(32, 64, 25, 64);
                    else clip = new Rectangle(96, 64, 25, 64);
                    break;

                case Buttons.LeftThumbstickDown:
                case Buttons.LeftThumbstickLeft:
                case Buttons.LeftThumbstickRight:
                case Buttons.LeftThumbstickUp:
                    clip = new Rectangle(0, 128, 64, 64);
                    break;

                case Buttons.RightThumbstickDown:
                case Buttons.RightThumbstickLeft:
                case Buttons.RightThumbstickRight:
                case Buttons.RightThumbstickUp:
                    clip = new Rectangle(64, 128, 64, 64);
                    break;

                case Buttons.DPadUp:
                case Buttons.DPadDown:
                case Buttons.DPadLeft:
                case Buttons.DPadRight:
                    clip = new Rectangle(128, 128, 64, 64);
                    break;
            }
            // The icon is drawn untinted, with position as its top-left corner.
            spriteBatch.Draw(ButtonsSpriteSheet, position, clip, Color.White);
        }
        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, bool black, Vector2 position, SpriteFont font, string text)
        {
            // Uses the same 45-pixel label offset as the overload without the color flag.
            DrawButton(spriteBatch, button, black, position);
            spriteBatch.DrawString(font, text, position + new Vector2(45, 0), Color.White);
   
        }

        public static void DrawButton(SpriteBatch spriteBatch, Buttons button, bool black, Vector2 position, SpriteFont font, string text, float xOffset)
        {
            DrawButton(spriteBatch, button, black, position);
            spriteBatch.DrawString(font, text, position + new Vector2(xOffset, 0), Color.White);
        
        }
    }
}
