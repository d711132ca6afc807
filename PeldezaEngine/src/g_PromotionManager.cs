/*
 * Holds the promotional side of the engine. Startup records which game is running, builds the
 * trial-mode purchase text for it and fills the news gamertag list, and later calls read that
 * shared static state. ShowBuyMeDialog shows that text through the Guide only in trial mode, and
 * once the box closes its callback queues a purchase attempt on a game timer. MessageToAllFreinds
 * sends a message to the signed-in player's friends: the first hundred at once and the rest in
 * batches of up to a hundred on timers. A second overload sends a randomly chosen canned message,
 * and each Website_ method builds a Uri and hands it to OpenWebpage.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.GamerServices;

using Peldeza.Helpers;
using Peldeza.MathHelpers;


namespace Peldeza.Engine
{
    public class g_PromotionManager
    {
        /// <summary>
        /// Startup fills this with 20 numbered news gamertags, and MessageToAllFreinds compares
        /// each friend against its first entry.
        /// </summary>
        public static CyclicArray<string> NewsGamertags2p0 = new CyclicArray<string>();

        public const string stringURL_Forums = "http://forums.bramblefox.example";

        /// <summary>
        /// Inclusive upper bound of the numbered news accounts added in LoadNewsGamertags, so the
        /// loop there adds entries 41 through 60.
        /// </summary>
        private const int Max2p0NewsAccounts = 60;

        public const string stringURL_CraftWorldPAID = "http://www.windowsphone.com/en-us/store/app/craftworld/00000000-0000-0000-0000-000000000000";
        public const string stringURL_CraftWorldFREE = "http://www.windowsphone.com/en-us/store/app/craftworld-free/00000000-0000-0000-0000-000000000000";
        public const string stringURL_CraftWorldBETA = "http://www.windowsphone.com/en-us/store/app/craftworld-beta/00000000-0000-0000-0000-000000000000";
        public const string stringURL_CraftWorldHome = "www.CraftWorldGame.example";
        public const string stringURL_BlockWorldHome = "www.BlockWorldGame.example";
        public const string stringURL_2p0Home = "www.bramblefox.example";
        public const string stringURL_BlockWorldWindows8Support = "http://www.blockworldgame.example/?page_id=2801";
        public const string marketPrefix = "http://apps.microsoft.com/webpdp/app/";
        public const string stringURL_BlockWorld_W8 = "http://apps.microsoft.com/webpdp/app/00000000-0000-0000-0000-000000000000";
        private const string AngryBirdsGuid = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Startup builds this by appending lines for the current game. It starts empty, so
        /// ShowBuyMeDialog shows an empty body if Startup has not run.
        /// </summary>
        public static string BuyDialogMessage = string.Empty;

        /// <summary>
        /// Game passed to Startup; GetGameHomesite reads it to pick a site.
        /// </summary>
        static GameNames2p0 _GameName;
        /// <summary>
        /// Must run before the dialog and messaging methods. Each call appends to BuyDialogMessage
        /// and to the news gamertag list rather than replacing them, so a second call duplicates
        /// both.
        /// </summary>
        public static void Startup(GameNames2p0 in_Game)
        {
            _GameName = in_Game;

            switch (in_Game)
            {
                case GameNames2p0.Avatar_Miner_Paintball:
                    // The enum name becomes a title by replacing underscores with spaces, so a
                    // value named A_B_C turns into "A B C".
                    BuyDialogMessage += in_Game.ToString().Replace('_', ' ') + " will unlock everything for you, the second you buy!\n\n";
                    BuyDialogMessage += "New gametypes, maps, blocks, items and guns await you!\n\n";
                    BuyDialogMessage += "Your purchase will support development of Zombie Survival Mode!";
                    break;
                case GameNames2p0.BlockWorld:
                    BuyDialogMessage += in_Game.ToString().Replace('_', ' ') + " will unlock everything for you, the second you buy!\n\n";
                    BuyDialogMessage += "New blocks, generators, items and weapons await you!\n\n";
                    BuyDialogMessage += "Your purchase will support development of creatures!";
                    break;
                case GameNames2p0.CraftWorld:
                    BuyDialogMessage += in_Game.ToString().Replace('_', ' ') + " will unlock everything for you, the second you buy!\n\n";
                    BuyDialogMessage += "New gametypes, maps, blocks, items and guns await you!\n\n";
                    break;
                // Any game without a case here, such as Cell, throws, so Startup accepts only the
                // three games above.
                default:
                    throw new ArgumentOutOfRangeException(in_Game + " has no purchase nag");
            }


            // Runs only after the switch, so an unsupported game throws before any gamertags are
            // loaded.
            LoadNewsGamertags();//load gamertags for GamerCard
        }
        private static void LoadNewsGamertags()
        {
            // These numbers go to FullGamertags, a list separate from NewsGamertags2p0.
            FullGamertags.Add(1);
            FullGamertags.Add(2);
            FullGamertags.Add(7);

            for (int i = 41; i <= Max2p0NewsAccounts; i++)
            {
                NewsGamertags2p0.Add("Bramblefox News " + i);
            }
        }
        private static List<int> FullGamertags = new List<int>();


        /// <summary>
        /// Does nothing for a full-version player or while the Guide is already showing. Otherwise
        /// it opens a single-button alert, and the box's completion runs BuyMeNagCallback.
        /// </summary>
        public static void ShowBuyMeDialog()
        {
            if (g_EngineSettings.GET.IsTrialMode == false)
            {
                return;
            }

            if (Guide.IsVisible == false)
            {
                Guide.BeginShowMessageBox(g_EngineSettings.ControllingPlayer, "Trial Mode", BuyDialogMessage, new string[] { GSs.Ok }, 0,
                                          MessageBoxIcon.Alert, BuyMeNagCallback, null);
            }
        }
        /// <summary>
        /// Returns true only when the box was requested; a visible Guide or any exception from the
        /// call gives false. A null or empty title or message is replaced by placeholder text
        /// before showing. No callback is passed, so the caller learns nothing about when the box
        /// closes.
        /// </summary>
        public static bool ShowDialogSafe(string in_Title, string in_Message)
        {
            try
            {
                if (Guide.IsVisible == true)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(in_Title))
                {
                    in_Title = "Title";
                }
                if (string.IsNullOrEmpty(in_Message))
                {
                    in_Message = "Message";
                }


                Guide.BeginShowMessageBox(g_EngineSettings.ControllingPlayer, in_Title, in_Message, new string[] { GSs.Ok }, 0,
                                                 MessageBoxIcon.Alert, null, null);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Guide callback for the buy nag. EndShowMessageBox completes the asynchronous box first.
        /// The purchase attempt is then queued on a game timer with a 1.5 delay rather than made
        /// inside the callback.
        /// </summary>
        static void BuyMeNagCallback(IAsyncResult in_Ar)
        {
            Guide.EndShowMessageBox(in_Ar);


            PeldezaGame.GET.GameTimers.Create(1.5f, false, in_Timer =>
            {
                g_EngineSettings.AttemptPurchase(g_EngineSettings.ControllingPlayer, null);
            });

        }

        public static string GetGameHomesite()
        {
            switch (_GameName)
            {
                case GameNames2p0.CraftWorld:
                case GameNames2p0.Avatar_Miner_Paintball:
                    return stringURL_CraftWorldHome;
                case GameNames2p0.BlockWorld:
                    return stringURL_BlockWorldHome;
                case GameNames2p0.Cell:
                    return stringURL_2p0Home;
                default:
                    return stringURL_2p0Home;//best bet
            }
        }
        public static void OpenGameHomesite()
        {
            string Home = "http://" + GetGameHomesite();
            OpenWebpage(new Uri(Home));
        }

        public static void OpenWebpage(Uri in_URL)
        {
        }

        public static void Marketplace_W8_BlockWorld()
        {
            OpenWebpage(new Uri(stringURL_BlockWorld_W8));
        }


        public static void Website_CloudStorageInformation()
        {
            OpenWebpage(new Uri("http://craftworldgame.example/?page_id=979"));
        }
        public static void Website_PrivacyPolicy()
        {
            OpenWebpage(new Uri("http://www.bramblefox.example/privacypolicy.html"));
        }


        public static void Website_BlockWorldMultiplayerInformation()
        {
            OpenWebpage(new Uri("http://www.BlockWorldGame.example/?page_id=984"));
        }
        public static void Website_CraftWorldMultiplayerInformation()
        {
            OpenWebpage(new Uri("http://craftworldgame.example/?page_id=982"));
        }

        public static void Website_BuyBlockWorldXbox()
        {
            OpenWebpage(new Uri("http://marketplace.xbox.com/en-US/Product/Block-World/00000000-0000-0000-0000-000000000000"));
        }
        public static void Website_BlockWorldWindows8Support()
        {
            OpenWebpage(new Uri(stringURL_BlockWorldWindows8Support));
        }
        public static void Website_BuyCraftWorldWP7_PAID()
        {
            OpenWebpage(new Uri(stringURL_CraftWorldPAID));
        }
        public static void Website_BuyCraftWorldWP7_FREE()
        {
            OpenWebpage(new Uri(stringURL_CraftWorldFREE));
        }


        public static void Website_CraftWorldDonations()
        {
            OpenWebpage(new Uri("http://www.craftworldgame.example/donate.html"));
        }
        public static void Website_BlockWorldDonations()
        {
            OpenWebpage(new Uri("http://www.BlockWorldGame.example/donateBW.html"));
        }



        public static void Website_CraftWorldWindowsPhoneControls()
        {
            OpenWebpage(new Uri("http://www.craftworldgame.example/WindowsPhone/Controls.html"));
        }
        public static void Website_WhatIsBlockWorld()
        {
            OpenWebpage(new Uri("http://www.craftworldgame.example/?page_id=865"));
        }


        public static void Website_Forums()
        {
            OpenWebpage(new Uri(stringURL_Forums));
        }
        public static void Website_Forums_BlockWorld()
        {
            OpenWebpage(new Uri("http://forums.bramblefox.example/forumdisplay.php?26-BlockWorld"));
        }
        public static void Website_Forums_BETA()
        {
            OpenWebpage(new Uri("http://forums.bramblefox.example/forumdisplay.php?25-CraftWorld-BETA-WP7"));
        }


        public static void Website_CraftWorldHome()
        {
            OpenWebpage(new Uri("http://www.craftworldgame.example"));
        }
        public static void Website_CraftWorldInformation()
        {
            OpenWebpage(new Uri("http://www.craftworldgame.example/?page_id=689"));
        }
        public static void Website_BlockWorldHome()
        {
            OpenWebpage(new Uri("http://www.blockworldgame.example"));
        }



        public static void Website_CraftWiki()
        {
            OpenWebpage(new Uri("http://craftworldgame.example/wiki"));
        }
        public static void Website_CraftWorldTwitter()
        {
            OpenWebpage(new Uri("https://twitter.com/#!/Craftworldgame"));
        }
        public static void Website_2p0Twitter()
        {
            OpenWebpage(new Uri("https://twitter.com/#!/bramblefoxgames"));
        }


        public static void BuyFreeVersionOfCraftWorld()
        {
            if (Guide.IsVisible)
            {
                return;
            }
        }
        public static void BuyBETAVersionOfCraftWorld()
        {

        }
        public static void BuyFullVersionOfCraftWorld()
        {

        }
        public static void BuyFullVersionOfCell()
        {

        }
        public static void BuyFreeVersionOfCell()
        {

        }


        public static void BuyLiquidPhysics()
        {

        }
        public static void BuyAmazingFacts()
        {

        }


        /// <summary>
        /// Sends one message to the friends of the controlling player. It returns without sending
        /// when the Guide is up, the message is null or empty, the player is not signed in to Live,
        /// or the friend list is null or empty.
        /// </summary>
        public static void MessageToAllFreinds(string in_Message)
        {
            if (Guide.IsVisible)
            {
                return;
            }
            if (in_Message == null)
            {
                return;
            }
            if (in_Message.Length == 0)
            {
                return;
            }
            // Underscores become spaces before the length check, so the 200-character limit
            // applies to the text as sent.
            in_Message = in_Message.Replace('_', ' ');
            if (in_Message.Length > 200)
            {
                // Keeps the first 200 characters: for a 250-character message Remove(200, 50)
                // leaves exactly 200.
                in_Message = in_Message.Remove(200, in_Message.Length - 200);
            }


            if (in_Message.Length > 200)
            {
                return;
            }



            SignedInGamer CurrentGamer = Gamer.SignedInGamers[g_EngineSettings.ControllingPlayer];

            if (CurrentGamer == null || CurrentGamer.IsSignedInToLive == false)
            {

                return;
            }

            FriendCollection AllFriends = CurrentGamer.GetFriends();
            if (AllFriends == null)
            {
                return;
            }
            if (AllFriends.Count == 0)
            {
                return;
            }



            // Copies the news gamertags into a local list. The loop after it collects the non-null
            // friends whose gamertag differs from the first news gamertag.
            List<string> TempGamertagsLeft = new List<string>();
            for (int i = 0; i < NewsGamertags2p0.Count; i++)
            {
                TempGamertagsLeft.Add(NewsGamertags2p0[i]);
            }

            List<FriendGamer> TempAllFriends = new List<FriendGamer>();
            for (int i = 0; i < AllFriends.Count; i++)
            {
                if (AllFriends[i] != null)
                {

                    // Indexing [0] needs NewsGamertags2p0 to be non-empty, which holds once
                    // Startup has run.
                    if (AllFriends[i].Gamertag == TempGamertagsLeft[0])//filter 2p0gamertags
                    {
                        continue;
                    }

                    TempAllFriends.Add(AllFriends[i]);
                }
            }

            if (AllFriends.Count == 0)
            {
                return;
            }


            // StartingIndex is the position in AllFriends of the next unsent friend, and each
            // batch holds at most 100 recipients.
            bool AllFriendsAreSent = false;
            int StartingIndex = 0;
            

            FriendGamer[] FriendArray;

            // With up to 100 friends the whole collection is copied in one go and no further
            // batches follow. Otherwise friends 0 to 99 go first and StartingIndex moves to 100.
            if (AllFriends.Count <= 100 + StartingIndex)
            {
                FriendArray = new FriendGamer[AllFriends.Count];
                AllFriends.CopyTo(FriendArray, StartingIndex);
                AllFriendsAreSent = true;



            }
            else
            {
                FriendArray = new FriendGamer[100];
                for (int i = StartingIndex; i < StartingIndex + 100; i++)
                {
                    FriendArray[i] = AllFriends[i];
                }

                StartingIndex = 100;

            }
            // Exceptions from the compose call are swallowed, so the later batches below are still
            // scheduled.
            try
            {
                Guide.ShowComposeMessage(g_EngineSettings.ControllingPlayer, in_Message, FriendArray);
            }
            catch
            {
                    //ignore broken addresses
            }




            if (AllFriendsAreSent == true)//if all friends are sent
            {
                return;
            }



            // Each call schedules the next batch of up to 100 and returns true once that batch
            // reaches the last friend. These four calls plus the first batch therefore cover at
            // most 500 friends. With 250 friends, the first batch is 0-99, the first call sends
            // 100-199 and returns false, and the second sends 200-249 and returns true.
            if (DelayedMessage100Friends(in_Message, ref StartingIndex, AllFriends))
            {
                return;
            }
            if (DelayedMessage100Friends(in_Message, ref StartingIndex, AllFriends))
            {
                return;
            }

            if (DelayedMessage100Friends(in_Message, ref StartingIndex, AllFriends))
            {
                return;
            }


            if (DelayedMessage100Friends(in_Message, ref StartingIndex, AllFriends))
            {
                return;
            }

        }

        /// <summary>
        /// Builds the batch starting at StartingIndex and schedules its compose message on a game
        /// timer. When the rest fits in 100, it takes everything left and returns true without
        /// moving StartingIndex. Otherwise it takes exactly 100 and advances StartingIndex by 100
        /// through the ref parameter.
        /// </summary>
        private static bool DelayedMessage100Friends(string in_Message, ref int StartingIndex, FriendCollection AllFriends)
        {
            FriendGamer[] FriendArray;
            bool AllFriendsAreSent = false;

            if (AllFriends.Count <= 100 + StartingIndex)
            {
                FriendArray = new FriendGamer[AllFriends.Count - StartingIndex];
                for (int i = StartingIndex; i < AllFriends.Count; i++)
                {
                    FriendArray[i - StartingIndex] = AllFriends[i];
                }
                AllFriendsAreSent = true;
            }
            else
            {
                FriendArray = new FriendGamer[100];
                for (int i = StartingIndex; i < StartingIndex + 100; i++)//eg: StartingIndex=100 i=100, index0
                {
                    FriendArray[i - StartingIndex] = AllFriends[i];
                }


                StartingIndex += 100;

            }
            // The delay is StartingIndex / 10, using the index after it has been advanced, so
            // batch 100-199 is scheduled at 20 and batch 200-299 at 30. The lambda captures
            // FriendArray and sends it when the timer fires.
            PeldezaGame.GET.GameTimers.Create(StartingIndex / 10.0f, false, in_Timer =>
            {

                Guide.ShowComposeMessage(g_EngineSettings.ControllingPlayer, in_Message, FriendArray);

            });
            return AllFriendsAreSent;
        }

        public static void MessageToAllFreinds()
        {
            
            string Message = string.Empty;
            // The random index picks one of the canned messages in the switch below; the default
            // branch holds one more message.
            int RandMessage = PeldezaMath.Rand.Next(0, 8);

            switch (RandMessage)
            {
                case 0:
                    Message += "Avatar Miner Paintball is a Block-Game that mixes up the very best of COD and Halo!\n";//1.4
                    Message += "Make custom maps, add moon gravity, slow down time and fight in 15 Maps with 10 weapons with 24 players!\nIt's 80 points!";
                    break;
                case 1:
                    Message += "Have you tried Avatar Miner Paintball yet?\nIt's on the Indie store, and got an update to v1.5, and it's like";
                    Message += " Mine Craft mixed with Halo and COD, with a map editor but only 80 points!";
                    break;
                case 2:
                    Message += "Avatar Miner Paintball is a 80 ms point First Person Shooter, with Maps that pay tribute to Halo, COD, Counterstrike and other legendary shooters!\n";
                    Message += "Build and share custom maps in the most powerful Block Engine that just got updated to v1.3!";
                    break;
                case 3:
                    Message += "Hey man, Avatar Miner Paintball got updated again. You should play it right now, since it's best with lots of people and it's really cheap.";
                    break;
                case 4:
                    Message += "M2AF: v1.5 of Avatar Miner Paintball is now out on XBLIG. You should jump in with me and play some. It only costs 80 points right now.";
                    break;
                case 5:
                    Message += "M2AF: Avatar Miner Paintball just got updated to v1.5. If you have not tried it, search for Avatar Miner Paintball. It's an awesome shooter.";
                    break;
                case 6:
                    Message += "Can you please give Avatar Miner Paintball a try for me?\nI think it's really good and want even more people to play it. Spread the word, it's only 80 points!";
                    break;
                case 7:
                    Message += "Avatar Miner Paintball is a Block-Game that mixes up the very best of COD and Halo!\n";//1.5
                    Message += "Make custom maps, add moon gravity, slow down time and fight in 15 Maps with 10 weapons with 24 players!\nIt just got an update!";
                    break;
                default:
                    Message += "Avatar Miner Paintball v1.5! It's a shooter like Halo, but a Block-World game like Mine Craft\n";
                    Message += "It has 10 weapons, 15 maps and a level editor, got ANOTHER patch..\n";
                    Message += "It's lots of fun, and keeps getting better!";
                    break;
            }

            // Unlike the overload above, this sends to the whole friend collection in one call,
            // with no batching, Live check or exception handling. Only a missing gamer stops it.
            SignedInGamer CurrentGamer = Gamer.SignedInGamers[g_EngineSettings.ControllingPlayer];
            if (CurrentGamer == null)
            {
                return;
            }
            Guide.ShowComposeMessage(g_EngineSettings.ControllingPlayer, Message, CurrentGamer.GetFriends());


        }

        public static void SendEmail(string subject, string in_Body, string in_Recipient)
        {
        }


        public static void SendSMS(string body)
        {
        }
    }
}
