// The home part's jobs, through the start's joining: Home (its opening and the tutorial's closing dialogue, the
// footer, presents, missions, friends, the area map's spot talk, the SNS, the options) and Menu (items, profile,
// titles, background, transfer password, help, back to the title); then the rules they rest on (an unknown friend
// code, a refused transfer password, an item used on full stamina).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using EngineStandIn;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class HomeTests
    {
        // A returning phone at its tutorial step taps the title: loginAPI, then Home.
        static void AtHome(int tutorial = 7) { LogIn(tutorial, "Home"); }

        /// <summary>
        /// Taps a button and then blocks until the named scene loads. It gives up after 30 seconds
        /// of host time.
        /// </summary>
        static void Go(string button, string scene)
        {
            Tap(button);
            // The failure message names the scene that was actually reached, so a wrong route
            // shows up directly in the test output.
            Assert.True(Host.RunUntil(() => Launcher.SceneName == scene, 30f), button + " led to " + Launcher.SceneName);
            // The extra wait lets the new scene finish its start-up calls before the next tap or
            // look.
            Launcher.Wait(3f);
        }

        // Menu from Home's footer; the server's player changed first (the header and lists read it on the way).
        static void AtMenu(Action<Server.Player> change = null)
        {
            AtHome();
            // The change is made between login and the Menu load, so Menu's header and item list
            // read the edited player.
            change?.Invoke(Account());
            Go("MenuButton", "Menu");
        }

        // The n-th button of that name on the screen (look's order) that comes before the text.
        static string Before(string button, string text)
        {
            var lines = Launcher.Look().Split('\n');
            // The index of the first screen line that holds the text marks the cut-off; every
            // earlier line is searched for the button.
            var end = Array.FindIndex(lines, l => l.Contains(text));
            Assert.True(end >= 0, text + " is not on the screen");
            // Only exact "button X" lines count, once trailing spaces are trimmed, so a line
            // marked "(not interactable)" is skipped. The count minus one gives the zero-based
            // index of the last such button above the text: with three matching buttons above the
            // title, the result is "MissionButton#2".
            return button + "#" + (lines.Take(end).Count(l => l.TrimEnd() == "button " + button) - 1);
        }

        // Another player, logged in on the server stand-in by its own loginAPI call.
        static Server.Player Other(string name)
        {
            var api = Launcher.RunningServer.Api;
            // A fresh GUID as the device id makes each call log in a separate new player, and the
            // name rides in the params JSON.
            var answer = api.Call("loginAPI", new NameValueCollection { ["did"] = "other-" + Guid.NewGuid().ToString("N"), ["params"] = "{\"playerName\":\"" + name + "\"}" });
            var uid = System.Text.Json.Nodes.JsonNode.Parse(answer)["uid"].ToString();
            return api.Player(uid);
        }

        [Fact]
        public void HomeOpensWithTheRankBannersBonusAndNoticesAndItsFooterLeadsToEachScene()
        {
            AtHome();
            var screen = Launcher.Look();
            // The value 1000 is the starting figure that the present test later sees rise to 1200.
            Assert.Contains("text Money2: 1000", screen);                       // the rank header from playerAPI
            Assert.Contains("text NormalBonusCharaName:", screen);              // the login bonus of the day
            // The exact match counts only interactable banner buttons. The fourth of them, #3, is
            // the notice's banner used below.
            Assert.Equal(4, screen.Split('\n').Count(l => l.TrimEnd() == "button Banner(Clone)"));   // the event's, the open scout titles' and the notice's
            // The day's bonus received, the period's bonus comes next.
            Tap("NormalLoginButton");
            // Each dialogue step is a tap, a short wait and the voice choice's OK, then a longer
            // wait for the next window to open.
            Launcher.Wait(1f);
            Tap("SelectVoice/OK");
            Launcher.Wait(3f);
            Assert.Contains("text CountDownDate: 01/01 ～ 12/31", Launcher.Look());
            // Then the notices, once after the title.
            Tap("OnClickEndButton");
            Launcher.Wait(1f);
            Tap("SelectVoice/OK");
            Launcher.Wait(3f);
            Assert.Contains("text Title: サーバーの代わり", Launcher.Look());
            Tap("NoticeClose");
            Launcher.Wait(1f);
            // A notice's banner opens the notices.
            Tap("Banner(Clone)#3");
            Launcher.Wait(2f);
            Assert.Contains("button NoticeClose", Launcher.Look());
            Tap("NoticeClose");
            Launcher.Wait(1f);
            // A banner of the scout's title leads there.
            ScoutSceneManager.actual_tab_id = 0;
            Go("Banner(Clone)#0", "Scout");
            // The value is compared exactly as the scout scene stores it after arriving from the
            // banner.
            Assert.Equal(100002, ScoutSceneManager.actual_tab_id);
            Go("HomeButton", "Home");

            // Story is visited last and never left, so its tutorial flag is set beforehand to keep
            // that tutorial out of the way.
            PlayerPrefs.SetInt("StorySelect_tutorial", 11);                    // the story screen's own tutorial seen
            // Each footer button goes to its scene and comes straight back through HomeButton, so
            // the next footer button is tapped from Home again.
            foreach (var to in new[] { ("StudioButton", "Studio"), ("NewDormButton", "NewDorm"), ("ScoutButton", "Scout"), ("MenuButton", "Menu") })
            {
                Go(to.Item1, to.Item2);
                Go("HomeButton", "Home");
            }
            Go("StoryButton", "Story");
        }

        [Fact]
        public void TheHomeCharacterSaysALine()
        {
            AtHome();
            // Card data for the favourite unit is needed before Home can pick a character line to
            // show.
            CheatCardsThenHome();                                               // the favourite unit's cards
            Assert.Contains("text CharaMessageText: ", Launcher.Look());
        }

        [Fact]
        public void TheTutorialsLastStepAtHomeEndsWithTheTeachersDialogue()
        {
            // Tutorial step 6 makes Home play the teacher's closing dialogue instead of its normal
            // opening.
            AtHome(6);
            Assert.Contains("ひどい講師", Launcher.Look());
            // Launcher.Tap reports whether the button was there, so the loop stops as soon as the
            // dialogue's cursor disappears, or after 40 taps.
            for (int i = 0; i < 40 && Launcher.Tap("black_cur"); i++) Launcher.Wait(0.5f);
            // Finishing the dialogue must store the next step, 7, which is the value AtHome uses
            // by default.
            Assert.Equal(7, PlayerPrefs.GetInt("tutorial"));
            Assert.DoesNotContain("button black_cur", Launcher.Look());
        }

        [Fact]
        public void ThePresentsAreListedReceivedAllAtOnceAndThenInTheHistory()
        {
            AtHome();
            Tap("PresentButton");
            Launcher.Wait(3f);
            // Four presents wait in a new account's box.
            Assert.Contains("text PresentCountText1: 4", Launcher.Look());
            Assert.Contains("text ItemName: クラウンスター × 100", Launcher.Look());

            Tap("ButtonPresents");
            Launcher.Wait(3f);
            Assert.Contains("プレゼントを全て受け取りました！", Launcher.Look());
            // Every present on the server must now carry a received mark, not only the ones on the
            // first page.
            Assert.All(Account().Presents, p => Assert.False(string.IsNullOrEmpty(p.Received)));
            // The header rose from 1000 to 1200, so the four presents together gave 200 pieces.
            Assert.Contains("text Money2: 1200", Launcher.Look());             // the pieces in the rank header
            // With nothing left to receive, the receive-all button stays on screen but disabled.
            Assert.Contains("button ButtonPresents (not interactable)", Launcher.Look());

            Tap("OK");
            Launcher.Wait(1f);
            Assert.DoesNotContain("プレゼントを全て受け取りました！", Launcher.Look());
            Tap("ButtonHistory");
            Launcher.Wait(3f);
            // The history lists one end-date line for each of the four received presents.
            Assert.Equal(4, Launcher.Look().Split('\n').Count(l => l.StartsWith("text ItemEndDate:")));
        }

        // The box emptied, then a new present: the reopened box lists it.
        [Fact]
        public void APresentThatComesAfterTheBoxWasEmptiedIsListed()
        {
            AtHome();
            Tap("PresentButton");
            Launcher.Wait(3f);
            Tap("ButtonPresents");
            Launcher.Wait(3f);
            Tap("OK");
            Launcher.Wait(1f);
            // The box is closed before the new present is added, so the second open has to fetch
            // the list again.
            Tap("PresentClose");
            Launcher.Wait(1f);

            Server.Rules.AddPresentGroup(Account(), 2, null, DateTime.Now);   // a rank up's ten crown stars
            Tap("PresentButton");
            Launcher.Wait(3f);
            Assert.Contains("text ItemName: クラウンスター × 10", Launcher.Look());
        }

        // No notice open yet: the notices' type tabs show an empty list.
        [Fact]
        public void WithNoNoticeOpenTheNoticesTypeTabsShowAnEmptyList()
        {
            // The server clock is static and shared, so its current value is kept and restored in
            // the finally block even if a step throws.
            var clock = Server.Api.Clock;
            var thrown = new List<string>();
            // Only exceptions logged from the notice list's controller are collected; any other
            // log line is ignored.
            Action<string, string> log = (level, text) => { if (level == "Exception" && text.Contains("NotificationListCtrl")) thrown.Add(text); };
            try
            {
                // The clock is fixed before login so that the notices fetched at Home are judged
                // against that moment.
                Server.Api.Clock = () => new DateTime(2019, 12, 31, 12, 0, 0);
                AtHome();
                // The handler is attached only around the notice taps and detached in finally, so
                // the static event keeps no handler for later tests.
                Debug.Logged += log;
                Tap("NewsButton");
                Launcher.Wait(2f);
                Tap("Tab1");
                Launcher.Wait(1f);
            }
            finally
            {
                Debug.Logged -= log;
                Server.Api.Clock = clock;
            }
            Assert.Empty(thrown);
            // No title line on the tab means the list rendered empty rather than showing stale
            // notices.
            Assert.DoesNotContain("text Title: ", Launcher.Look());
        }

        [Fact]
        public void AFriendsIpGiftRaisesTheIpByWhatThePopupSays()
        {
            AtHome();
            var friend = Other("なかま");
            var me = Account();
            // Both sides get status 3, the same value the friend-request test uses for accepted
            // friends.
            me.Friends[friend.FriendId] = new Server.FriendLink { Status = 3 };
            friend.Friends[me.FriendId] = new Server.FriendLink { Status = 3 };
            // The sender's gauge is emptied because a gift sent on a full gauge is refused, as
            // NoGiftIsSentWhileTheStaminaIsFull shows.
            friend.G1.Value = 0;
            // The friend's gift goes straight through the API, so it lands in this player's
            // present box as an IP gift.
            Launcher.RunningServer.Api.Call("friendGiftAPI", new NameValueCollection { ["uid"] = friend.Uid, ["params"] = "{\"friendIdList\":[\"" + me.FriendId + "\"]}" });
            // Starting at 10 makes the expected popup read 10 → 15 after the gift's 5.
            me.G1.Value = 10;
            Go("HomeButton", "Home");                                           // the rank header reads the stamina

            Tap("PresentButton");
            Launcher.Wait(3f);
            // The second tab of the present box lists the IP gifts.
            Tap("ButtonNotSelect2");
            Launcher.Wait(2f);
            Tap("ButtonIPs");
            Launcher.Wait(3f);
            Assert.Contains("text Text: IPが5回復しました！ IP 10 → 15", Launcher.Look());
            // The server's value must match the popup's arithmetic: 10 + 5 = 15.
            Assert.Equal(15, me.G1.Value);
        }

        // The beginner missions (8 their all-clear, 9 to 17 the nine tiles) received but those given.
        static void BeginnerReceived(Server.Player p, int from, int to)
        {
            // Range takes a count, so to - from + 1 makes both ends inclusive. For 9 to 16 that
            // gives eight ids and leaves 17 as the only open tile.
            foreach (var id in Enumerable.Range(from, to - from + 1)) p.MissionsReceived[id] = "all";
        }

        [Fact]
        public void ABeginnerMissionsTitleIsAnnouncedAtHomeAndSetInMenu()
        {
            AtHome();
            Tap("MissionButton");
            Launcher.Wait(3f);
            // Nine of the beginner tiles are still open on a fresh account.
            Assert.Contains("text RemainingMission: 9", Launcher.Look());      // a new account's are the beginner missions
            // The balance is read before receiving, so the reward can be checked as an exact
            // difference.
            int rare = Account().Money2;
            // The receive button of the login row is the last MissionButton above that row's
            // title.
            Tap(Before("MissionButton", "text MissionTitle: ログインする"));
            Launcher.Wait(5f);
            // Receiving this mission also grants title 3 on the server.
            Assert.Contains(3, Account().Titles);
            Assert.Equal(rare + 10, Account().Money2);                          // with its reward
            Tap("AwardOK");
            Launcher.Wait(1f);
            Tap("MissionClose");
            Launcher.Wait(1f);

            Go("HomeButton", "Home");                                           // homeAPI tells the new title
            // Home announces the new title with its reward, shown as the currency name plus a
            // coloured count.
            Assert.Contains("text AwardName: " + IFCode.Money2 + " <color=#FF5191FF>10個</color>", Launcher.Look());
            Tap("Background/OK");
            Launcher.Wait(1f);
            Go("MenuButton", "Menu");
            Tap("ProfileMenu");
            Launcher.Wait(2f);
            Tap("TitleButton");
            Launcher.Wait(2f);
            // Title buttons are indexed in screen order; #2 is the one that shows the reward
            // checked below.
            Tap("_titleButonPrefab(Clone)#2");
            Launcher.Wait(1f);
            Assert.Contains("text _rewardText: " + IFCode.Money2 + " <color=#FF5191FF>10個</color>", Launcher.Look());
            Tap("TitleSet");
            Launcher.Wait(2f);
            // Setting the title stores it as the player's current title on the server.
            Assert.Equal(3, Account().Title);
        }

        [Fact]
        public void TheLastBeginnerMissionReceivedPlaysTheirAllClearsCard()
        {
            AtHome();
            var me = Account();
            // Tiles 9 to 16 are marked received, so only tile 17 remains before the all-clear.
            BeginnerReceived(me, 9, 16);
            // The counter under this key reaching 10 makes the remaining tile achievable at once.
            me.Counters["10:all"] = 10;                                         // ten acts: the last one achieved
            Tap("MissionButton");
            Launcher.Wait(3f);
            Assert.Contains("text RemainingMission: 1", Launcher.Look());
            Tap(Before("MissionButton", "text MissionTitle: レッスンで10回演技する"));
            Launcher.Wait(5f);
            Tap("AwardOK");
            // Closing the award after the last tile leaves Home for the card effect scene rather
            // than going back to the mission list.
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "GachaEffect", 30f), "at " + Launcher.SceneName);
            // The effect scene must have been told to show exactly this one card.
            Assert.Equal(1004, GachaEffectSceneManager.singleCard);
            Launcher.Wait(2f);
            // Up to 80 screen taps skip through the effect; the loop ends as soon as the scene
            // changes.
            for (int i = 0; i < 80 && Launcher.SceneName == "GachaEffect"; i++) Launcher.TapScreen();
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Home", 30f), "at " + Launcher.SceneName);
            Launcher.Wait(3f);
            // The card shown in the effect is also recorded as obtained on the server.
            Assert.Contains(1004, me.Obtained);
            Assert.Contains("text Title: ビギナーミッションをすべてクリアする", Launcher.Look());
        }

        [Fact]
        public void ABeginnerMissionsDetailOpensFromItsTileAndItsChallengeLeadsToItsScene()
        {
            AtHome();
            Tap("MissionButton");
            Launcher.Wait(3f);
            // The challenge button belongs to the detail panel, so its absence shows the panel
            // starts closed.
            Assert.DoesNotContain("button ChallengeButton", Launcher.Look());   // the detail closed until a tile opens it
            // The detail button is the last one above the tile's title, picked the same way as the
            // receive buttons.
            Tap(Before("DetailButton", "text MissionTitle: ストーリーを1話読む"));
            Launcher.Wait(2f);
            Assert.Contains("text Detail: ストーリーを1話読む", Launcher.Look());
            Tap("ChallengeButton");
            // The challenge button of the story tile leads to the Story scene.
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Story", 30f), "at " + Launcher.SceneName);
        }

        [Fact]
        public void AMissionsRewardIsReceivedAndAnotherMissionsChallengeLeadsToItsScene()
        {
            AtHome();
            // Marking ids 8 to 17 clears the whole beginner set, all-clear included, so the daily
            // missions show instead.
            BeginnerReceived(Account(), 8, 17);                                // the beginner missions cleared: the daily ones show
            Tap("MissionButton");
            Launcher.Wait(3f);
            Assert.Contains("text ProgressText: 1 / 1", Launcher.Look());       // the day's login

            Tap(Before("MissionButton", "text MissionTitle: ログインする"));
            Launcher.Wait(3f);
            // The login mission's id is recorded as received on the server.
            Assert.True(Account().MissionsReceived.ContainsKey(3));

            Tap("AwardOK");
            Launcher.Wait(1f);
            // A mission that is not yet achieved shows a challenge button in the same place, and
            // it leads to its scene.
            Tap(Before("MissionButton", "text MissionTitle: ストーリーを1話読む"));
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Story", 30f), "at " + Launcher.SceneName);
        }

        [Fact]
        public void AFriendIsFoundByCodeAndAskedAndAFriendGetsAGift()
        {
            AtHome();
            // This player is not linked to anyone and serves as the target of the code search.
            var other = Other("となり");
            var friend = Other("なかま");
            var me = Account();
            // Friends already (both links as an accepted request leaves them, set in the server's state), and IP spent.
            me.Friends[friend.FriendId] = new Server.FriendLink { Status = 3 };
            friend.Friends[me.FriendId] = new Server.FriendLink { Status = 3 };
            // The gauge is lowered below full because a full gauge refuses gifts.
            me.G1.Value = 10;
            Go("HomeButton", "Home");                                           // the rank header reads the stamina

            Tap("FriendButton");
            Launcher.Wait(3f);
            Assert.Contains("なかま", Launcher.Look());
            // Send-to-all asks for confirmation first, so its small window's OK does the actual
            // send.
            Tap("IPPresentAll");
            Launcher.Wait(1f);
            Tap("WindowSmallOK");
            Launcher.Wait(3f);
            // Exactly one IP gift reaches the friend, and it carries the sender's nickname.
            Assert.Single(friend.Ips);
            Assert.Equal(me.Nickname, friend.Ips[0].FromNickname);

            Tap("Button4/NotSelect");
            Launcher.Wait(2f);
            Tap("Search");
            // The search uses the other player's friend code as it is stored on the server.
            Type("searchID", other.FriendId);
            Tap("SearchFriends/Window/Search");
            Launcher.Wait(3f);
            Assert.Contains("text UserName: となり", Launcher.Look());
            Tap("Approval");
            Launcher.Wait(3f);
            // Asking sets different codes on the two sides: the asker's link gets 1 and the asked
            // player's link gets 2.
            Assert.Equal(1, me.Friends[other.FriendId].Status);
            Assert.Equal(2, other.Friends[me.FriendId].Status);
        }

        [Fact]
        public void AnUnknownFriendCodeOrOneOfAnotherFormIsRefused()
        {
            AtHome();
            Tap("FriendButton");
            Launcher.Wait(3f);
            Tap("Button4/NotSelect");
            Launcher.Wait(2f);
            // Nine digits that no player has: the server refuses it.
            Tap("Search");
            // Nine digits pass the client's format check, so the request goes out to the server,
            // which refuses it.
            Type("searchID", "111111111");
            Tap("SearchFriends/Window/Search");
            Launcher.Wait(3f);
            Assert.Contains("text WindowMiddleTitle: フレンド申請エラー", Launcher.Look());
            // The client's own format message must not appear, which shows this refusal came from
            // the server.
            Assert.DoesNotContain("存在しないIDです。", Launcher.Look());
            Tap("WindowMiddleOK");
            Launcher.Wait(1f);
            // Not nine digits: refused before any call.
            Type("searchID", "12ab");
            Tap("SearchFriends/Window/Search");
            Launcher.Wait(1f);
            Assert.Contains("text WindowMiddleMessage: 存在しないIDです。", Launcher.Look());
            // Neither attempt left any friend link on the server.
            Assert.Empty(Account().Friends);
        }

        [Fact]
        public void NoGiftIsSentWhileTheStaminaIsFull()
        {
            AtHome();
            var friend = Other("なかま");
            var me = Account();
            // No gauge change is made here, so the player's IP is still at its full starting
            // value.
            me.Friends[friend.FriendId] = new Server.FriendLink { Status = 3 };   // friends already, the IP full
            friend.Friends[me.FriendId] = new Server.FriendLink { Status = 3 };
            Tap("FriendButton");
            Launcher.Wait(3f);
            Tap("IPPresentAll");
            Launcher.Wait(1f);
            Assert.Contains("text WindowMiddleTitle: IP送付失敗", Launcher.Look());
            // The failure window appears and the friend's gift list stays empty.
            Assert.Empty(friend.Ips);
        }

        [Fact]
        public void AFriendsProfileShowsOnlyThatFriendsCards()
        {
            AtHome();
            var few = Other("ひとり");
            var many = Other("いつつ");
            // One player gets a single card and the other gets five consecutive ids, so the
            // profile's slots can be told apart.
            Server.Rules.NewCard(few, 1002, DateTime.Now);                      // the favourite unit: one card
            for (int id = 1001; id <= 1005; id++) Server.Rules.NewCard(many, id, DateTime.Now);   // five
            var me = Account();
            foreach (var friend in new[] { few, many })
            {
                me.Friends[friend.FriendId] = new Server.FriendLink { Status = 3 };
                friend.Friends[me.FriendId] = new Server.FriendLink { Status = 3 };
            }
            // The gauge is lowered so the gift sent from the first profile is accepted, which
            // closes that profile.
            me.G1.Value = 10;
            Go("HomeButton", "Home");

            // The five cards' profile, closed by a gift (its popup's OK), then the one card's: only its slot shows. A row's
            // profile button comes after its name.
            Func<string, string> profile = name =>
            {
                var lines = Launcher.Look().Split('\n');
                // Button3 lines above the name are counted without subtracting one, so the result
                // indexes the first Button3 after the name. If one row sits above with its button,
                // the result is "Button3#1".
                return "Button3#" + lines.Take(Array.FindIndex(lines, l => l.Contains("text UserName: " + name))).Count(l => l.TrimEnd() == "button Button3");
            };
            Tap("FriendButton");
            Launcher.Wait(3f);
            Tap(profile("いつつ"));
            Launcher.Wait(3f);
            // The cards' transform is taken once, so the later checks read the same window after
            // it shows the second friend.
            var cards = UnityEngine.Object.FindObjectOfType<FriendWindow>().Characters.transform;
            // The five-card friend fills the fifth slot.
            Assert.True(cards.Find("Card5").gameObject.activeSelf);
            Tap("Button2");
            Launcher.Wait(1f);
            Tap("WindowSmallOK");
            Launcher.Wait(3f);
            // The gift's result popup is closed before the next profile is opened.
            Tap("WindowMiddleOK");
            Launcher.Wait(2f);
            Tap(profile("ひとり"));
            Launcher.Wait(3f);
            Assert.Contains("text UserName: ひとり", Launcher.Look());
            Assert.True(cards.Find("Card1").gameObject.activeSelf);
            // The one-card friend must leave slots 2 to 5 hidden, not still showing the earlier
            // friend's cards.
            for (int i = 2; i <= 5; i++) Assert.False(cards.Find("Card" + i).gameObject.activeSelf, "Card" + i);
        }

        [Fact]
        public void ASpotOfTheAreaMapTellsItsTalkInTheStoryPlayerAndHomeComesBack()
        {
            AtHome();
            Tap("MapButton");
            Launcher.Wait(2f);
            Assert.Contains("学園の外", Launcher.Look());                       // the area talk's tutorial
            // Each tap on the dialogue's cursor advances the tutorial; the loop ends when the
            // cursor disappears, or after 20 taps.
            for (int i = 0; i < 20 && Launcher.Tap("black_cur"); i++) Launcher.Wait(0.5f);
            Launcher.Wait(1f);
            Tap("rigth_butt");                                                   // then its three slides
            Tap("rigth_butt");
            Tap("close_button");
            Launcher.Wait(1f);
            // Finishing the slides stores the spot-talk tutorial as seen, so it does not play
            // again.
            Assert.Equal(1, PlayerPrefs.GetInt("SpotTalk_tutorial"));
            Tap("Spot1");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "StoryV3", 30f));
            Launcher.Wait(3f);
            Assert.Contains("text ChatBox_Message: 中庭は気持ちいいね。", Launcher.Look());
            // Each round taps both the chat box and the information box's enter button, because
            // either may be waiting. The loop stops once the scene changes, or after 30 rounds.
            for (int i = 0; i < 30 && Launcher.SceneName == "StoryV3"; i++) { Launcher.Tap("ChatBox"); Launcher.Tap("InformationBox_EnterButton"); }
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Home", 30f), "at " + Launcher.SceneName);
            Launcher.Wait(3f);
            // Hearing a spot's talk records at least one spot on the server.
            Assert.True(Account().Spots.Count > 0);
        }

        [Fact]
        public void TheSnsListsThePostsAndALikeIsCounted()
        {
            AtHome();
            Tap("TwiineButton");
            Launcher.Wait(3f);
            Assert.Contains("text Content: 今日から新学期！", Launcher.Look());
            Tap("Like1");
            Launcher.Wait(2f);
            // A like stores the post's id in the player's liked list on the server.
            Assert.Contains(1, Account().LikedPosts);
        }

        [Fact]
        public void TheOptionsWindowKeepsTheLightModeWhenItCloses()
        {
            AtHome();
            Tap("OptionButton");
            Launcher.Wait(1f);
            Tap("LowEndToggle");
            Tap("OptionClose");
            // The value is checked right after the close, with no wait, so the close itself must
            // save it.
            Assert.Equal(1, PlayerPrefs.GetInt("low_end"));
        }

        [Fact]
        public void MenusFirstScreenHoldsTheExchangeShopAndItsPurchaseWindowClosed()
        {
            AtMenu();
            Assert.Contains("button ExchangeShopButton", Launcher.Look());
            // The shop's tabs belong to the exchange shop screen, which must stay closed until its
            // button is tapped.
            Assert.DoesNotContain("button _shopTabButton0", Launcher.Look());
            Assert.DoesNotContain("button _purchaseWindowOKButton", Launcher.Look());
        }

        // The purchase window's counts: three lesson notes (100 pieces each) in one shopBuyAPI call; the shop's back leaves it.
        [Fact]
        public void ThreeNotesAreBoughtWithTheCountButtons()
        {
            AtMenu();
            Tap("ExchangeShopButton");
            Launcher.Wait(3f);
            Tap("_productScrollViewContent0/_shopItemPrefab(Clone)/_purchaseButton");
            Launcher.Wait(1f);
            // The taps net to three: +10, -10, +1, +1, -1, +1.
            foreach (var count in new[] { "Plus10", "Minus10", "Plus", "Plus", "Minus", "Plus" }) Tap(count);
            Assert.True(Shows("text _purchaseWindowSelectedNum: 3"));
            Tap("_purchaseWindowOKButton");
            Launcher.Wait(2f);
            // One purchase call records a count of 3 for product 1 on the server.
            Assert.Equal(3, Account().Purchases[1]);
            // Three notes at 100 each cost 300, which leaves 700.
            Assert.Equal(700, Account().Money1);
            Assert.Equal(8, Account().Items[10001]);
            // The shop's remaining count drops by the three just bought.
            Assert.True(Shows("text _remainingText: 残り 7"));
            Tap("CompleteClose");
            Launcher.Wait(1f);
            Tap("ShopBack");
            // Back from the shop hides its tabs again.
            Assert.False(Shows("_shopTabButton0"));
        }

        [Fact]
        public void MenuOpensWithTheItemsAndAnItemRefillsTheStamina()
        {
            // The gauge is set below full because the same drink on a full gauge is refused, as
            // the next test shows.
            AtMenu(p => p.G1.Value = 2);
            Assert.Contains("text _nameText: IPドリンク", Launcher.Look());
            var me = Account();
            Tap(Before("Item(Clone)", "text _nameText: IPドリンク") );
            Launcher.Wait(1f);
            Tap("Use");
            Launcher.Wait(1f);
            Tap("UseOK");
            Launcher.Wait(3f);
            Assert.True(me.G1.Value > 2);
            // Either the item's entry is gone or its count is zero; both mean the only drink was
            // used.
            Assert.False(me.Items.TryGetValue(50001, out var left) && left > 0);
            // The list drops the row once its count reaches zero.
            Assert.DoesNotContain("IPドリンク", Launcher.Look());                // its row gone with the last one
            Tap("CompleteClose");

            // Another item's detail leads where it is used: a lesson note to the dorm.
            Tap(Before("Item(Clone)", "text _nameText: レッスンノート (小)"));
            Launcher.Wait(1f);
            // The detail window's centre button sends a lesson note to the dorm.
            Go("_detailWindowCenterButton", "NewDorm");
        }

        [Fact]
        public void AnItemOnAFullGaugeOpensTheFailureWindowAndIsKept()
        {
            AtMenu();
            Tap(Before("Item(Clone)", "text _nameText: IPドリンク"));
            Launcher.Wait(1f);
            Tap("Use");
            Launcher.Wait(1f);
            Assert.Contains("button FailureClose", Launcher.Look());
            Assert.DoesNotContain("button UseOK", Launcher.Look());
            // Opening the failure window did not spend the drink, so its count stays 1.
            Assert.Equal(1, Account().Items[50001]);
        }

        [Fact]
        public void TheProfilesNicknameIsSavedAndTheTitlesListed()
        {
            // An extra title is added before Menu loads, so the title list shows it.
            AtMenu(p => p.Titles.Add(2));
            Tap("ProfileMenu");
            Launcher.Wait(2f);
            Tap("NickName");
            Launcher.Wait(1f);
            Type("NameInput", "ゆうき");
            Tap("OK");
            Launcher.Wait(3f);
            // The nickname is saved to the server when the dialogue's OK is tapped.
            Assert.Equal("ゆうき", Account().Nickname);
            Tap("TitleButton");
            Launcher.Wait(2f);
            Assert.True(UnityEngine.Object.FindObjectsOfType<ProfileTitleButton>().Length >= 3);    // the kept prefab, then one a title
            Tap("_titleButonPrefab(Clone)#1");
            Launcher.Wait(1f);
            Assert.Contains("text _requirementText: スカウトをした", Launcher.Look());
            Tap("TitleSet");
            Launcher.Wait(2f);
            // The chosen title's id becomes the player's current title.
            Assert.Equal(2, Account().Title);
        }

        [Fact]
        public void TheHomeBackgroundIsChosenAndSaved()
        {
            // A second background is owned before Menu loads, so the chooser lists it at index 1.
            AtMenu(p => p.Backgrounds.Add(2));
            Tap("BackgroundMenu");
            Launcher.Wait(2f);
            Tap("Background(Clone)#1");
            Tap("BackgroundSave");
            Launcher.Wait(1f);
            // The choice is saved on the device's PlayerPrefs, not on the server.
            Assert.Equal(2, PlayerPrefs.GetInt("Home_bgId"));
        }

        [Fact]
        public void ATransferPasswordIsSetAndOneTheRulesRefuseIsNot()
        {
            AtMenu();
            Tap("TransferMenu");
            Launcher.Wait(1f);
            Type("Password", "ab");
            // Two characters leave the OK button disabled, so the tap below changes nothing on the
            // server.
            Assert.Contains("button PasswordOK (not interactable)", Launcher.Look());
            Tap("PasswordOK");
            Launcher.Wait(2f);
            Assert.Equal("", Account().TransferPw);

            // Typing replaces the field's text; eight letters and digits enable OK and are sent.
            Type("Password", "abcd1234");
            Tap("PasswordOK");
            Launcher.Wait(3f);
            Assert.Contains("text txtTransferCompPass: abcd1234", Launcher.Look());
            // The password shown on the completion screen is the one stored on the server.
            Assert.Equal("abcd1234", Account().TransferPw);
        }

        [Fact]
        public void TheHelpOpensItsPageAndTheMenuLeadsBackToTheTitle()
        {
            AtMenu();
            Tap("HelpMenu");
            Launcher.Wait(2f);
            // The help window's web view is pointed at a URL that contains the help path.
            Assert.Contains("/help/", UnityEngine.Object.FindObjectOfType<WebViewObject>().Url);
            Tap("HelpClose");
            Launcher.Wait(1f);
            Go("TitleMenu", "Title");
        }

        [Fact]
        public void AStartWithoutEnoughIpOffersTheRefillAndAnItemRefillsIt()
        {
            AtHome();
            var me = Account();
            // An empty gauge makes any stage start fall short of its IP cost.
            me.G1.Value = 0;
            Go("StudioButton", "Studio");
            Tap("Studio4");
            Tap("Stage1Detail");
            Tap("G1StartBtn");
            Launcher.Wait(2f);
            // Starting without enough IP opens the refill prompt instead of the stage.
            Assert.Contains("text start_win_desc: 必要なIPが不足しています IPを回復しますか？", Launcher.Look());
            Tap("IPAPItem");
            Launcher.Wait(2f);
            // The first item in the refill list is the drink.
            Tap("IPAPItem0");
            Launcher.Wait(2f);
            Assert.Contains("text kaif_item_item_name: IPドリンク", Launcher.Look());
            Tap("IPAPItemUse");
            Launcher.Wait(3f);
            Assert.True(me.G1.Value > 0);
            // The item's count falls to zero, or its entry is gone, once the only drink is used.
            Assert.Equal(0, me.Items.GetValueOrDefault(50001));
            Tap("IPAPEnd");
            Launcher.Wait(2f);
            // Ending the refill returns to the studio screen rather than starting the stage.
            Assert.Equal("Studio", Launcher.SceneName);
        }

        // Crown stars refill the whole gauge at their cost; with fewer stars than the cost, the shortage window opens
        // and nothing is sent: it leads to the crown star shop (its age question first), or closes back to the start.
        [Theory]
        [InlineData(300)]
        [InlineData(5)]
        public void CrownStarsRefillTheIpOnlyWhenThereAreEnough(int stars)
        {
            AtHome();
            var me = Account();
            me.G1.Value = 0;
            // The free stars are set on the server before Home reloads, so the refill window reads
            // the new figure.
            me.FreeMoney3 = stars;
            Go("HomeButton", "Home");                                           // the rank header reads the stars
            Go("StudioButton", "Studio");
            Tap("Studio4");
            Tap("Stage1Detail");
            Tap("G1StartBtn");
            Launcher.Wait(2f);
            Tap("IPAPCrown");
            Launcher.Wait(2f);
            // 300 stars pass the recovery cost and 5 stars fall short of it, so the two data rows
            // take different branches.
            if (stars >= Server.Api.StaminaRecoveryCost)
            {
                Tap("IPAPCrownUse");
                Launcher.Wait(3f);
                // The crown refill takes exactly the cost from the free stars, for example 300
                // minus the cost.
                Assert.Equal(stars - Server.Api.StaminaRecoveryCost, me.FreeMoney3);
                // The crown refill restores the whole gauge, which is 20 here.
                Assert.Equal(20, me.G1.Value);
            }
            else
            {
                // The shortage window shows the balance after the cost, which is negative, and
                // nothing changes on the server.
                Assert.Contains("text fail_crown_remain: -5", Launcher.Look());
                Assert.Equal(0, me.G1.Value);
                Assert.Equal(stars, me.FreeMoney3);
                Tap("IPAPShop");
                Launcher.Wait(2f);
                // The shop asks the age question first; its first button answers it, and the flow
                // returns to the refill window.
                Tap("ageCheckWindow/_activeButtons0");
                Tap("IPAPCrown");
                Launcher.Wait(2f);
                // Closing the shortage window goes back to the start's refill choice, which still
                // offers cancel.
                Tap("IPAPCrownFailClose");
                Launcher.Wait(2f);
                Assert.Contains("button IPAPCancel", Launcher.Look());
                Assert.DoesNotContain("button IPAPCrownFailClose", Launcher.Look());
            }
        }
    }
}
