/*
 * Tests the trial-mode, purchase, sign-in and promotion paths by running the program through
 * GameRunner.Run and inspecting it from inside the per-frame callback. Private static state is
 * reached by reflection. Values are captured in locals or a dictionary during the run and asserted
 * only after Run returns. Tests that change shared statics save them first and restore them in a
 * finally block, so later tests in the same process see them unchanged. LiveTimers counts the
 * valid entries in the game's timer pool, which is how scheduled nags and deferred purchases
 * become visible to the assertions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Peldeza.Engine;
using Peldeza.Helpers;
using Peldeza.MathHelpers;
using Peldeza.Storage;
using Peldeza.UI;
using Xunit;

namespace PeldezaTests
{
    public class TrialTests
    {
        /// <summary>
        /// NonPublic with both Instance and Static lets one set of flags serve every reflective
        /// field lookup here, private statics included.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Reads the private "timers" field of the game's TimerCollection as a Pool&lt;Timer&gt;
        /// and returns its ValidCount. If the field is renamed or changes type, the lookup or the
        /// cast throws rather than returning a count.
        /// </summary>
        private static int LiveTimers(PeldezaGame in_Game)
        {
            return ((Pool<Timer>)typeof(TimerCollection).GetField("timers", Hidden).GetValue(in_Game.GameTimers)).ValidCount;
        }

        /// <summary>
        /// Runs 100 frames. Frame 0 reads the trial state and releases the mouse on the main
        /// window's third button. Frame 1 checks that the purchase command cached on frame 0 has
        /// been cleared. Frame 99 checks that the timer the click scheduled is gone.
        /// </summary>
        [Fact]
        public void ProgramStartsUnpaidAndItsMenusBuyNagSchedulesAPurchaseThatIsRefused()
        {
            bool Trial = false, Bought = false, CacheCleared = false;
            string Message = null, BuyTitle = null;
            // Later starts at -1, so a run that stops before frame 99 fails the zero check instead
            // of passing it.
            int AfterNag = 0, Later = -1;
            GameRunner.Run(100, (g, f) =>
            {
                if (f == 0)
                {
                    Trial = g_EngineSettings.GET.IsTrialMode;
                    Message = g_PromotionManager.BuyDialogMessage;
                    MenuButton Buy = MenuManager.GET.GameWindows[0].ButtonArray[0, 2];
                    BuyTitle = Buy.Title;
                    Buy.OnMouseLeftRelease();
                    AfterNag = LiveTimers(g);
                    // The purchase is cached by hand, so frame 1 shows whether the program's own
                    // update clears both the flag and the callback between frames; Bought staying
                    // false shows that callback was never run.
                    PeldezaGame.CachedDoOnPurchase = () => Bought = true;
                    PeldezaGame.IsPurchaseCommandCached = true;
                }
                if (f == 1)
                    CacheCleared = !PeldezaGame.IsPurchaseCommandCached && PeldezaGame.CachedDoOnPurchase == null;
                if (f == 99)
                    Later = LiveTimers(g);
            });

            Assert.True(Trial);
            Assert.StartsWith("Avatar Miner Paintball will unlock everything", Message);
            Assert.Equal(GSs.Buy, BuyTitle);
            // The stand-in closes the nag at once; its purchase attempt is due 1.5 s later.
            Assert.Equal(1, AfterNag);
            Assert.Equal(0, Later);
            Assert.True(CacheCleared);
            Assert.False(Bought);
        }

        /// <summary>
        /// Runs a single frame that walks the purchase, online and sign-in checks twice: first with
        /// the guide reporting a paid game, then with trial mode forced back on. Each result is
        /// stored by name in Results.
        /// </summary>
        [Fact]
        public void PurchaseOnlineAndSignInChecksRefuseTheOfflineProfile()
        {
            // Three private statics are reached here: the guide's trial flag, the time of the last
            // marketplace showing, and the developer-login flag.
            FieldInfo GuideTrial = typeof(Guide).GetField("isTrialMode", Hidden);
            FieldInfo LastShow = typeof(g_EngineSettings).GetField("LastMarketplaceShow", Hidden);
            FieldInfo Developer = typeof(g_EngineSettings).GetField("_IsDeveloperLoggedIn", Hidden);
            // Every static this test alters is saved here and put back in the finally block.
            object WasGuideTrial = GuideTrial.GetValue(null), WasLastShow = LastShow.GetValue(null);
            SaveDevicePromptState WasSaveState = g_SaveManager.SaveDevice.state;
            StorageDevice WasDevice = g_SaveManager.SaveDevice.storageDevice;
            string WasAward = PeldezaGame.Achievement_Award;
            bool WasTrial = g_EngineSettings.GET.IsTrialMode;
            var Results = new Dictionary<string, object>();
            bool Bought = false;
            try
            {
                // Only here is the stand-in paid: the program then leaves trial mode.
                GuideTrial.SetValue(null, false);
                GameRunner.Run(1, (g, f) =>
                {
                    Results["PaidTrial"] = g_EngineSettings.GET.IsTrialMode;
                    // In the paid state ShowBuyMeDialog is expected to schedule nothing, which the
                    // zero timer count checks.
                    g_PromotionManager.ShowBuyMeDialog();
                    Results["PaidNags"] = LiveTimers(g);
                    Results["PaidBuy"] = g_EngineSettings.AttemptPurchase(PlayerIndex.One, () => Bought = true);
                    Results["PaidOnline"] = g_EngineSettings.AllowAccessToOnlineMultiplayerWithTrialNag();
                    // A Local session type is expected to pass even where the default online type
                    // is refused.
                    Results["Local"] = g_EngineSettings.AllowAccessToOnlineMultiplayerWithTrialNag(NetworkSessionType.Local);

                    // SetTrialMode(true) overrides the paid state for all the checks that follow
                    // in this frame.
                    g_EngineSettings.SetTrialMode(true);
                    // A marketplace showing stamped at the current moment makes the sign-in check
                    // return false. Stamping it a minute earlier lets the same call return true,
                    // so the check depends on how recently the marketplace was shown.
                    LastShow.SetValue(null, DateTime.Now);
                    Results["JustShown"] = g_EngineSettings.VerifyPlayerSignedIn(PlayerIndex.One, false, false);
                    LastShow.SetValue(null, DateTime.Now.AddMinutes(-1));
                    Results["SignedIn"] = g_EngineSettings.VerifyPlayerSignedIn(PlayerIndex.One, false, false);
                    // Player two has no signed-in profile, so the same check is expected to fail
                    // there.
                    Results["Two"] = g_EngineSettings.VerifyPlayerSignedIn(PlayerIndex.Two, false, true);
                    // With a storage device present, the storage-requiring check passes. Clearing
                    // the device makes it fail and leaves the save device in FailedToCreate.
                    Results["Storage"] = g_EngineSettings.VerifyPlayerSignedIn(PlayerIndex.One, true, false);
                    g_SaveManager.SaveDevice.storageDevice = null;
                    Results["NoStorage"] = g_EngineSettings.VerifyPlayerSignedIn(PlayerIndex.One, true, false);
                    Results["SaveState"] = g_SaveManager.SaveDevice.state;
                    // The state is reset to None, so the player-two check must set FailedToCreate
                    // itself rather than inherit it from the call above.
                    g_SaveManager.SaveDevice.state = SaveDevicePromptState.None;
                    Results["TwoStorage"] = g_EngineSettings.VerifyStorageDeviceIsOK(PlayerIndex.Two, true);
                    Results["TwoSaveState"] = g_SaveManager.SaveDevice.state;
                    // In trial mode both purchase and online access are refused, and one timer is
                    // pending where the paid state had none.
                    Results["Buy"] = g_EngineSettings.AttemptPurchase(PlayerIndex.One, () => Bought = true);
                    Results["Online"] = g_EngineSettings.AllowAccessToOnlineMultiplayerWithTrialNag();
                    Results["Nags"] = LiveTimers(g);
                    string Gamer = string.Empty;
                    // Gamer is filled through the ref parameter with the name of the signed-in
                    // profile that cannot go online.
                    Results["NonLive"] = g_EngineSettings.AreAnyNonLiveCapableGamersSignedIn(ref Gamer);
                    Results["Gamer"] = Gamer;
                    // The flag is forced true, then CheckIfDeveloperLoggedIn re-evaluates it for
                    // player one and is expected to clear it.
                    Developer.SetValue(null, true);
                    g_EngineSettings.CheckIfDeveloperLoggedIn(PlayerIndex.One);
                    Results["Developer"] = g_EngineSettings.IsDeveloperLoggedIn;
                    // This overload, with a title and a message, is expected to leave no purchase
                    // command cached.
                    g_EngineSettings.AttemptPurchase(PlayerIndex.One, () => Bought = true, "Buy", "Buy the game?");
                    Results["Cached"] = PeldezaGame.IsPurchaseCommandCached;
                });
            }
            finally
            {
                GuideTrial.SetValue(null, WasGuideTrial);
                LastShow.SetValue(null, WasLastShow);
                // Developer is reset to false, not to a saved value.
                Developer.SetValue(null, false);
                g_SaveManager.SaveDevice.state = WasSaveState;
                g_SaveManager.SaveDevice.storageDevice = WasDevice;
                g_EngineSettings.SetTrialMode(WasTrial);
                PeldezaGame.Achievement_Award = WasAward;
            }

            // The finally block has already restored the statics by this point, so a failing
            // assertion still leaves shared state as it was.
            Assert.Equal(false, Results["PaidTrial"]);
            Assert.Equal(0, Results["PaidNags"]);
            Assert.Equal(false, Results["PaidBuy"]);
            Assert.Equal(false, Results["PaidOnline"]);
            Assert.Equal(true, Results["Local"]);
            Assert.Equal(false, Results["JustShown"]);
            Assert.Equal(true, Results["SignedIn"]);
            Assert.Equal(false, Results["Two"]);
            Assert.Equal(true, Results["Storage"]);
            Assert.Equal(false, Results["NoStorage"]);
            Assert.Equal(SaveDevicePromptState.FailedToCreate, Results["SaveState"]);
            Assert.Equal(false, Results["TwoStorage"]);
            Assert.Equal(SaveDevicePromptState.FailedToCreate, Results["TwoSaveState"]);
            Assert.Equal(false, Results["Buy"]);
            Assert.Equal(false, Results["Online"]);
            Assert.Equal(1, Results["Nags"]);
            Assert.Equal(true, Results["NonLive"]);
            Assert.Equal("Player", Results["Gamer"]);
            Assert.Equal(false, Results["Developer"]);
            Assert.Equal(false, Results["Cached"]);
            Assert.False(Bought);
        }

        /// <summary>
        /// Calls Startup for several game names and checks the buy message, homesite and news
        /// gamertag list it builds. It then expects the friend-messaging calls to return without
        /// throwing when no online profile exists.
        /// </summary>
        [Fact]
        public void PromotionStartupBuildsEachGamesBuyMessageAndHomesite()
        {
            // FullGamertags is read as the manager's own list object, so the entries Startup adds
            // can be trimmed off in place afterwards.
            FieldInfo GameName = typeof(g_PromotionManager).GetField("_GameName", Hidden);
            var Full = (List<int>)typeof(g_PromotionManager).GetField("FullGamertags", Hidden).GetValue(null);
            object WasName = GameName.GetValue(null);
            string WasMessage = g_PromotionManager.BuyDialogMessage;
            CyclicArray<string> WasNews = g_PromotionManager.NewsGamertags2p0;
            int WasFull = Full.Count;
            PlayerIndex WasPlayer = g_EngineSettings.ControllingPlayer;
            // The shared random seed is saved and re-initialised through ReInit in finally.
            int WasSeed = PeldezaMath.RandomSeed;
            try
            {
                // Clearing the message and replacing the news list first shows that Startup fills
                // both itself: the list must hold exactly 20 entries, not 20 added to old ones.
                g_PromotionManager.BuyDialogMessage = string.Empty;
                g_PromotionManager.NewsGamertags2p0 = new CyclicArray<string>();
                g_PromotionManager.Startup(GameNames2p0.BlockWorld);
                Assert.StartsWith("BlockWorld will unlock everything", g_PromotionManager.BuyDialogMessage);
                Assert.EndsWith("development of creatures!", g_PromotionManager.BuyDialogMessage);
                Assert.Equal(g_PromotionManager.stringURL_BlockWorldHome, g_PromotionManager.GetGameHomesite());
                Assert.Equal(20, g_PromotionManager.NewsGamertags2p0.Count);
                Assert.Equal("Bramblefox News 41", g_PromotionManager.NewsGamertags2p0[0]);

                // A second Startup switches the homesite. For a name Startup does not handle, it
                // throws ArgumentOutOfRangeException, yet the homesite has already moved to the
                // general one by then.
                g_PromotionManager.Startup(GameNames2p0.Avatar_Miner_Paintball);
                Assert.Equal(g_PromotionManager.stringURL_CraftWorldHome, g_PromotionManager.GetGameHomesite());
                Assert.Throws<ArgumentOutOfRangeException>(() => g_PromotionManager.Startup(GameNames2p0.Cell));
                Assert.Equal(g_PromotionManager.stringURL_2p0Home, g_PromotionManager.GetGameHomesite());

                // ShowDialogSafe is expected to return true even with null arguments.
                Assert.True(g_PromotionManager.ShowDialogSafe(null, null));
                // The stand-in's profile is not on LIVE: no friends are looked up nor messaged.
                g_PromotionManager.MessageToAllFreinds("Come_and_play");
                // No profile is signed in at player two: nothing is sent.
                g_EngineSettings.ControllingPlayer = PlayerIndex.Two;
                // Both overloads are called with player two controlling; the test passes as long
                // as neither throws.
                g_PromotionManager.MessageToAllFreinds("Come_and_play");
                g_PromotionManager.MessageToAllFreinds();
            }
            finally
            {
                GameName.SetValue(null, WasName);
                g_PromotionManager.BuyDialogMessage = WasMessage;
                g_PromotionManager.NewsGamertags2p0 = WasNews;
                // The list is trimmed back to its saved length rather than replaced, because the
                // manager keeps using this same object.
                Full.RemoveRange(WasFull, Full.Count - WasFull);
                g_EngineSettings.ControllingPlayer = WasPlayer;
                PeldezaMath.ReInit(WasSeed);
            }
        }
    }
}
