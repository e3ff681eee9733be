using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
#if WINDOWS
using Microsoft.Xna.Framework.Input;
#endif

namespace ChopperStormV1_5
{
    class MarketplaceManager
    {
        enum State
        {
            NoActivity,
            BeginShowTrialLimitation,
            ShowingTrialLimitation,
            SigningInToPurchase,
            BeginShowPrivilegesWarning,
            ShowingPrivilegesWarning,
            BeginShowMarketplace,
            BeginSignInToPurchase,
            Purchasing,
            BeginShowThankYou,
            ShowingThankYou,
        }
        static State state = State.NoActivity;
        static IAsyncResult asyncResult;
        static string TrialLimitationText;
        static PlayerIndex controllerIndex;
        
        public static void Update()
        {
            switch (state)
            {
                case State.BeginShowTrialLimitation:
                    if (!Guide.IsVisible)
                    {
                        asyncResult = Guide.BeginShowMessageBox(
                        controllerIndex,
                        "Purchase Full Game",
                        TrialLimitationText,
                        new string[2] { "Purchase Full Game", "Return to Main Menu" }, //texts
                         0,
                        MessageBoxIcon.Alert,
                        MarketplaceManager.TrialLimitationFunction,
                        null);
                        state = State.ShowingTrialLimitation;
                    }
                    break;
                case State.BeginShowPrivilegesWarning:
                    if (!Guide.IsVisible)
                    {
                        asyncResult = Guide.BeginShowMessageBox(
                        controllerIndex,
                        "User Not Allowed to Make Purchases",
                        "We're sorry, but this profile is not allowed to make purchases." + 
                        " Please try again as a user who is allowed to make purchases.",
                        new string[2] { "Change Profile", "Return to Main Menu" },
                         0,
                        MessageBoxIcon.Alert,
                        MarketplaceManager.UserLackingPrivilegesFunction,
                        null);
                        state = State.ShowingPrivilegesWarning;
                    }
                    break;
                case State.BeginSignInToPurchase:
                    if (!Guide.IsVisible)
                    {
                        //Force sign in because not signed in
                        Guide.ShowSignIn(1, true); // one player and online only
                        state = State.SigningInToPurchase;
                        SignedInCheckTimer = 15;
                    }
                    break;
                case State.SigningInToPurchase:
                    if (SignedInCheckTimer > 0) { SignedInCheckTimer--; }
                    else if (!Guide.IsVisible) { PurchaseGame(); }
                    break;
                case State.BeginShowMarketplace:
                    if (!Guide.IsVisible)
                    {
                        // Show the Marketplace purchase dialog box for our game:
                        Guide.ShowMarketplace(controllerIndex);
                        state = State.Purchasing;
                    }
                    break;
                case State.Purchasing:
                    if (!Guide.IsVisible)
                    {
                        if (IsTrialMode) state = State.BeginShowTrialLimitation;
                        else state = State.BeginShowThankYou;
                    }
                    break;
                case State.BeginShowThankYou:
                    if (!Guide.IsVisible)
                    {
                        asyncResult = Guide.BeginShowMessageBox(
                        controllerIndex,
                        "Purchase Complete",
                        "Thank you very much for your purchase!",
                        new string[1] { "Return to Game" },
                         0,
                        MessageBoxIcon.Alert,
                        MarketplaceManager.ReturnToGameFunction,
                        null);
                        state = State.ShowingThankYou;
                    }
                    break;

            }
        }
        public static void ShowTrialLimitationMessage(string text)
        {
            controllerIndex = InputManager.playerIndex[0];
            TrialLimitationText = text;
            state = State.BeginShowTrialLimitation;
        }
        public static void DirectPurchase()
        {
            TrialLimitationText = "Purchase was not completed. Try again?";
            controllerIndex = InputManager.playerIndex[0];
            PurchaseGame();
        }
        static void TrialLimitationFunction(IAsyncResult result)
        {
            if (Guide.EndShowMessageBox(result) == 0) { PurchaseGame(); }
            else
            {
                Game1.QuitGame(0, true, false);
                state = State.NoActivity;
            }            
        }
        static void UserLackingPrivilegesFunction(IAsyncResult result)
        {
            if (Guide.EndShowMessageBox(result) == 0) { state = State.BeginSignInToPurchase; }
            else
            {
                Game1.QuitGame(0, true, false);
                state = State.NoActivity;
            }
        }
        static void ReturnToGameFunction(IAsyncResult result)
        {
            state = State.NoActivity;
            if(MenuObjectManager.menuState == MenuObjectManager.MenuState.Advertisement) MenuObjectManager.GotoMenu(MenuObjectManager.MenuState.Logo, 0);
        }
        static void PurchaseGame()
        {
            // Find out who is signed in
            if (InputManager.IsPlayerSignedIn(controllerIndex))
            {
                SignedInGamer signedInGamer = Gamer.SignedInGamers[controllerIndex];

                if (signedInGamer.Privileges.AllowPurchaseContent)
                { state = State.BeginShowMarketplace; }
                else state = State.BeginShowPrivilegesWarning;
            }
            else state = State.BeginSignInToPurchase;
        }

        public static int SignedInCheckTimer;
        public static bool IsTrialMode
        {
            get { return Guide.IsTrialMode; }
        }
    }
}
