// The stroll and lesson part's jobs, through the start's joining: the walk (Stroll), the lesson (Improvisation) and
// the producer race's show (Recording).
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class StrollTests
    {
        // A user at Home with cards: made through the title's windows (the title part's job), past the tutorials as the
        // title's developer button marks them and with the download's version (the PlayerPrefs that they write), his
        // cards from the Cheat scene that the developer window opens; then back at Title and logged in. walkTutorials:
        // whether the walk's tutorials count as seen. Returns the uid.
        static string UserAtHome(bool walkTutorials = true)
        {
            var uid = NewUser("ひかり", "1");
            Tap("Dev_button");
            Launcher.Wait(1);
            Tap("SetAllTutorialDone");
            if (!walkTutorials)
                foreach (var key in new[] { "WalkPrepare_tutorial", "Walking1_tutorial", "WalkResult_tutorial" }) PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetInt("download_version", 1);
            PlayerPrefs.Save();

            // The app again, at Title: the Cheat scene logs in as this user and releases the cards.
            CheatCardsThenHome();
            Assert.NotEmpty(Account(uid).Cards);
            return uid;
        }

        // UserAtHome, then the footer's Stroll; returns the user's state on the server.
        static Server.Player AtStroll(bool walkTutorials = true)
        {
            var p = Account(UserAtHome(walkTutorials));
            ToStroll();
            return p;
        }

        static void ToStroll()
        {
            Tap("StrollButton");
            Launcher.Wait(8);
            Assert.Equal("Stroll", Launcher.SceneName);
        }

        // The card uid of the list's tile that shows the card of this number.
        static int CardOf(Server.Player p, int cardId) { return p.Cards.Values.First(c => c.CardId == cardId).Id; }

        [Fact]
        public void StrollOpensWithThePairAndTheSecondCardChangedFromTheListIsPairedOnTheServer()
        {
            var p = AtStroll();
            Assert.Contains("Name: 新田", Launcher.Look());
            Assert.Contains("Name: 結菜", Launcher.Look());
            Assert.Contains("button OKButton (not interactable)", Launcher.Look());   // until a card of the list is chosen

            Tap("Chara2Button");
            // The first card's character (新田) is locked for the second place.
            Assert.Contains("button ListCard4 (not interactable)", Launcher.Look());
            Tap("ListCard1");   // No.1004, 守
            Tap("OKButton");
            Launcher.Wait(2);

            Assert.Equal(CardOf(p, 1004), p.G3Card2);
            Assert.Contains("Name: 守", Launcher.Look());
            Assert.Contains("Text: 新田と守", Launcher.Look());
        }

        [Fact]
        public void AWalkStartsOnTheChosenStageAndItsTimerCountsDown()
        {
            var p = AtStroll();
            Tap("StageButton1");
            Tap("WalkStart");
            Launcher.Wait(10);

            Assert.Equal(1, p.G3Playing);
            Assert.Equal(2, p.G3Stage);
            Assert.Contains("Minute: 59", Launcher.Look());
            Launcher.Wait(60);
            Assert.Contains("Minute: 58", Launcher.Look());
        }

        static void StartWalk(string stageButton)
        {
            Tap(stageButton);
            Tap("WalkStart");
            Launcher.Wait(10);
        }

        [Fact]
        public void AWalkLeftRunningEndsWhenTheUserComesBackAfterItsTimeWithTheResult()
        {
            var p = AtStroll();
            StartWalk("StageButton0");   // 30 minutes
            int money = p.Money1, intimacy = p.Cards[p.G3Card1].Intimacy;
            Tap("HomeButton");
            Launcher.Wait(5);
            Assert.Equal("Home", Launcher.SceneName);
            Assert.Equal(1, p.G3Playing);

            var clock = Server.Api.Clock;
            try
            {
                Server.Api.Clock = () => DateTime.Now.AddMinutes(31);
                ToStroll();
                Launcher.Wait(10);
            }
            finally
            {
                Server.Api.Clock = clock;
            }

            Assert.Equal(0, p.G3Playing);
            Assert.Equal(1, p.Walks);
            Assert.True(p.Money1 >= money + 50);   // the stage's 50-100 pieces, and what the walk found
            Assert.Equal(2, p.Cards[p.G3Card1].Intimacy - intimacy);
            Assert.Contains("PlusCoin: +", Launcher.Look());
            Assert.Contains("PlusExp: +20", Launcher.Look());
            Assert.Equal(3, PlayerPrefs.GetInt("Walking1_tutorial"));
        }

        [Fact]
        public void TheSpeedUpEndsTheWalkForACrownStarA120SecondsLeftAndTooFewStarsOpenTheShortageWindow()
        {
            var p = AtStroll();
            // The first walk's speed-up is the tutorial's, free.
            StartWalk("StageButton0");
            Tap("SpeedUp");
            Tap("SpeedUpOK");
            Launcher.Wait(12);
            Assert.Equal(0, p.G3Playing);
            Assert.Equal(300, p.FreeMoney3);

            // The next one costs a star for each 120 seconds left, rounded up: 15 for the 30 minutes' stage.
            Tap("ResultOK");
            Launcher.Wait(8);
            StartWalk("StageButton0");
            Tap("SpeedUp");
            Launcher.Wait(1);
            Assert.Contains("After: 285", Launcher.Look());
            Tap("SpeedUpOK");
            Launcher.Wait(12);
            Assert.Equal(0, p.G3Playing);
            Assert.Equal(2, p.Walks);
            Assert.Equal(285, p.FreeMoney3);
            Assert.Contains("PlusCoin", Launcher.Look());

            // With fewer stars than that (a player who spent his stars; Home reads them), the walk goes on and the
            // shortage window opens.
            p.FreeMoney3 = 5;
            Tap("ResultOK");
            Launcher.Wait(8);
            Tap("HomeButton");
            Launcher.Wait(5);
            ToStroll();
            StartWalk("StageButton1");
            Tap("SpeedUp");
            Tap("SpeedUpOK");
            Launcher.Wait(2);
            Assert.Equal(1, p.G3Playing);
            Assert.Contains("button GotoShop", Launcher.Look());
        }

        [Fact]
        public void StoppingAWalkEndsItWithoutAResultAndBackAtThePrepareScreen()
        {
            var p = AtStroll();
            StartWalk("StageButton0");
            int money = p.Money1;
            Tap("StopWalk");
            Launcher.Wait(8);

            Assert.Equal("Stroll", Launcher.SceneName);
            Assert.Equal(0, p.G3Playing);
            Assert.Equal(0, p.Walks);
            Assert.Equal(money, p.Money1);
            Assert.Contains("button WalkStart", Launcher.Look());
        }
            // The server's dice, loaded: every roll gives this number (or the highest that the range allows), so that whether
        // a lucky chance occurs (under the stage's 20 %) and a challenge succeeds (under its 50 %) is the same on each run.
        sealed class Dice : System.Random
        {
            readonly int roll;

            public Dice(int roll) { this.roll = roll; }

            public override int Next(int maxValue) { return Math.Min(roll, maxValue - 1); }

            public override int Next(int minValue, int maxValue) { return Math.Max(minValue, Math.Min(roll, maxValue - 1)); }
        }

        // UserAtHome, then Studio's lesson as a user starts it (episode 1's first stage: g1StartAPI), the server rolling
        // the dice given; returns the user's state on the server.
        static Server.Player InLesson(int roll, Action<Server.Player> before = null)
        {
            var p = Account(UserAtHome());
            p.Random = new Dice(roll);
            if (before != null) before(p);
            Tap("StudioButton");
            Launcher.Wait(8);
            Tap("Studio4");
            Tap("Stage1Detail");
            Tap("G1StartBtn");
            Launcher.Wait(15);
            Assert.Equal("Improvisation", Launcher.SceneName);
            return p;
        }

        // The situation shown first, or the one named once picked (a tap on the one picked confirms it: g1ActAPI), and the
        // act played out.
        static void Act(string situation = "prefab_situ(Clone)")
        {
            Tap(situation);
            Launcher.Wait(12);
        }

        // The result: its reward windows closed one by one, then the screen tapped until its footer shows.
        static void ThroughResult()
        {
            Launcher.Wait(20);
            for (int i = 0; i < 5 && Launcher.Tap("m_missionPopUp(Clone)/m_activeButtons0"); i++) Launcher.Wait(4);
            for (int i = 0; i < 5 && !Launcher.Look().Contains("button ResultRetry"); i++)
            {
                Launcher.TapScreen();
                Launcher.Wait(5);
            }
        }

        [Fact]
        public void ALessonIsPlayedActByActToItsResultAndRetried()
        {
            var p = InLesson(99);
            Assert.Contains("remainingCount: 5", Launcher.Look());
            Act();
            Assert.Equal(1, p.G1ActCount);
            Assert.Equal(18, p.G1.Value);
            Assert.Contains("remainingCount: 4", Launcher.Look());
            for (int i = 0; i < 4; i++) Act();

            // The fifth act ends the lesson (g1EndAPI(1)): the result shows the score that the server counted.
            Assert.Equal(0, p.G1Playing);
            var score = p.G1Score;
            Assert.True(score > 0);
            ThroughResult();
            Assert.Contains("txtScore: " + score, Launcher.Look());
            Assert.Contains("m_costOfStamina: 10", Launcher.Look());

            Tap("ResultRetry");
            Launcher.Wait(15);
            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Equal(1, p.G1Playing);
            Assert.Equal(0, p.G1ActCount);
            Assert.Contains("remainingCount: 5", Launcher.Look());
        }

        // The result's reward popups show each reward's own presents (every mission and achievement here gives present
        // group 3: 50 pieces): the three missions achieved, then the five score ranks.
        [Fact]
        public void TheResultsRewardPopupsShowEachRewardsPresents()
        {
            InLesson(99);
            for (int i = 0; i < 5; i++) Act();
            Launcher.Wait(20);
            Assert.Contains("m_title: ミッション達成報酬", Launcher.Look());
            Assert.Equal(new[] { "50", "50", "50" }, Counters());
            Tap("m_missionPopUp(Clone)/m_activeButtons0");
            Launcher.Wait(4);
            Assert.Contains("m_title: スコアランク達成報酬", Launcher.Look());
            Assert.Equal(Enumerable.Repeat("50", 5), Counters());
        }

        static IEnumerable<string> Counters() { return Launcher.Look().Split('\n').Where(l => l.StartsWith("text m_counter: ")).Select(l => l.Substring(16)).ToList(); }

        // Five situations are dealt, each a cast of the program: the fifth, picked and tapped again, plays its act.
        [Fact]
        public void ALessonsFifthSituationPlaysItsAct()
        {
            var p = InLesson(99);
            Tap("prefab_situ(Clone)#4");
            Launcher.Wait(2);
            Act("prefab_situ(Clone)#4");
            Assert.Equal(1, p.G1ActCount);
            Assert.Contains("remainingCount: 4", Launcher.Look());
        }

        [Fact]
        public void TheLessonsFirstScreenHoldsTheWonChancesAndTheRewardsPopupsClosed()
        {
            InLesson(99);
            var screen = Launcher.Look();
            Assert.Contains("button prefab_situ(Clone)", screen);
            Assert.DoesNotContain("btnAcSuccessOK", screen);
            Assert.DoesNotContain("m_activeButtons0", screen);
        }

        // The adlib chance that an act made occur, taken: its button, then the confirmation's OK (g1LuckyAPI).
        static void Challenge(string button)
        {
            Tap(button);
            Launcher.Wait(1);
            Tap("ACConfirmation/OK");
            Launcher.Wait(15);
        }

        [Fact]
        public void TheAdlibChanceIsTakenForPiecesOrCrownStarsOrLetGo()
        {
            // The dice rolled low: each act makes the chance occur, and a challenge for pieces succeeds.
            var p = InLesson(0);
            Act();
            Assert.Equal(1, p.G1Lucky);
            int pieces = p.Money1;
            Challenge("ChallengeNormal");   // 1: 10 pieces paid, 100 won
            Assert.Equal(0, p.G1Lucky);
            Assert.Equal(pieces - 10 + 100, p.Money1);
            Assert.Contains("<color=#FF5191FF>ピース</color>を獲得しました！", Launcher.Look());
            Tap("_activeButtons0");
            Launcher.Wait(5);

            Act();
            pieces = p.Money1;
            Tap("ChallengeCrystal");
            Launcher.Wait(1);
            Assert.Contains("_modifableText3: 295", Launcher.Look());
            Tap("ACConfirmation/OK");      // 2: 5 crown stars paid, always won
            Launcher.Wait(15);
            Assert.Equal(295, p.FreeMoney3);
            Assert.Equal(pieces + 100, p.Money1);
            Tap("_activeButtons0");
            Launcher.Wait(5);

            Act();
            pieces = p.Money1;
            Tap("NotChallenge");           // 0: let go, nothing paid or won
            Launcher.Wait(10);
            Assert.Equal(0, p.G1Lucky);
            Assert.Equal(pieces, p.Money1);
            Assert.Equal(295, p.FreeMoney3);
            Assert.Equal(3, p.G1ActCount);
            Assert.Contains("remainingCount: 2", Launcher.Look());
            Assert.Contains("button prefab_situ(Clone)", Launcher.Look());
        }

        [Fact]
        public void AutoModeWithThePiecesCheckOnTakesTheChanceItself()
        {
            // The dice rolled low: the first act makes the chance (for pieces) occur, and it succeeds. The menu's check
            // for pieces, off at first, tapped on.
            var p = InLesson(0);
            Tap("MenuButton");
            Launcher.Wait(1);
            Tap("autoAcChecks0");
            Assert.Equal(1, PlayerPrefs.GetInt("Piece"));
            Tap("MenuClose");
            Tap("autoBtn");
            Assert.True(EngineStandIn.Host.RunUntil(() => p.G1Lucky == 1, 30));
            int pieces = p.Money1;
            Assert.True(EngineStandIn.Host.RunUntil(() => p.Money1 == pieces - 10 + 100, 30));   // 10 pieces paid, 100 won
        }

        [Fact]
        public void AFailedChallengeCostsItsPiecesAndGivesItsConsolationAndTooFewStarsLeadToTheShop()
        {
            // Two crown stars, fewer than the crystal challenge's five.
            var p = InLesson(0, user => user.FreeMoney3 = 2);
            Act();
            Tap("ChallengeCrystal");
            Launcher.Wait(1);
            Assert.Contains("_modifableText0: <color=#FF5191FF>クラウンスター</color>が不足しています！", Launcher.Look());
            Tap("ACConfirmation/OK");
            Launcher.Wait(3);
            // The confirmation's OK leads to the crown star shop (its age question first); the chance stays.
            Assert.Contains("text free_crown_view: 2", Launcher.Look());
            Tap("ageCheckWindow/_activeButtons0");
            Assert.Equal(1, p.G1Lucky);
            Assert.Equal(2, p.FreeMoney3);

            // For pieces, with the dice now rolling high: the 10 pieces paid, the challenge failed, its consolation won.
            p.Random = new Dice(99);
            int pieces = p.Money1, notes = p.Items.GetValueOrDefault(10001);
            Challenge("ChallengeNormal");
            Assert.Equal(0, p.G1Lucky);
            Assert.Equal(pieces - 10, p.Money1);
            Assert.Equal(notes + 1, p.Items[10001]);
            Assert.Contains("m_itemName: <color=#FF5191FF>レッスンノート(小)</color>", Launcher.Look());
            Tap("m_failScreen/m_activeButtons0");
            Launcher.Wait(5);
            Assert.Contains("button prefab_situ(Clone)", Launcher.Look());
        }

        [Fact]
        public void AutoModePlaysTheActsItselfOneByOneAndIsKeptForTheNextLesson()
        {
            var p = InLesson(99);
            Tap("autoBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("Impro_isAudoMode"));
            Launcher.Wait(20);
            Assert.True(p.G1ActCount >= 2, "acts: " + p.G1ActCount);

            Tap("autoBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("Impro_isAudoMode"));
            Launcher.Wait(10);
            var acts = p.G1ActCount;
            Launcher.Wait(20);
            Assert.Equal(acts, p.G1ActCount);

            // On again to the lesson's end; the next lesson (retried) reads it and plays itself, each act sent once, after
            // the one before it has played out: as the third is sent, the screen shows two played.
            Tap("autoBtn");
            Assert.True(EngineStandIn.Host.RunUntil(() => p.G1Playing == 0, 60));
            ThroughResult();
            Tap("ResultRetry");
            Assert.True(EngineStandIn.Host.RunUntil(() => p.G1ActCount == 3, 60), "acts: " + p.G1ActCount);
            Assert.Contains("remainingCount: 3", Launcher.Look());
        }

        [Fact]
        public void AnActThatRanksThePlayerUpShowsTheRankUpWindowWhichATapClosesAndTheLessonGoesOn()
        {
            // Five rank exp short of rank 2 (100): the first act's five rank the player up.
            var p = InLesson(99, user => user.RankExp = 95);
            Act();
            Assert.Contains("num_text: 2", Launcher.Look());
            Assert.Contains("ip_new_text: 21", Launcher.Look());
            Tap("CloseWindow");
            Launcher.Wait(2);
            Assert.DoesNotContain("num_text", Launcher.Look());
            Launcher.Wait(10);
            Assert.Contains("remainingCount: 4", Launcher.Look());
            Act();
            Assert.Equal(2, p.G1ActCount);
        }

        [Fact]
        public void TheMenuShowsTheStagePausesAutoModeAndLeadsBackToStudio()
        {
            var p = InLesson(99);
            Tap("autoBtn");
            Tap("MenuButton");
            Launcher.Wait(1);
            Assert.Contains("txtHostName: 新田", Launcher.Look());
            Assert.Contains("luckyRate: 20%", Launcher.Look());
            Assert.Contains("m_stadioText: はじまりの季節", Launcher.Look());
            var acts = p.G1ActCount;
            Launcher.Wait(20);
            Assert.Equal(acts, p.G1ActCount);

            Tap("MenuClose");
            Assert.True(EngineStandIn.Host.RunUntil(() => p.G1ActCount > acts, 20));

            ToStudioByTheMenu();
            Assert.Equal(1, p.G1Playing);
        }

        // The lesson's menu, then its way back to Studio (the lesson left unfinished).
        static void ToStudioByTheMenu()
        {
            Tap("MenuButton");
            Launcher.Wait(1);
            Tap("MenuStudio");
            Launcher.Wait(10);
            Assert.Equal("Studio", Launcher.SceneName);
        }

        [Fact]
        public void ALessonLeftUnfinishedIsResumedFromItsPlaceOrGivenUp()
        {
            var p = InLesson(99);
            Act();
            // Back in Studio, whose tutorial the developer window marked seen; the lesson's place asks to go on.
            ToStudioByTheMenu();
            Assert.Equal(1, PlayerPrefs.GetInt("Studio_tutorial"));
            Tap("Studio4");
            Tap("ReStartImpro");
            Launcher.Wait(15);
            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Contains("remainingCount: 4", Launcher.Look());

            // Given up: the confirmation, the act's drop that it keeps, then the end (g1EndAPI(0)); the place lists its
            // stages again.
            ToStudioByTheMenu();
            Tap("Studio4");
            Tap("GiveUpImpro");
            Tap("DropConfirm");
            Tap("StopImpro");
            Launcher.Wait(2);
            Assert.Equal(0, p.G1Playing);
            Tap("Studio4");
            Assert.Contains("button Stage1Detail", Launcher.Look());
        }

        [Fact]
        public void TooLittleStaminaForTheNextActWaitsForTheRecoveryWindowAndARefillGoesOn()
        {
            // Three of stamina: the lesson starts (an act takes 2), the first act leaves 1.
            var p = InLesson(99, user => { user.G1.Value = 3; user.G1.Since = DateTime.Now; });
            Act();
            Assert.Equal(1, p.G1.Value);
            Assert.Contains("start_win_desc: 必要なIPが不足しています", Launcher.Look());

            // The lesson waits for the window: a situation tapped is not played.
            Tap("prefab_situ(Clone)");
            Tap("prefab_situ(Clone)");
            Launcher.Wait(10);
            Assert.Equal(1, p.G1ActCount);
            Assert.Contains("remainingCount: 4", Launcher.Look());
            Assert.Contains("start_win_desc: 必要なIPが不足しています", Launcher.Look());

            // Refilled by the new user's IP drink, the window closes and the lesson goes on: the situation picked while it
            // waited is played.
            Tap("IPAPItem");
            Launcher.Wait(2);
            Tap("IPAPItem0");
            Launcher.Wait(2);
            Tap("IPAPItemUse");
            Launcher.Wait(3);
            Tap("IPAPEnd");
            Launcher.Wait(2);
            Assert.True(p.G1.Value > 1);
            Launcher.Wait(12);
            Assert.Equal(2, p.G1ActCount);
        }

        // UserAtHome with a producer race running (as a lesson of the event's stage makes one occur; set on the server, as
        // the cards part's test of the deck does), the deposit's hurdle given; then Studio's race deck and its start
        // (g4StartAPI), which opens Recording. Returns the user's state on the server.
        static Server.Player AtRecording(int hurdle)
        {
            var p = Account(UserAtHome());
            p.PuReType = 1;
            p.PuReLevel = 1;
            p.PuReHurdle = hurdle;
            p.PuReEnd = DateTime.Now.AddHours(1);
            Tap("StudioButton");
            Launcher.Wait(8);
            Tap("PuReButton");
            Tap("PuReStartButton");
            Launcher.Wait(3);
            Assert.Equal("Recording", Launcher.SceneName);
            return p;
        }

        [Fact]
        public void TheShowPlaysToItsResultAndATapLeadsBackToStudio()
        {
            // The party's deposit (8100 at 1 AP) passes the hurdle: the race is won, 50 event points and the party's 50 % bonus.
            var p = AtRecording(1000);
            Assert.Equal(0, p.PuReType);
            Assert.Equal(75, p.TotalEventPoint);

            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("m_mainHukidashiText:"), 30));
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("m_total: 75 個"), 120));
            Launcher.Wait(10);
            Launcher.TapScreen();
            Launcher.Wait(5);
            Assert.Equal("Studio", Launcher.SceneName);
        }

        // The emotion mark that a guest judged bad by the stamps shows: it drops 20 while shown, and is back in its place
        // when it hides.
        static Transform Shock() { return UnityEngine.Object.FindObjectOfType<PuReController>().transform.root.GetComponentsInChildren<Transform>(true).First(t => t.name == "m_shock"); }

        [Fact]
        public void TheStampsJudgeEachAnswerMoreBadThanGoodAsBad()
        {
            AtRecording(1000);
            var shock = Shock();
            // The first answer: three bad stamps and one good.
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("button m_badButton\n"), 60));
            Tap("m_badButton");
            Tap("m_goodButton");
            Tap("m_badButton");
            Tap("m_badButton");
            Assert.True(EngineStandIn.Host.RunUntil(() => shock.gameObject.activeSelf && shock.localPosition.y < 0f, 10));
            Assert.True(EngineStandIn.Host.RunUntil(() => !shock.gameObject.activeSelf, 10));
            Assert.Equal(0f, shock.localPosition.y);

            // The next ones: none (a tie counts as good), then more good than bad; the mark is not shown again.
            bool shown = false;
            Func<Func<bool>, Func<bool>> watching = until => () => { shown |= shock.gameObject.activeSelf; return until(); };
            Assert.True(EngineStandIn.Host.RunUntil(watching(() => !Shows("button m_badButton\n")), 10));
            Assert.True(EngineStandIn.Host.RunUntil(watching(() => Shows("button m_badButton\n")), 60));
            Tap("m_goodButton");
            Tap("m_goodButton");
            Tap("m_badButton");
            Assert.True(EngineStandIn.Host.RunUntil(watching(() => Shows("m_total:")), 120));
            Assert.False(shown);
            Assert.Equal(0f, shock.localPosition.y);
        }

        [Fact]
        public void TheMenuPausesTheShowUntilATapAndSkipsToTheResult()
        {
            AtRecording(1000);
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("m_mainHukidashiText:"), 30));
            Tap("ShowMenu");
            Launcher.Wait(1);
            Tap("m_pause");
            Launcher.Wait(1);
            Assert.Equal(0f, Time.timeScale);
            var screen = Launcher.Look();
            Launcher.Wait(10);
            Assert.Equal(screen, Launcher.Look());
            Launcher.TapScreen();
            Assert.Equal(1f, Time.timeScale);

            Tap("ShowMenu");
            Launcher.Wait(1);
            Tap("m_skip");
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("m_total: 75 個"), 8));
        }

        [Fact]
        public void AShowShortOfTheHurdleFailsAndItsPopupLeadsToTheDeck()
        {
            var p = AtRecording(100000);
            Assert.Equal(1, p.PuReType);
            Assert.Equal(8100, p.PuReDeposit);
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("button ToDeck"), 120));
            Tap("ToDeck");
            Launcher.Wait(5);
            Assert.Equal("Studio", Launcher.SceneName);
            // Studio opens on the race's deck (ToPuReDeck, read and cleared there): the race's time left and the deck's total.
            Assert.Contains("text MtextP:", Launcher.Look());
            Assert.Contains("text TotalText:", Launcher.Look());
            Assert.Equal(0, PlayerPrefs.GetInt("ToPuReDeck"));
            Assert.Equal(0, p.TotalEventPoint);
        }

        // UserAtHome, then the lesson of the event's studio (its stage 20001, whose every act makes a producer race occur),
        // the dice rolling high (no adlib chance); after its first act, the race's offer (PureImpro) is up.
        static Server.Player RaceOfferedInAnEventsLesson()
        {
            var p = Account(UserAtHome());
            p.Random = new Dice(99);
            Tap("StudioButton");
            Launcher.Wait(8);
            Tap("EventButton");
            Launcher.Wait(2);
            Tap("Stage1Detail");
            Tap("G1StartBtn");
            Launcher.Wait(15);
            Assert.Equal(20001, p.G1Stage);
            Act();
            Assert.Equal(1, p.PuReType);
            Assert.Contains("m_speechText: ラジオ出演の依頼が来た", Launcher.Look());
            return p;
        }

        [Fact]
        public void ARaceOfferedInALessonIsCancelledAndTheLessonGoesOn()
        {
            var p = RaceOfferedInAnEventsLesson();
            Tap("m_cancel");
            Launcher.Wait(2);
            Tap("m_popupOK");       // g4StartAPI(0)
            Launcher.Wait(10);
            Assert.Equal(0, p.PuReType);
            Assert.Equal(0, p.TotalEventPoint);
            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Equal(1, p.G1Playing);
            Assert.Contains("button prefab_situ(Clone)", Launcher.Look());
        }

        // The race's offer estimates the show's points at the AP chosen (1 AP at first) and shows what they fall short of the
        // race's hurdle (10000); the show (g4StartAPI) deposits just that.
        [Fact]
        public void ARaceTakenFromALessonAtOneAPFallsShortByWhatItsOfferShowedAndTheLessonGoesOn()
        {
            var p = RaceOfferedInAnEventsLesson();
            Assert.Contains("m_successLine: 1900　pt", Launcher.Look());
            Assert.Contains("m_successPer: 81%", Launcher.Look());
            Tap("m_go");
            Launcher.Wait(5);
            Assert.Equal("Recording", Launcher.SceneName);
            Assert.Equal(p.PuReHurdle - 1900, p.PuReDeposit);
            Assert.Equal(1, p.PuReType);
            Assert.Equal(0, p.TotalEventPoint);
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("button Back"), 120));
            Tap("Back");
            Launcher.Wait(15);
            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Contains("remainingCount: 4", Launcher.Look());
        }

        [Fact]
        public void ARaceTakenFromALessonAtTwoAPIsWonAndATapLeadsBackToTheLesson()
        {
            var p = RaceOfferedInAnEventsLesson();
            Tap("m_multiplier1");
            Assert.Contains("m_successLine: 0　pt", Launcher.Look());
            Assert.Contains("m_successPer: 100%", Launcher.Look());
            Tap("m_go");            // g4StartAPI(2): the party's deposit passes the race's hurdle
            Launcher.Wait(5);
            Assert.Equal("Recording", Launcher.SceneName);
            Assert.Equal(0, p.PuReType);
            // Twice the race's 50 event points, and the party's 50 % bonus: the event's first reward (at 100) is won.
            Assert.Equal(150, p.TotalEventPoint);
            Assert.True(EngineStandIn.Host.RunUntil(() => Shows("m_total: 150 個"), 120));
            Launcher.Wait(10);
            Tap("m_missionPopUp(Clone)/m_activeButtons0");   // the reward's popup
            Launcher.Wait(3);
            Launcher.TapScreen();
            Launcher.Wait(15);
            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Equal(1, p.G1ActCount);
            Assert.Contains("remainingCount: 4", Launcher.Look());
        }
    }
}
