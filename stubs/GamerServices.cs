// Stand-in for XNA 3.1's Xbox LIVE sign-in and marketplace (Microsoft.Xna.Framework.GamerServices):
// one local profile is signed in on player one, not signed in to LIVE, with the machine's user name
// as its gamertag. The game is unpaid: Guide.IsTrialMode answers true unless a test's own call sets
// SimulateTrialMode. ShowMarketplace buys nothing.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { MainMenu, ArcadeMode, SurvivalMode }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public abstract class Gamer
    {
        private static SignedInGamer playerOne = new SignedInGamer(Environment.UserName, PlayerIndex.One);
        private static List<SignedInGamer> signedInGamers = new List<SignedInGamer>() { playerOne };
        private string gamertag;

        protected Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        public string Gamertag { get { return gamertag; } }

        public static IEnumerable<SignedInGamer> SignedInGamers
        {
            get { return signedInGamers; }
        }

        /// <summary>
        /// Signs player one out for this frame, raising SignedOut, or in again.
        /// </summary>
        internal static void SetSignedOut(bool signedOut)
        {
            bool signedIn = signedInGamers.Count > 0;
            if (signedOut && signedIn)
            {
                signedInGamers.Clear();
                SignedInGamer.RaiseSignedOut(playerOne);
            }
            else if (!signedOut && !signedIn)
            {
                signedInGamers.Add(playerOne);
            }
        }
    }

    public class SignedInGamer : Gamer
    {
        private PlayerIndex playerIndex;
        private GamerPresence presence = new GamerPresence();
        private GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag)
        {
            this.playerIndex = playerIndex;
        }

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get { return playerIndex; } }
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get { return privileges; } }
        public GamerPresence Presence { get { return presence; } }

        internal static void RaiseSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
            {
                SignedOut(null, new SignedOutEventArgs(gamer));
            }
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        private SignedInGamer gamer;

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            this.gamer = gamer;
        }

        public SignedInGamer Gamer { get { return gamer; } }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        private static bool simulateTrialMode = true;

        /// <summary>
        /// Only a test's own call sets this; nothing in the game or the stand-in does.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsTrialMode { get { return simulateTrialMode; } }
        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player) { }

        /// <summary>
        /// Completes at once and calls the callback.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        private class CompletedResult : IAsyncResult
        {
            private object state;

            public CompletedResult(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
