// Stand-in for the Xbox platform services of Microsoft.Xna.Framework.GamerServices (Guide, sign-in,
// marketplace), which MonoGame does not have and no registry serves. One local profile is signed in
// on PlayerIndex.One; the game is a trial that nothing sells; message boxes are written to standard
// output and complete, dismissed, on the next update of the GamerServicesComponent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    /// <summary>
    /// Finishes the Guide's pending message boxes once a frame.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Guide.CompletePending();
            base.Update(gameTime);
        }
    }

    class GuideResult : IAsyncResult
    {
        public object AsyncState { get; set; }
        public WaitHandle AsyncWaitHandle { get { return null; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get; set; }
        public AsyncCallback Callback;
    }

    public static class Guide
    {
        static List<GuideResult> pending = new List<GuideResult>();

        /// <summary>
        /// The game is not paid for. Only a test's own call sets this.
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return pending.Count > 0; } }

        /// <summary>
        /// The local profile is always signed in: there is nothing to show.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly) { }

        /// <summary>
        /// Nothing is sold here, so the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(PlayerIndex.One, title, text, buttons, focusButton, icon, callback, state);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text + " (" + string.Join(" | ", buttons) + ")");
            GuideResult result = new GuideResult { AsyncState = state, Callback = callback };
            pending.Add(result);
            return result;
        }

        /// <summary>
        /// Every box is dismissed by the player: no button was chosen.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        internal static void CompletePending()
        {
            GuideResult[] boxes = pending.ToArray();
            pending.Clear();
            foreach (GuideResult box in boxes)
            {
                box.IsCompleted = true;
                if (box.Callback != null)
                    box.Callback(box);
            }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class GamerProfile
    {
        public Stream GetGamerPicture()
        {
            return typeof(GamerProfile).Assembly.GetManifestResourceStream("GamerPicture.png");
        }
    }

    public class Gamer
    {
        public string Gamertag { get; protected set; }
        public bool IsGuest { get; protected set; }

        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    /// <summary>
    /// The one local profile, named after the machine's user, on the first controller.
    /// </summary>
    public class SignedInGamerCollection
    {
        List<SignedInGamer> gamers = new List<SignedInGamer> { new SignedInGamer(Environment.UserName, PlayerIndex.One) };

        public int Count { get { return gamers.Count; } }

        public SignedInGamer this[int index] { get { return gamers[index]; } }

        public SignedInGamer this[PlayerIndex index] { get { return gamers.Find(g => g.PlayerIndex == index); } }
    }
}
