/*
 * Runs the game's frame loop: it creates and loads the shared static managers, then each Update
 * routes control by pause state and gameState, and each Draw renders the world into an offscreen
 * 1280x720 target that is then composited with overlays and menus onto the back buffer. Pause
 * state lives in static fields shared by Update and Draw: Pause sets Paused, Unpause starts a
 * ten-frame UnpauseTimer during which the world stays frozen while the dim overlay fades, and
 * QuitGame resets all of it and clears the managers. The rest of the class is static helpers for
 * angles, 2D rotation, random values, colours, lines, borders and drawing integers digit by digit
 * with alignment, scaling, fixed-width cells or outlined digits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Globalization;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Game entry point. Most of its state is static, so managers and menus elsewhere can read or
    /// change the pause flags, gameState and CurrentStage directly.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Added to Components in the constructor, so base.Update and base.Initialize drive it; the
        /// Guide checks in Update and CheckForPause rely on gamer services running.
        /// </summary>
        GamerServicesComponent gamerServices;
        SpriteBatch spriteBatch;
        HUDManager hudManager;

        /// <summary>
        /// Horizontal anchoring for the DrawInteger overloads: Left draws from the given position,
        /// Right ends the number there, Center centres it on it.
        /// </summary>
        public enum FontAlignment : int
        {
            Left = 0,
            Center = 1,
            Right = 2
        }
        /// <summary>
        /// Selects which update and draw path runs. InGame and Map render the world; Menus renders
        /// only the menu and HUD layers.
        /// </summary>
        public enum GameState : int
        {
            InGame = 0,
            Map = 1,
            Menus = 2,
        }

        /// <summary>
        /// One shared generator for RandomBetween, ColorBetween and CreateStaticMap, so their
        /// values come from a single sequence.
        /// </summary>
        public static Random random = new Random();
        /// <summary>
        /// Initialize sets NumberDecimalDigits to 0, so numbers formatted with this info show no
        /// decimal places.
        /// </summary>
        public static NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
        /// <summary>
        /// Transparent black: every channel is 0, including alpha.
        /// </summary>
        public static Color ColorClear = new Color(0, 0, 0, 0);
        /// <summary>
        /// White with zero alpha.
        /// </summary>
        public static Color ColorWhiteClear = new Color(255, 255, 255, 0);
        /// <summary>
        /// Black with alpha 89 of 255, roughly 35% opacity.
        /// </summary>
        public static Color ColorShadow = new Color(0, 0, 0, 89);
        /// <summary>
        /// Cached one-character strings indexed by digit value, so DrawInteger can draw a number
        /// glyph by glyph without building a new string on every frame.
        /// </summary>
        static string[] StringDigits = new string[10] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        public static Texture2D WhitePixel;
        public static Texture2D Clouds;

        /// <summary>
        /// Player 0's name as recorded by Pause. CheckForGamerChange compares the current name with
        /// it.
        /// </summary>
        public static string PrimaryGamerName = "";

        /// <summary>
        /// World frame buffers, both 1280x720. Draw renders into the one chosen by RenderSetToA and
        /// then copies that same one to the screen.
        /// </summary>
        public static RenderTarget2D RenderTargetA;
        public static RenderTarget2D RenderTargetB;
        /// <summary>
        /// Transform applied when the finished frame is drawn to the back buffer; a zero
        /// translation leaves it in place.
        /// </summary>
        public static Matrix MainDisplayMatrix = Matrix.CreateTranslation(0, 0, 0);
        public static int MainDisplayWidth = 1280;
        public static int MainDisplayHeight = 720;
        /// <summary>
        /// True selects RenderTargetA and false selects RenderTargetB, for both rendering and
        /// presenting in Draw.
        /// </summary>
        public static bool RenderSetToA = true;

        public static bool Paused = false;
        /// <summary>
        /// Set when the pause came from the system Guide opening. UpdatePause unpauses on its own
        /// once the Guide closes, and Draw skips the dim overlay in that case.
        /// </summary>
        public static bool PausedForGuide = false;
        /// <summary>
        /// Frames left in the post-unpause freeze. While above zero, Update counts it down instead
        /// of advancing the game, and Draw fades the overlay by 0.075 per frame.
        /// </summary>
        public static int UnpauseTimer = 0;
        /// <summary>
        /// Frames left before an InGame stage starts updating. While it counts down, the world is
        /// drawn but not updated.
        /// </summary>
        public static int StageCountDown = 0;

        public static GameState gameState = GameState.Menus;
        /// <summary>
        /// Stage whose Update runs in InGame and Map, and whose DrawInfo is drawn over the world.
        /// It must be set before gameState leaves Menus.
        /// </summary>
        public static Stage CurrentStage;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            
            gamerServices = new GamerServicesComponent(this);
            // The component is only updated if it is registered in Components.
            Components.Add(gamerServices);

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The HUDManager instance is kept because Draw calls its instance Draw method. Its
            // Load and Update calls elsewhere are static.
            hudManager = new HUDManager(this);

            InputManager.Initialize(this);

            Camera.Initialize();

            FontManager.Initialize();
            GameObjectManager.Initialize();
            MapObjectManager.Initialize(this);
            // Gives the exit menu a reference to this Game object.
            ExitMenu.game = this;

            // GraphicsDevice already exists here, so the render targets can be created before
            // LoadContent runs.
            InitializeRenderTargets();
            numberFormatInfo.NumberDecimalDigits = 0;
            
            // Called last so the components added in the constructor are initialized after the
            // managers above.
            base.Initialize();
        }
        /// <summary>
        /// Both targets are 1280x720, matching the back buffer set in LoadViewports and the
        /// 1280x720 overlay rectangles in Draw, with a 24-bit depth buffer and no mipmaps.
        /// </summary>
        protected void InitializeRenderTargets()
        {
            RenderTargetA = new RenderTarget2D( GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24);
            RenderTargetB = new RenderTarget2D( GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24);
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Loaded before the managers. Draw stretches it over the full screen for the pause
            // overlay.
            WhitePixel = Content.Load<Texture2D>(@"Sprites/whitePixel");

            InputManager.Load(Content);
            FontManager.Load(Content);
            SoundManager.Load(Content);
            MusicManager.Load(Content);
            MenuObjectManager.Load(Content);
            GameObjectManager.Load(Content);
            BackgroundManager.Load(Content);
            MapObjectManager.Load(Content);
            HUDManager.Load(Content);
            ParticleManager.Load(Content);
            AddedCashManager.Load();
            VibrationManager.Load();
            MedalManager.Load(Content);
            RenderEffectManager.Load(Content);

            // Applies the 1280x720 back buffer once content is loaded.
            LoadViewports();

            // Anchored 20 px in from the right edge and 30 px up from the bottom of the 1280x720
            // screen.
            new FramerateCounter(new Vector2(1280 - 20, 720 - 30), FontManager.HUDFont);

            // The game starts at the logo menu for player 0. gameState starts as Menus, so no
            // world is drawn yet.
            MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Logo, 0);
        }

        /// <summary>
        /// ApplyChanges is what makes the preferred size take effect; without it the two
        /// assignments would not change the back buffer.
        /// </summary>
        protected void LoadViewports()
        {
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();
        }

        /// <summary>
        /// Builds a width x width noise texture. Each pixel draws a random level in [min,max],
        /// clamped to [0,1], and each channel becomes base * ((level - 1) * scaling + 1). A scaling
        /// of 0 keeps that channel at its base value, and a scaling of 1 makes it base * level. For
        /// example, r = 1, rScaling = 0.5 and level = 0.4 give 1 * (-0.6 * 0.5 + 1) = 0.7.
        /// </summary>
        public Texture2D CreateStaticMap(int width, float r, float g, float b, float a, float rScaling, float gScaling, float bScaling, float aScaling, float min, float max)
        {
            Color[] Colors = new Color[width * width];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Clamping keeps the level in [0,1] even when min or max lies outside it, so a
                    // channel never goes past its base value.
                    float level = MathHelper.Clamp( RandomBetween(min, max), 0f, 1f);
                    // i is the column and j the row; i + j * width matches the row-major order
                    // that SetData expects.
                    Colors[i + j * width] = new Color( r * ((level - 1f) * rScaling + 1f), g * ((level - 1f) * gScaling + 1f), b * ((level - 1f) * bScaling + 1f), a * ((level - 1f) * aScaling + 1f));
                }
            }
            Texture2D newTexture = new Texture2D(GraphicsDevice, width, width);
            newTexture.SetData<Color>(Colors);

            return newTexture;

        }
        //creates noise based on a certain spread for the two given colors
        public Texture2D CreateStaticMap(int width, Color c0, Color c1, int c0ProbQuotient)
        {
            Color[] Colors = new Color[width * width];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (random.Next(c0ProbQuotient) == 0)
                        Colors[i + j * width] = c0;
                    else
                        Colors[i + j * width] = c1;
                }
            }
            Texture2D newTexture = new Texture2D(GraphicsDevice, width, width);
            newTexture.SetData<Color>(Colors);

            return newTexture;

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// game-specific content.
        /// </summary>
        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            SaveManager.Update();
            MarketplaceManager.Update();
            MedalManager.Update();
            base.Update(gameTime);

            InputManager.Update();

            // After Unpause, the ten frames counted here run no gameplay updates, pause checks or
            // vibration. Music, the gamer check and menus below still update.
            if (UnpauseTimer > 0)
                UnpauseTimer--;

            else if (!Paused)
            {
                // Runs only while unpaused. Pause has already zeroed every pad's vibration.
                VibrationManager.Update();

                // Checked before the world updates, so a Start press or the Guide opening freezes
                // the world in the same frame.
                CheckForPause();

                ParticleManager.Update();

                switch (gameState)
                {
                    case GameState.InGame:
                        // Stage intro countdown. Starting from 180, the first decrement gives 179,
                        // a navigate sound plays at 120 and 60, and at 0 the select sound plays
                        // and the HUD shows its Go display for 60 frames. The world resumes
                        // updating on the next frame.
                        if (StageCountDown > 0)
                        {
                            StageCountDown--;
                            if (StageCountDown == 0)
                            {
                                SoundManager.PlaySelect();
                                HUDManager.DisplayGoTimer = 60;
                            }
                            else if (StageCountDown % 60 == 0)
                                SoundManager.PlayMenuNavigate();
                        }
                        else
                        {
                            CurrentStage.Update();

                            GameObjectManager.Update();
                            Camera.Update();
                            AddedCashManager.Update();
                            HUDManager.Update();

                        }
                        break;
                    // The Map state has no countdown and also updates RenderEffectManager, whose
                    // clouds Draw renders only in this state.
                    case GameState.Map:
                        CurrentStage.Update();
                        MapObjectManager.Update();
                        AddedCashManager.Update();
                        Camera.Update();
                        HUDManager.Update();
                        RenderEffectManager.Update();
                        break;
                }
            }
            else
                UpdatePause();

            // Updated in every state and while paused, so music keeps being serviced whatever the
            // game state.
            MusicManager.Update();

            // Skipped while the Guide is open, which lets a profile change settle before player
            // 0's name is compared.
            if (!Guide.IsVisible)
                CheckForGamerChange();

            // Runs last and in every state, so menus react to this frame's input even while the
            // game is paused.
            MenuObjectManager.Update();
        }

        /// <summary>
        /// Only InGame and Map can be paused. The Guide opening takes priority and pauses without a
        /// menu. Player 0's Start always pauses, while players 1 to 3 can pause only if their
        /// helicopter is deployed or they are in the squad. The first matching player found wins.
        /// </summary>
        protected static void CheckForPause()
        {
            if (!Paused && (gameState == GameState.InGame || gameState == GameState.Map))
            {
                if (Guide.IsVisible)
                    Pause(0, true);
                else if (InputManager.CheckJustPressed(0, Buttons.Start))
                    Pause(0, false);
                else
                {
                    // Starts at 1 because player 0 was handled above. It assumes the players and
                    // SquadIncludes arrays each hold at least four entries.
                    for (int i = 1; i < 4; i++)
                    {
                        if ((GameObjectManager.players[i].Deployed || PlayerHelicopterManager.SquadIncludes[i]) && InputManager.CheckJustPressed(i, Buttons.Start))
                        {
                            Pause(i, false);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Freezes play and records who paused. playerIndex is passed to the pause menu;
        /// pausedForGuide suppresses that menu and the dim overlay.
        /// </summary>
        public static void Pause(int playerIndex, bool pausedForGuide)
        {
            // Stops rumble on all four pads. Otherwise a motor still running at the moment of
            // pausing would keep vibrating during the pause.
            for (int i = 0; i < 4; i++)
                GamePad.SetVibration(InputManager.playerIndex[i], 0f, 0f);

            // Snapshot of player 0's name that CheckForGamerChange later compares against.
            PrimaryGamerName = InputManager.GetPlayerName(0);

            MusicManager.Pause();
            SoundManager.PauseSounds();
            PausedForGuide = pausedForGuide;
            Paused = true;

            // Called after Paused is set and before the pause menu opens.
            InputManager.NeutralizeControlState();

            if (!PausedForGuide)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Paused, playerIndex);
        }

        /// <summary>
        /// Also refreshes every player's gamer picture before resuming, since the Guide may have
        /// been used to change profiles.
        /// </summary>
        protected static void UpdatePause()
        {
            if (PausedForGuide && !Guide.IsVisible)
            {
                for (int i = 0; i < 4; i++)
                    InputManager.SetGamerPicture(i);
                Unpause();
            }
        }
        /// <summary>
        /// Clears both pause flags and closes all menus, then starts a 10-frame freeze. Draw fades
        /// the overlay from 0.75 alpha (10 * 0.075, the same as the full pause dim) down to 0.075
        /// on the last frame.
        /// </summary>
        public static void Unpause()
        {
            MusicManager.Resume();
            SoundManager.ResumeSounds();
            MenuObjectManager.DeactivateAllMenus();
            Paused = false;
            PausedForGuide = false;
            UnpauseTimer = 10;
        }

        /// <summary>
        /// Outside the Title, Logo, AutosaveWarning and Advertisement menu states, a change in
        /// player 0's name from the recorded PrimaryGamerName ends the session. It returns to the
        /// title without saving and then shows a warning popup.
        /// </summary>
        protected static void CheckForGamerChange()
        {
            if (MenuObjectManager.menuState != MenuObjectManager.MenuState.Title && MenuObjectManager.menuState != MenuObjectManager.MenuState.Logo && MenuObjectManager.menuState != MenuObjectManager.MenuState.AutosaveWarning && MenuObjectManager.menuState != MenuObjectManager.MenuState.Advertisement && PrimaryGamerName != InputManager.GetPlayerName(0))
            {
                QuitGame(0, true, false);
                // The popup is set up after QuitGame, so it comes after QuitGame's menu clearing
                // and its move to the title menu.
                MenuObjectManager.notifyAndGoPopupMenu.Initialize(0);
                MenuObjectManager.notifyAndGoPopupMenu.SetUp(MenuObjectManager.MenuState.Title, false, null);
                MenuObjectManager.notifyAndGoPopupMenu.Description = "Warning: primary player\nprofile was changed.\nReturned to title.";
            }
        }

        /// <summary>
        /// Tears down a session. It saves first only if save is true, then resets the pause fields
        /// and countdowns, clears every manager, restarts the menu music and opens either the Title
        /// or the Main menu for playerIndex.
        /// </summary>
        public static void QuitGame(int playerIndex, bool toTitle, bool save)
        {
            // Saving comes first, while the game objects still exist; the ClearAll calls below
            // empty them.
            if (save)
                SaveManager.SaveGameData(false);
            HUDManager.DisplayGoTimer = 0;
            Paused = false;
            PausedForGuide = false;
            UnpauseTimer = 0;
            RenderEffectManager.ClearAll();
            SoundManager.StopSounds();
            VibrationManager.ClearAll();
            PlayerHelicopterManager.ClearAll();
            PlayerWeaponManager.ClearAll();
            GameObjectManager.ClearAll();
            MapObjectManager.ClearAll();
            ParticleManager.ClearAll();
            AddedCashManager.ClearAll();
            MenuObjectManager.ClearAll();
            MusicManager.Play(MusicManager.MenuLoop, true);
            if (toTitle)
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Title, playerIndex);
            else
                MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Main, playerIndex);
            StageCountDown = 0;
        }

        #region Draw Methods
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Only InGame and Map render a world. In Menus the offscreen pass is skipped entirely.
            if (gameState == GameState.InGame || gameState == GameState.Map)
            {
                if (RenderSetToA)
                    GraphicsDevice.SetRenderTarget(RenderTargetA);
                else    
                    GraphicsDevice.SetRenderTarget(RenderTargetB);
                // The world background colour shows wherever nothing is drawn.
                GraphicsDevice.Clear(new Color(64, 64, 12, 255));

                // BackToFront sorts sprites by layerDepth, so the world is layered by depth values
                // rather than by the order of the Draw calls below. Camera.View applies scrolling
                // and zoom to everything in this batch.
                spriteBatch.Begin(SpriteSortMode.BackToFront, null, null, null, null, null, Camera.View);

                switch (gameState)
                {
                    case GameState.InGame:
                        BackgroundManager.Draw(spriteBatch);
                        GameObjectManager.Draw(spriteBatch);
                        AddedCashManager.Draw(spriteBatch);
                        break;
                    case GameState.Map:
                        BackgroundManager.Draw(spriteBatch);
                        MapObjectManager.Draw(spriteBatch);
                        AddedCashManager.Draw(spriteBatch);
                        break;
                }

                // Shared by both world states and drawn inside the same camera batch.
                ParticleManager.Draw(spriteBatch);

                spriteBatch.End();

                // Drawn after End, so the clouds land on top of the finished world image in the
                // same render target.
                if (gameState == GameState.Map)
                    RenderEffectManager.DrawClouds();
            }


            // Switching to null targets the back buffer. The world target can only be used as a
            // texture once it is no longer bound.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            // Deferred mode draws in call order, so each later call below layers over the earlier
            // ones: world image, stage info, menu background, HUD, pause dim, menus, medals and
            // then the save indicator.
            spriteBatch.Begin( SpriteSortMode.Deferred, null, null, null, null, null, MainDisplayMatrix);
            if (gameState == GameState.InGame || gameState == GameState.Map)
            {
                if (RenderSetToA)
                    spriteBatch.Draw(RenderTargetA, Vector2.Zero, Color.White);
                else
                    spriteBatch.Draw(RenderTargetB, Vector2.Zero, Color.White);
                // Drawn in screen space over the world image, not through the camera.
                CurrentStage.DrawInfo(spriteBatch);
            }

            MenuObjectManager.DrawMenuBackground(spriteBatch);

            hudManager.Draw(spriteBatch);
            if (!PausedForGuide)
            {
                // Full dim at 0.75 alpha while paused. After unpausing, 0.075 * UnpauseTimer fades
                // it out over ten frames, for example 0.375 with 5 frames left.
                if (Paused)
                    spriteBatch.Draw(WhitePixel, new Rectangle(0, 0, 1280, 720), new Color(0f, 0f, 0f, 0.75f));
                else if (UnpauseTimer > 0)
                    spriteBatch.Draw(WhitePixel, new Rectangle(0, 0, 1280, 720), new Color(0f, 0f, 0f, 0.075f * UnpauseTimer));
            }

            // Drawn after the dim overlay, so the pause menu stays fully visible.
            MenuObjectManager.Draw(spriteBatch);

            MedalManager.Draw(spriteBatch);

            SaveManager.Draw(spriteBatch);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Returns min plus a fraction of the range in steps of 1/10000, from min up to but not
        /// including max. For min = 2 and max = 4, the results range from 2 to 3.9998.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (max - min) * random.Next(10000) / 10000f;
        }

        /// <summary>
        /// Euclidean distance between the two points. For example, (0,0) and (3,4) give 5.
        /// </summary>
        public static float GetDistance(Vector2 A, Vector2 B)
        {
            return (float)Math.Sqrt(Math.Pow(A.X - B.X, 2) + Math.Pow(A.Y - B.Y, 2));
        }

        /// <summary>
        /// Signed shortest turn from initialAngle to finalAngle, in [-pi, pi). C# % keeps the sign
        /// of the dividend, so the first remainder lies in (-2pi, 2pi). Adding 2pi + pi makes it
        /// positive before the second % and the final -pi. For example, final 0.1 and initial 6.2
        /// give -6.1, then 3.325, and end at about 0.183.
        /// </summary>
        public static float AngleDifference(float finalAngle, float initialAngle)
        {
            return ((((finalAngle - initialAngle) % MathHelper.TwoPi) + MathHelper.TwoPi + MathHelper.Pi) % MathHelper.TwoPi) - MathHelper.Pi;
        }
        /// <summary>
        /// Returns a rotation step, not a new heading. The shortest difference is clamped to plus
        /// or minus agility. With agility 0.1, a difference of 0.5 gives 0.1 and a difference of
        /// -0.05 gives -0.05.
        /// </summary>
        public static float TurnTowards(float targetdirection, float currentdirection, float agility)
        {
            float dif = AngleDifference(targetdirection, currentdirection);
            if (agility < Math.Abs(dif))
            {
                if (dif > 0)
                    return agility;
                return -agility;
            }
            return dif;
        }

        /// <summary>
        /// Unit vector for the angle in radians. pi/2 gives (0,1), which points down the screen in
        /// sprite coordinates.
        /// </summary>
        public static Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        public static Vector2 AngleToVector(float length, float angle)
        {
            return new Vector2(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle));
        }
        /// <summary>
        /// Inverse of AngleToVector through Atan2, giving a result in [-pi, pi]. The zero vector
        /// gives 0.
        /// </summary>
        public static float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }
        public static float VectorToAngle(float x, float y)
        {
            return (float)Math.Atan2(y, x);
        }

        /// <summary>
        /// Rotates vector by angle around the origin, for example to place an offset relative to a
        /// rotated object. Rotating (1,0) by pi/2 gives (0,1).
        /// </summary>
        public static Vector2 RelativePosition(Vector2 vector, float angle)
        {
            float sinAngle = (float)Math.Sin(angle);
            float cosAngle = (float)Math.Cos(angle);
            return new Vector2(vector.X * cosAngle - vector.Y * sinAngle, vector.Y * cosAngle + vector.X * sinAngle);
        }
        /// <summary>
        /// Takes precomputed sine and cosine, so several offsets can be rotated by the same angle
        /// without recomputing them.
        /// </summary>
        public static Vector2 RelativePosition(Vector2 vector, float sinAngle, float cosAngle)
        {
            return new Vector2(vector.X * cosAngle - vector.Y * sinAngle, vector.Y * cosAngle + vector.X * sinAngle);
        }


        public static Vector2 RelativePosition(float x, float y, float angle)
        {
            float sinAngle = (float)Math.Sin(angle);
            float cosAngle = (float)Math.Cos(angle);
            return new Vector2(x * cosAngle - y * sinAngle, y * cosAngle + x * sinAngle);
        }
        public static Vector2 RelativePosition(float x, float y, float sinAngle, float cosAngle)
        {
            return new Vector2(x * cosAngle - y * sinAngle, y * cosAngle + x * sinAngle);
        }
        /// <summary>
        /// Scales the offset per axis before rotating, so scale stretches along the object's own
        /// axes. For example, (1,0) with scale (2,1) and angle 0 gives (2,0).
        /// </summary>
        public static Vector2 RelativePosition(float x, float y, float angle, Vector2 scale)
        {
            float sinAngle = (float)Math.Sin(angle);
            float cosAngle = (float)Math.Cos(angle);
            float relativeX = x * scale.X;
            float relativeY = y * scale.Y;
            return new Vector2(relativeX * cosAngle - relativeY * sinAngle, relativeY * cosAngle + relativeX * sinAngle);
        }

        /// <summary>
        /// Picks a random point on the straight line between the two colours, using one amount in
        /// [0,1) shared by all four channels so the result stays on that line. With c1.R = 0, c2.R
        /// = 200 and an amount of 0.25, R is 50.
        /// </summary>
        public static Color ColorBetween(Color c1, Color c2)
        {
            double a = random.NextDouble();
            return new Color((byte)Math.Round(c1.R + a * (c2.R - c1.R)), (byte)Math.Round(c1.G + a * (c2.G - c1.G)), (byte)Math.Round(c1.B + a * (c2.B - c1.B)), (byte)Math.Round(c1.A + a * (c2.A - c1.A)));
        }
        /// <summary>
        /// Same interpolation with a caller-chosen amount: 0 returns c1 and 1 returns c2.
        /// </summary>
        public static Color ColorBetween(Color c1, Color c2, float amount)
        {
            return new Color((byte)Math.Round(c1.R + amount * (c2.R - c1.R)), (byte)Math.Round(c1.G + amount * (c2.G - c1.G)), (byte)Math.Round(c1.B + amount * (c2.B - c1.B)), (byte)Math.Round(c1.A + amount * (c2.A - c1.A)));
        }
        /// <summary>
        /// Adds channel by channel through the int Color constructor.
        /// </summary>
        public static Color AddColors(Color c1, Color c2)
        {
            return new Color((c1.R + c2.R), (c1.G + c2.G), (c1.B + c2.B), (c1.A + c2.A));
        }

        /// <summary>
        /// Converts hue, saturation and value in [0,1] to a colour. The hue is split into six
        /// sectors, with sectorFraction as the position inside the sector. In each sector one
        /// channel is v, one is the lowest value, and the third falls or rises between them. For
        /// example, h = 0.5 gives sector 3 with sectorFraction 0, and so (lowest, v, v), which is
        /// cyan at full saturation.
        /// </summary>
        public static Color MakeColorHSV(float h, float s, float v, float a)
        {
            // For example, h = 0.25 gives hueVal 1.5, sector 1 and sectorFraction 0.5. At s = 1
            // and v = 1 that makes falling 0.5, giving (0.5, 1, 0), a yellow-green.
            float hueVal = h * 6;
            float sectorFraction = hueVal - (int)Math.Floor(hueVal);
            float lowest = v * (1 - s);
            float falling = v * (1 - sectorFraction * s);
            float rising = v * (1 - (1 - sectorFraction) * s);

            switch((int)hueVal)
            {
                case 0:
                    return new Color(v, rising, lowest, a);
                case 1:
                    return new Color(falling, v, lowest, a);
                case 2:
                    return new Color(lowest, v, rising, a);
                case 3:
                    return new Color(lowest, falling, v, a);
                case 4:
                    return new Color(rising, lowest, v, a);
                default:
                    return new Color(v, lowest, falling, a);
            }
        }
        
        
        /// <summary>
        /// Draws four strips inside rect, so the border never extends past its edges and the
        /// corners are covered twice. For a 100x50 rect with borderSize 2, the top strip is 100x2
        /// and the left strip is 2x50.
        /// </summary>
        public static void DrawBorder(SpriteBatch spriteBatch, Texture2D tex, Rectangle rect, int borderSize, Color color)
        {
            //Top
            spriteBatch.Draw(tex, new Rectangle(rect.Left, rect.Top, rect.Width, borderSize), null, color, 0, new Vector2(), SpriteEffects.None, 0);

            //Left
            spriteBatch.Draw(tex, new Rectangle(rect.Left, rect.Top, borderSize, rect.Height), null, color, 0, new Vector2(), SpriteEffects.None, 0);

            //Right
            spriteBatch.Draw(tex, new Rectangle(rect.Right - borderSize, rect.Top, borderSize, rect.Height), null, color, 0, new Vector2(), SpriteEffects.None, 0);

            //Bottom
            spriteBatch.Draw(tex, new Rectangle(rect.Left, rect.Bottom - borderSize, rect.Width, borderSize), null, color, 0, new Vector2(), SpriteEffects.None, 0);
        }
        /// <summary>
        /// Outlines text by drawing four copies shifted by borderWidth down, left, right and up,
        /// each in its side's colour, and then the text itself. Drawing the text last puts it on
        /// top in call-order batches. The copies are drawn at the same layerDepth as the text.
        /// </summary>
        public static void DrawStringBorder(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color fontColor, float borderWidth, Color rightBorderColor, Color topBorderColor, Color leftBorderColor, Color bottomBorderColor, float scale = 1f, float layerDepth = 0f)
        {
            spriteBatch.DrawString(font, text, new Vector2(position.X, position.Y + borderWidth), bottomBorderColor, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);

            spriteBatch.DrawString(font, text, new Vector2(position.X - borderWidth, position.Y), leftBorderColor, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);

            spriteBatch.DrawString(font, text, new Vector2(position.X + borderWidth, position.Y), rightBorderColor, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);

            spriteBatch.DrawString(font, text, new Vector2(position.X, position.Y - borderWidth), topBorderColor, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);

            spriteBatch.DrawString(font, text, position, fontColor, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Stretches a source rectangle from position0 to position1. The origin is the left-middle
        /// of the source, so the line is centred on the segment. The X scale makes the source width
        /// span the segment length and the Y scale makes its height equal width. With a 1x1 source
        /// from (0,0) to (30,40), the scale is (50, width) and the rotation is atan2(40,30).
        /// </summary>
        public static void DrawLine(SpriteBatch spriteBatch, Texture2D texture, Rectangle sourceRectangle, Vector2 position0, Vector2 position1, float width, Color color, float layerDepth)
        {
            Vector2 displacement = position1 - position0;

            spriteBatch.Draw(texture, position0, sourceRectangle, color, Game1.VectorToAngle(displacement), new Vector2(0f, .5f * sourceRectangle.Height), new Vector2(displacement.Length() / (sourceRectangle.Width), width / sourceRectangle.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// Same as the overload above, but uses the whole texture as the source.
        /// </summary>
        public static void DrawLine(SpriteBatch spriteBatch, Texture2D texture, Vector2 position0, Vector2 position1, float width, Color color, float layerDepth)
        {
            Vector2 displacement = position1 - position0;

            spriteBatch.Draw(texture, position0, null, color, Game1.VectorToAngle(displacement), new Vector2(0f, .5f * texture.Height), new Vector2(displacement.Length() / (texture.Width), width / texture.Height), SpriteEffects.None, layerDepth);
        }
        /// <summary>
        /// Draws an int one digit at a time, with no string allocation. It divides by powers of ten
        /// from 10^9, which covers every digit of a positive int, skips leading zeros, and always
        /// draws the final digit, so 0 prints as "0". For example, 305 skips seven zeros and then
        /// draws 3, 0 and 5, each advanced by its own glyph width.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, Color color)
        {
            Vector2 tempPos = position;
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;

            // Negative values draw a minus sign and are then made positive, so the digit loop only
            // ever sees non-negative values.
            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color);
                tempPos.X += spriteFont.MeasureString("-").X;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos, color);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X;
                }

                // Removes the digit just handled, so the next, smaller factor reads the next
                // digit.
                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Same digit loop as the first overload, with layerDepth passed through for sorted
        /// batches.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, Color color)
        {
            Vector2 tempPos = position;
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                tempPos.X += spriteFont.MeasureString("-").X;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }

        /// <summary>
        /// Aligns by shifting the start left by the number's width. That width comes from
        /// MeasureIntegerWithEvenFont, which assumes every glyph, including the minus sign, is as
        /// wide as "0", so the alignment is exact only for fonts with equal digit widths. Center
        /// shifts by half the width.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, FontAlignment alignment, Color color)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color);
                tempPos.X += spriteFont.MeasureString("-").X;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos, color);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Same alignment as above, but each digit is drawn with DrawStringBorder at scale 1 and
        /// layerDepth 0.
        /// </summary>
        public static void DrawIntegerBordered(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, FontAlignment alignment, Color color, float borderWidth, Color rightBorderColor, Color topBorderColor, Color leftBorderColor, Color bottomBorderColor)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color);
                tempPos.X += spriteFont.MeasureString("-").X;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    DrawStringBorder(spriteBatch, spriteFont, StringDigits[digit], tempPos, color, borderWidth, rightBorderColor, topBorderColor, leftBorderColor, bottomBorderColor);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Aligned version that also takes a layerDepth, for sorted batches.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, FontAlignment alignment, Color color)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithEvenFont(spriteFont, val).X;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                tempPos.X += spriteFont.MeasureString("-").X;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Multiplies both the alignment shift and each advance by scale to match the scaled
        /// glyphs. With scale 2, a 3-digit number with a 10 px "0" shifts 60 px for Right
        /// alignment.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, FontAlignment alignment, float scale, Color color)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithEvenFont(spriteFont, val).X * scale;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithEvenFont(spriteFont, val).X * scale;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);
                tempPos.X += spriteFont.MeasureString("-").X * scale;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos, color, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X * scale;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Scaled and aligned version that outlines each digit, passing scale and layerDepth to
        /// DrawStringBorder.
        /// </summary>
        public static void DrawIntegerBordered(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, FontAlignment alignment, float scale, Color color, float borderWidth, Color rightBorderColor, Color topBorderColor, Color leftBorderColor, Color bottomBorderColor)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithEvenFont(spriteFont, val).X * scale;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithEvenFont(spriteFont, val).X * scale;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos, color, 0f, Vector2.Zero, scale, SpriteEffects.None, layerDepth);
                tempPos.X += spriteFont.MeasureString("-").X * scale;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    DrawStringBorder(spriteBatch, spriteFont, StringDigits[digit], tempPos, color, borderWidth, rightBorderColor, topBorderColor, leftBorderColor, bottomBorderColor, scale, layerDepth);
                    tempPos.X += spriteFont.MeasureString(StringDigits[digit]).X * scale;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }

        /// <summary>
        /// Gives each character a fixed cell spacing px wide and centres its glyph inside the cell,
        /// so digits line up in columns whatever their glyph widths. With spacing 20 and an 8 px
        /// "1", the glyph is drawn 6 px into its cell.
        /// </summary>
        public static void DrawInteger(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, float spacing, FontAlignment alignment, Color color)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithSpacing(spriteFont, val, spacing).X;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithSpacing(spriteFont, val, spacing).X;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                // The minus sign takes a full cell, the same as a digit, which matches how
                // MeasureIntegerWithSpacing counts it.
                spriteBatch.DrawString(spriteFont, "-", tempPos + new Vector2(.5f * (spacing - spriteFont.MeasureString("-").X), 0f), color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                tempPos.X += spacing;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    spriteBatch.DrawString(spriteFont, StringDigits[digit], tempPos + new Vector2(.5f * (spacing - spriteFont.MeasureString(StringDigits[digit]).X), 0f), color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                    tempPos.X += spacing;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }
        /// <summary>
        /// Fixed-cell version that outlines each digit at scale 1.
        /// </summary>
        public static void DrawIntegerBordered(SpriteBatch spriteBatch, SpriteFont spriteFont, int val, Vector2 position, float layerDepth, float spacing, FontAlignment alignment, Color color, float borderWidth, Color rightBorderColor, Color topBorderColor, Color leftBorderColor, Color bottomBorderColor)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            float stringWidthShift = 0f;

            switch (alignment)
            {
                case FontAlignment.Left:
                    stringWidthShift = 0f;
                    break;
                case FontAlignment.Right:
                    stringWidthShift = -MeasureIntegerWithSpacing(spriteFont, val, spacing).X;
                    break;
                case FontAlignment.Center:
                    stringWidthShift = -.5f * MeasureIntegerWithSpacing(spriteFont, val, spacing).X;
                    break;
                default:
                    stringWidthShift = 0f;
                    break;
            }

            Vector2 tempPos = position + new Vector2(stringWidthShift, 0);

            if (val < 0)
            {
                spriteBatch.DrawString(spriteFont, "-", tempPos + new Vector2(.5f * (spacing - spriteFont.MeasureString("-").X), 0f), color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                tempPos.X += spacing;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                {
                    DrawStringBorder(spriteBatch, spriteFont, StringDigits[digit], tempPos + new Vector2(.5f * (spacing - spriteFont.MeasureString(StringDigits[digit]).X), 0f), color, borderWidth, rightBorderColor, topBorderColor, leftBorderColor, bottomBorderColor, 1f, layerDepth);
                    tempPos.X += spacing;
                }

                val -= digit * factor;
                factor /= 10;
            }
        }

        /// <summary>
        /// Counts the cells DrawInteger would use, with the minus sign counting as one, and
        /// multiplies by spacing. The height is that of "0". For example, -42 with spacing 20 is 3
        /// cells, so 60 px wide.
        /// </summary>
        public static Vector2 MeasureIntegerWithSpacing(SpriteFont spriteFont, int val, float spacing)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            int numberOfDigits = 0;

            if (val < 0)
            {
                numberOfDigits++;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                // Counting starts at the first non-zero digit or at the units digit, with the same
                // rule the drawing loops use, so the measured width matches what they draw.
                if (nonZeroDigitDrawn)
                    numberOfDigits++;

                val -= digit * factor;
                factor /= 10;
            }
            return new Vector2(numberOfDigits * spacing , spriteFont.MeasureString(StringDigits[0]).Y);
        }
        /// <summary>
        /// Estimates the drawn width as the character count times the width of "0", with a minus
        /// sign counting as one character. With a 12 px "0", 1234 measures 48 px.
        /// </summary>
        public static Vector2 MeasureIntegerWithEvenFont(SpriteFont spriteFont, int val)
        {
            bool nonZeroDigitDrawn = false;
            int factor = 1000000000;
            int numberOfDigits = 0;

            if (val < 0)
            {
                numberOfDigits++;
                val *= -1;
            }
            while (factor > 0)
            {
                int digit = val / factor;
                if (factor == 1 || digit != 0)
                    nonZeroDigitDrawn = true;

                if (nonZeroDigitDrawn)
                    numberOfDigits++;

                val -= digit * factor;
                factor /= 10;
            }

            // Only "0" is measured. Fonts whose digits differ in width will give a width that
            // differs from the actual drawn text.
            float digitWidth = spriteFont.MeasureString(StringDigits[0]).X;

            return new Vector2(numberOfDigits * digitWidth, spriteFont.MeasureString(StringDigits[0]).Y);
        }

        #endregion
    }
}
