// The audition part's jobs, through the start's joining: an audition from Studio (its five matches, the result, back
// to Studio), too little stamina, the resume or give-up from Home, the event top and the rival and deck tutorials.
using System;
using System.Collections.Generic;
using EngineStandIn;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class AuditionTests
    {
        static void WaitFor(string line, float seconds = 60) { Assert.True(Host.RunUntil(() => Shows(line), seconds), line + " never showed"); }

        // A player past the tutorial, in Studio. The PlayerPrefs that the tutorial's end and Download leave (a device id,
        // tutorial 7, the resources' version; the tutorials named seen), then a real loginAPI from Title's tap (the
        // server makes the user); the cards from the development Cheat scene (every card, the first in each unit);
        // Home's footer. before: what happens to the player meanwhile (the server's state), before Studio loads.
        string InStudio(Action<Server.Player> before = null, params string[] seen)
        {
            Phone.BootNew("Title");
            PlayerPrefs.SetString("DID", Guid.NewGuid().ToString("N"));
            PlayerPrefs.SetInt("tutorial", 7);
            PlayerPrefs.SetInt("download_version", 1);
            foreach (var key in seen) PlayerPrefs.SetInt(key, key == "Audition_Tutorial" ? 2 : 1);
            Tap("tap_to_start");
            Launcher.Wait(5);
            var uid = PlayerPrefs.GetString("UID");
            CheatCardsThenHome();
            before?.Invoke(Account(uid));
            Tap("StudioButton");
            Launcher.Wait(5);
            Assert.Equal("Studio", Launcher.SceneName);
            return uid;
        }

        // Studio's audition: the place of episode 1, a rival (the first), start.
        static void StartAudition(int rival = 1)
        {
            Tap("Audition4");   // episode 1
            Launcher.Wait(3);
            Tap("Rival" + rival);
            Launcher.Wait(2);
            Tap("AuditionStart");
            Launcher.Wait(3);
        }

        [Fact]
        public void AnAuditionFromStudioPlaysItsFiveMatchesThenTheResultAndGoesBackToStudio()
        {
            var uid = InStudio(null, "Rival_tutorial", "Audition_Tutorial", "Deck_tutorial");
            var p = Account(uid);
            int money = p.Money1, stamina = p.G2.Value;
            var thrown = new List<string>();
            Action<string, string> log = (level, text) => { if (level == "Exception") thrown.Add(text); };
            Debug.Logged += log;
            StartAudition();
            Assert.Equal("Audition", Launcher.SceneName);
            Assert.Equal(1, p.G2Playing);

            // The first match: each side's card; its skip cuts the cards' lines short and the match window goes on, through
            // its up/down and check point, to the totals (7 s either way: the lines here have no length).
            WaitFor("text txtOurCardCharaName: [");
            Tap("skipBtn");
            WaitFor("text ourTotalTxt: ", 10);
            // The option window's arrow opens its panel (the arrow is off while it is open); the panel's arrow closes it.
            Tap("dispChangeBtn");
            Assert.True(Shows("button dispChangeBtn (not interactable)"));
            Tap("closeArrow");
            Launcher.Wait(2);
            Assert.False(Shows("button dispChangeBtn (not interactable)"));

            // The result (g2EndAPI(1)): the pieces gained, then the unit and class points; each page waits for a tap.
            WaitFor("button skipBtn_Member", 120);
            Assert.Equal(0, p.G2Playing);
            Assert.True(Shows("text txtGetPiece: +" + (p.Money1 - money)));
            Tap("skipBtn_Member");
            WaitFor("button skipBtn_Result2");
            Tap("skipBtn_Result2");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Studio", 20));
            Debug.Logged -= log;
            Assert.Empty(thrown);   // the opening and closing effects, each window and the result ran through
            Assert.True(p.Money1 > money);
            Assert.True(p.LeaguePoint > 0);
            Assert.Equal(stamina - 1, p.G2.Value);

            // The result left only its rival: Studio asks for the three again, and the next audition's panel lists them.
            Launcher.Wait(5);
            Tap("Audition4");
            Launcher.Wait(2);
            Assert.True(Shows("text NickName2: 慎のライバル"));
        }

        // A tutorial: the teacher's lines (a tap on the curtain each), then the slides (the right arrow, then close).
        static void ReadTutorial(int lines, int slides)
        {
            for (int i = 0; i < lines; i++)
            {
                Tap("black_cur");
                Launcher.Wait(1);
            }
            for (int i = 1; i < slides; i++)
            {
                Tap("rigth_butt");
                Launcher.Wait(1);
            }
            Tap("close_button");
            Launcher.Wait(1);
        }

        [Fact]
        public void AMatchLostToAStrongerRivalEndsTheWinStreakAndTheResultCountsEachMatch()
        {
            // Seven matches won in a row before (the server's state).
            var uid = InStudio(p => p.G2Wins = 7, "Rival_tutorial", "Audition_Tutorial", "Deck_tutorial");
            var account = Account(uid);
            int points = account.LeaguePoint;
            StartAudition(3);
            WaitFor("text txtOurCardCharaName: [");
            Assert.True(Shows("text txtSeriesWinCount: 7\n"));

            // The server's verdicts (our card's total against theirs): a win adds one to the streak, a loss ends it.
            int streak = 7, wins = 0;
            foreach (var match in account.G2Matches)
            {
                streak = match[1] == 1 ? streak + 1 : 0;
                wins += match[1];
            }
            Assert.InRange(wins, 1, 4);
            WaitFor("button skipBtn_Member", 120);
            Assert.True(Shows("text txtSeriesWinCount: " + streak + "\n"));
            Tap("skipBtn_Member");
            WaitFor("button skipBtn_Result2");
            Assert.Equal(streak > 0, Shows("text txtSeriesCount: " + streak + "\n"));
            Assert.True(Shows("text txtUpClassExp: +" + (account.LeaguePoint - points) + "\n"));
            Assert.Equal(points + wins * 10 + (5 - wins) * 2, account.LeaguePoint);

            // The server keeps the streak as it ended, and the next audition goes on from it.
            Assert.Equal(streak, account.G2Wins);
            Tap("skipBtn_Result2");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Studio", 20));
            Launcher.Wait(5);
            StartAudition();
            WaitFor("text txtOurCardCharaName: [");
            Assert.True(Shows("text txtSeriesWinCount: " + streak + "\n"));
        }

        // The tutorials open until the line "until" shows: each teacher's line, each slide, a tap. Returns the taps.
        static int ReadTutorialsUntil(string until)
        {
            int taps = 0;
            for (; taps < 60 && !Shows(until); taps++)
            {
                Assert.True(Host.RunUntil(() => Shows(until) || Shows("button black_cur") || Shows("button rigth_butt") || Shows("button close_button"), 30), until + " never showed");
                if (Shows(until)) break;
                Tap(Shows("button black_cur") ? "black_cur" : Shows("button rigth_butt") ? "rigth_butt" : "close_button");
                Launcher.Wait(1);
            }
            return taps;
        }

        [Fact]
        public void TheFirstAuditionTeachesItsStartBeforeTheMatchesAndItsResultBeforeTheLastTap()
        {
            InStudio(null, "Rival_tutorial", "Deck_tutorial");
            StartAudition();
            // The start's tutorial: seen once it has begun (a scene left meanwhile does not show it again).
            WaitFor("text serifu_text: どーしたー、いよいよ始まるな");
            Assert.Equal(1, PlayerPrefs.GetInt("Audition_Tutorial"));
            Assert.False(Shows("text txtOurCardCharaName: ["));
            Assert.True(ReadTutorialsUntil("text txtOurCardCharaName: [") >= 2 + 6);   // two lines, six slides

            // The result's tutorial comes after the unit and class points, before their tap.
            WaitFor("button skipBtn_Member", 120);
            Tap("skipBtn_Member");
            WaitFor("button black_cur");
            Assert.Equal(2, PlayerPrefs.GetInt("Audition_Tutorial"));
            Assert.False(Shows("button skipBtn_Result2"));
            Assert.True(ReadTutorialsUntil("button skipBtn_Result2") > 5);
        }

        [Fact]
        public void TheRivalAndDeckTutorialsShowOnTheFirstVisitOfTheirPanels()
        {
            InStudio(null, "Audition_Tutorial");
            // The audition's rival panel: thirteen lines, five slides; then the panel is the user's.
            Tap("Audition4");
            Launcher.Wait(1);
            Assert.True(Shows("text serifu_text: ついに来たな、特待生！"));
            Assert.Equal(0, PlayerPrefs.GetInt("Rival_tutorial", -1));
            ReadTutorial(13, 5);
            Assert.Equal(1, PlayerPrefs.GetInt("Rival_tutorial"));
            Assert.False(Shows("button black_cur"));

            // The lesson's stage list (a studio's place): eight lines, two slides.
            Launcher.Boot("Title");
            Tap("tap_to_start");
            Launcher.Wait(5);
            Tap("StudioButton");
            Launcher.Wait(5);
            Tap("Studio4");
            Launcher.Wait(1);
            Assert.True(Shows("text serifu_text: 偉いな、 早速"));
            ReadTutorial(8, 2);
            Assert.Equal(1, PlayerPrefs.GetInt("Deck_tutorial"));
            Assert.True(Shows("button Stage1Detail"));
        }

        [Fact]
        public void WithTooLittleStaminaStudioShowsTheLackWindowAndNoAuditionStarts()
        {
            // The day's five auditions played (the server's state): no stamina when Studio loads.
            var uid = InStudio(p => { p.G2.Value = 0; p.G2.Since = DateTime.Now; }, "Rival_tutorial", "Audition_Tutorial", "Deck_tutorial");
            StartAudition();

            Assert.Equal("Studio", Launcher.SceneName);
            Assert.True(Shows("text start_win_desc: 必要なAPが不足しています"));
            Assert.Equal(0, Account(uid).G2Playing);
            Assert.Equal(0, Account(uid).G2.Value);
        }

        [Fact]
        public void ALeagueClosedBeforeTheStartSaysSoAndGoesHomeWithNoAuditionPlayed()
        {
            var uid = InStudio(null, "Rival_tutorial", "Audition_Tutorial", "Deck_tutorial");
            var p = Account(uid);
            int stamina = p.G2.Value;
            Tap("Audition4");
            Launcher.Wait(3);
            Tap("Rival1");
            Launcher.Wait(2);
            // Meanwhile the player's league moved on (the server's state): g2StartAPI answers it closed.
            p.G2League = 2;
            Tap("AuditionStart");
            WaitFor("は終了しました");
            Assert.Equal("Audition", Launcher.SceneName);
            Assert.False(Shows("text txtOurCardCharaName: ["));
            Tap("buttons0");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Home", 20));
            Assert.Equal(new[] { 0, stamina }, new[] { p.G2Playing, p.G2.Value });
        }

        // The phone opened again: Title's tap, Home.
        static void ReopenToHome()
        {
            Launcher.Boot("Title");
            Tap("tap_to_start");
            Launcher.Wait(5);
            Assert.Equal("Home", Launcher.SceneName);
        }

        [Fact]
        public void AnUnfinishedAuditionIsResumedFromHomeOrGivenUp()
        {
            var uid = InStudio(null, "Rival_tutorial", "Audition_Tutorial", "Deck_tutorial");
            var p = Account(uid);
            StartAudition();
            WaitFor("text txtOurCardCharaName: [");
            int stamina = p.G2.Value;

            // Closed in the first match; Home asks. Going on settles it (g2EndAPI(2)) without a new start: the result.
            ReopenToHome();
            Assert.Equal(1, p.G2Playing);
            Tap("GoToAudition");
            Launcher.Wait(3);
            Assert.Equal("Audition", Launcher.SceneName);
            WaitFor("button skipBtn_Member");
            Assert.Equal(0, p.G2Playing);
            Assert.True(p.LeaguePoint > 0);
            Assert.Equal(stamina, p.G2.Value);
            Tap("skipBtn_Member");
            WaitFor("button skipBtn_Result2");
            Tap("skipBtn_Result2");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Studio", 20));

            // Another, closed again; given up (g2EndAPI(0)): no points, no pieces, nothing to go on with.
            StartAudition();
            WaitFor("text txtOurCardCharaName: [");
            int points = p.LeaguePoint, money = p.Money1;
            ReopenToHome();
            Tap("GoToStopAudition");
            Launcher.Wait(1);
            Tap("StopAudition");
            Launcher.Wait(2);
            Assert.Equal(0, p.G2Playing);
            Assert.Equal(new[] { points, money }, new[] { p.LeaguePoint, p.Money1 });
            Assert.False(Shows("button GoToAudition"));
            Assert.Equal("Home", Launcher.SceneName);
        }
    }
}
