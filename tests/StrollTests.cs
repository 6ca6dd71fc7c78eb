// The stroll and lesson part's jobs, through the start's joining: the walk (Stroll), the lesson (Improvisation) and
// the producer race's show (Recording).
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("game")]
    public class StrollTests
    {
        static Server.Player Account(string uid) { return Launcher.RunningServer.Api.Player(uid); }

        static void Tap(string name) { Assert.True(Launcher.Tap(name), name + " is not on the screen"); }

        static void Type(string field, string text) { Assert.True(Launcher.TypeInto(field, text), field + " is not on the screen"); }

        // A user at Home with cards: made through the title's windows (the title part's job), past the tutorials as the
        // title's developer button marks them and with the download's version (the PlayerPrefs that they write), his
        // cards from the Cheat scene that the developer window opens; then back at Title and logged in. walkTutorials:
        // whether the walk's tutorials count as seen. Returns the uid.
        static string UserAtHome(bool walkTutorials = true)
        {
            Phone.BootNew("SplashScreen");
            Launcher.Wait(2);
            Tap("tap_to_start");
            Tap("AcceptDownload");
            Launcher.Wait(1);
            Tap("AcceptKiyaku");
            Launcher.Wait(1);
            Type("game_username", "ひかり");
            Type("month_input", "4");
            Type("day_input", "1");
            Tap("new_user_appact_button");
            Launcher.Wait(1);
            Tap("ConfirmNewUser");
            Launcher.Wait(2);
            var uid = PlayerPrefs.GetString("UID");
            Tap("Dev_button");
            Launcher.Wait(1);
            Tap("SetAllTutorialDone");
            if (!walkTutorials)
                foreach (var key in new[] { "WalkPrepare_tutorial", "Walking1_tutorial", "WalkResult_tutorial" }) PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetInt("download_version", 1);
            PlayerPrefs.Save();

            // The app again, at Title: the Cheat scene logs in as this user and releases the cards.
            Launcher.Boot("Title");
            Tap("Dev_button");
            Launcher.Wait(1);
            Tap("Click_DebugButton_Cheat");
            Launcher.Wait(3);
            Tap("CheatCard");
            Launcher.Wait(3);
            Tap("BackToTitle");
            Launcher.Wait(2);
            Tap("tap_to_start");
            Launcher.Wait(5);
            Assert.Equal("Home", Launcher.SceneName);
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
    }
}
