using System;
using System.IO;
using System.Threading;
using ChopperStormV1_5;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChopperStorm.Tests
{
    /// <summary>
    /// The one game of the test process, started as Program starts it (Game1 with the controller
    /// stand-in) on a thread of its own. Tests run steps on that thread from inside the game's
    /// Update, through a component, and drive the stand-in's pad.
    /// </summary>
    static class GameHost
    {
        public static Game1 Game;
        public static VirtualGamePad Pad;
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "chopper-tests-" + Environment.ProcessId);
        public static readonly string SaveFile = Path.Combine(SaveFolder, "SavedGames", "Chopper Storm Save Data", "savegame.sav");

        static Driver driver;
        static Exception crash;
        static readonly ManualResetEventSlim started = new ManualResetEventSlim(false);

        class Driver : GameComponent
        {
            public Func<bool> Job;
            public Exception Error;
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim(false);

            public Driver(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                started.Set();
                Func<bool> job = Job;
                if (job == null)
                    return;
                bool finished;
                try { finished = job(); }
                catch (Exception e) { Error = e; finished = true; }
                if (finished)
                {
                    Job = null;
                    Done.Set();
                }
            }
        }

        static readonly object startLock = new object();
        static bool launched;

        /// <summary>
        /// Started on first use, not in a static constructor: the game thread reads this class's
        /// fields, which would wait for the constructor to finish.
        /// </summary>
        static void Start()
        {
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Thread thread = new Thread(() =>
            {
                try
                {
                    Game = new Game1();
                    Pad = new VirtualGamePad(Game);
                    Game.Components.Add(Pad);
                    driver = new Driver(Game);
                    Game.Components.Add(driver);
                    // One Update a step: the game counts in frames, so tests need not wait for
                    // the clock.
                    Game.IsFixedTimeStep = false;
                    Game.Run();
                }
                catch (Exception e)
                {
                    crash = e;
                    started.Set();
                    if (driver != null) driver.Done.Set();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            if (!started.Wait(120000) || crash != null)
                throw new Exception("The game did not start", crash);
        }

        /// <summary>
        /// Runs job on the game thread once a frame until it returns true; false if frames run out.
        /// </summary>
        static bool Step(Func<bool> job, int frames)
        {
            lock (startLock)
            {
                if (!launched)
                {
                    launched = true;
                    Start();
                }
            }
            if (crash != null)
                throw new Exception("The game crashed", crash);
            int left = frames;
            bool met = false;
            driver.Done.Reset();
            driver.Error = null;
            driver.Job = () =>
            {
                if (job()) { met = true; return true; }
                return --left <= 0;
            };
            if (!driver.Done.Wait(600000))
                throw new TimeoutException("The game stopped stepping");
            if (crash != null)
                throw new Exception("The game crashed", crash);
            if (driver.Error != null)
                throw new Exception("A step failed", driver.Error);
            return met;
        }

        public static void Do(Action action)
        {
            Step(() => { action(); return true; }, 1);
        }

        public static T Get<T>(Func<T> value)
        {
            T result = default;
            Step(() => { result = value(); return true; }, 1);
            return result;
        }

        public static void Frames(int frames)
        {
            Step(() => false, frames);
        }

        public static bool Until(Func<bool> condition, int frames = 1200)
        {
            return Step(condition, frames);
        }

        /// <summary>
        /// Holds a button for some frames, long enough for the game to see it go down, then lets
        /// it go; on the stand-in's pad unless another is given.
        /// </summary>
        public static void Press(Buttons button, int frames = 3, VirtualGamePad pad = null)
        {
            pad = pad ?? Pad;
            Do(() => pad.Held |= button);
            Frames(frames);
            Do(() => pad.Held &= ~button);
            Frames(3);
        }

        /// <summary>
        /// What the game wrote to standard output while the action ran.
        /// </summary>
        public static string Printed(Action action)
        {
            StringWriter writer = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(console); }
            return writer.ToString();
        }

        public static string Highlighted()
        {
            return Get(() => Array.Find(MenuObjectManager.menuObjects, m => m.Active && m.Highlighted)?.Name);
        }

        /// <summary>
        /// Moves down the current list until the named entry is highlighted.
        /// </summary>
        public static void MoveTo(string name)
        {
            for (int i = 0; i < 8 && Highlighted() != name; i++)
                Press(Buttons.DPadDown);
            Assert.Equal(name, Highlighted());
        }

        public static MenuObjectManager.MenuState Menu
        {
            get { return Get(() => MenuObjectManager.menuState); }
        }

        /// <summary>
        /// From wherever the game is, back to the main menu through the title, signed in.
        /// </summary>
        public static void ToMainMenu()
        {
            Do(() => Game1.QuitGame(0, true, false));
            Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Title);
            Press(Buttons.Start);
            Assert.True(Until(() => MenuObjectManager.menuState == MenuObjectManager.MenuState.Main));
        }
    }
}
