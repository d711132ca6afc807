/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.Guide (Xbox 360 / Windows Phone
 * only; MonoGame has none). There is no Xbox guide here: the game is always in trial mode (unpaid),
 * the guide is never visible, message boxes are written to standard output (title, text and button
 * labels) and complete at once with no button chosen, and the sign in, marketplace and compose
 * message screens do nothing.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Nothing here can buy the game, so it stays in trial mode. There is no setter.
        /// </summary>
        private static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get
            {
                return isTrialMode;
            }
        }

        /// <summary>
        /// No guide is ever shown over the game.
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the box to standard output: the returned result is already complete, and the
        /// callback (if any) is called at once with it.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex in_Player, string in_Title, string in_Text, IEnumerable<string> in_Buttons, int in_FocusButton, MessageBoxIcon in_Icon, AsyncCallback in_Callback, object in_State)
        {
            Console.WriteLine("[" + in_Title + "]" + Environment.NewLine + in_Text + Environment.NewLine + "(" + string.Join(" | ", in_Buttons) + ")");
            IAsyncResult Result = new CompletedAsyncResult(in_State);
            if (in_Callback != null)
            {
                in_Callback(Result);
            }
            return Result;
        }

        /// <summary>
        /// No button is ever chosen, so this is always null.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult in_Result)
        {
            return null;
        }

        public static void ShowSignIn(int in_PaneCount, bool in_OnlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex in_Player)
        {
        }

        public static void ShowComposeMessage(PlayerIndex in_Player, string in_Text, IEnumerable<Gamer> in_Recipients)
        {
        }
    }
}
