// Stand-in for the Xbox 360 Guide of XNA's GamerServices (Xbox LIVE services), which does not exist
// on the PC: no Guide overlay, no sign-in, no marketplace; message boxes go to standard output.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The Xbox Guide as the game sees it on a PC: never visible, always a trial copy unless a test
    /// says otherwise, nobody signed in, and message boxes printed instead of shown.
    /// </summary>
    public static class Guide
    {
        private static bool _simulateTrialMode = true;

        /// <summary>
        /// The Guide overlay is never open here, so gameplay is never paused for it.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Whether this copy is an unpaid trial: the value of SimulateTrialMode.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return _simulateTrialMode; }
        }

        /// <summary>
        /// True (an unpaid copy) from the start; only a caller's own assignment changes it.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return _simulateTrialMode; }
            set { _simulateTrialMode = value; }
        }

        /// <summary>
        /// Nobody can be signed in to Xbox LIVE here, so opening the marketplace always fails.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("Player " + player + " is not signed in to Xbox LIVE.");
        }

        /// <summary>
        /// Writes the title and text to standard output and completes at once: the callback runs
        /// before this returns, with the focused button as the choice.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title);
            Console.WriteLine(text);

            MessageBoxResult result = new MessageBoxResult(focusButton, state);

            if (callback != null)
            {
                callback(result);
            }

            return result;
        }

        /// <summary>
        /// The index of the button chosen in the message box.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((MessageBoxResult)result).ChosenButton;
        }

        /// <summary>
        /// A message box that finished as it was shown.
        /// </summary>
        private sealed class MessageBoxResult : IAsyncResult
        {
            private readonly object _state;
            private readonly ManualResetEvent _done = new ManualResetEvent(true);

            public MessageBoxResult(int chosenButton, object state)
            {
                ChosenButton = chosenButton;
                _state = state;
            }

            public int? ChosenButton { get; private set; }

            public object AsyncState
            {
                get { return _state; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return _done; }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
