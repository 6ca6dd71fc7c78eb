// The story part's jobs, through the start's joining: the Story scene (its tabs, lists and tutorial), a story of each
// kind started into the story player, the player itself (lines, choice, log, skip, the read reward, the way back), the
// prologues' tutorial steps, and the Story_PrologueX mock.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class StoryTests
    {
        // A new user at the title: terms, names and birthday, then loginAPI makes the user on the server.
        static void NewUser()
        {
            Tap("tap_to_start");
            Launcher.Wait(1);
            Launcher.Tap("AcceptDownload");     // only a phone without a tutorial step asks
            Launcher.Wait(1);
            Tap("AcceptKiyaku");
            Launcher.Wait(1);
            GiveNames("ひかり", "3");
            Launcher.Wait(3);
        }

        // A user past the tutorial at Home: the title's developer window sets every tutorial done (SetAllTutorialDone)
        // and a new user logs in; with allCards, the Cheat scene's card button gives every card (cheatCardAPI); then the
        // resources are downloaded (the title's update dialog).
        static void NewUserAtHome(bool allCards = false)
        {
            Phone.BootNew("SplashScreen");
            Launcher.Wait(2);
            Tap("Dev_button");
            Launcher.Wait(1);
            Tap("SetAllTutorialDone");
            NewUser();
            if (allCards)
            {
                Tap("Click_DebugButton_Cheat");
                Launcher.Wait(5);
                Tap("CheatCard");
                Launcher.Wait(3);
            }
            Tap("buttons0");
            Launcher.Wait(20);
            Assert.Equal("Home", Launcher.SceneName);
        }

        // What a scene change button does (the footer's SceneChangeCtrl): LoadSceneDataManager.LoadScene.
        static void LoadScene(string scene, float seconds = 10)
        {
            var manager = Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().FullName == "Data.LoadSceneDataManager");
            manager.GetType().GetMethod("LoadScene").Invoke(manager, new object[] { scene });
            Launcher.Wait(seconds);
            Assert.Equal(scene, Launcher.SceneName);
        }

        // Taps each button in turn, as the screens it opens load.
        static void Open(params string[] buttons)
        {
            foreach (var b in buttons)
            {
                Tap(b);
                Launcher.Wait(3);
            }
        }

        // The story player's skip (from its menu), confirmed: the end of the story.
        static void Skip()
        {
            Tap("MenuBox_Button_MenuBack");
            Tap("MenuBox_Button_Skip");
            Tap("InformationBox_EnterButton");
            Launcher.Wait(3);
        }

        static void Read(string story, string voice = "VoiceOn")
        {
            Tap(story);
            Launcher.Wait(1);
            Tap(voice);
            Launcher.Wait(10);
            Assert.Equal("StoryV3", Launcher.SceneName);
        }

        // The story player's character slots in use (S3StoryV3Manager.Objects.Characters).
        static IEnumerable<object> SlotsInUse()
        {
            var manager = Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().FullName == "Story.S3StoryV3Manager");
            var objects = manager.GetType().GetField("Objects").GetValue(manager);
            var slots = (System.Collections.IEnumerable)objects.GetType().GetField("Characters").GetValue(objects);
            return slots.Cast<object>().Where(u => (int)u.GetType().GetField("Flag_Used").GetValue(u) == 1);
        }

        // Their characters' names.
        static string[] CharactersShown()
        {
            return SlotsInUse().Select(u => (string)u.GetType().GetField("CharaNameID").GetValue(u)).ToArray();
        }

        // Whether each one's body picture is on the screen (its image's object active).
        static bool[] BodiesShown()
        {
            return SlotsInUse().Select(u => ((ImageController)u.GetType().GetField("Chara_Image_Body").GetValue(u)).img.gameObject.activeInHierarchy).ToArray();
        }

        static void TapThrough(string name, int times)
        {
            for (int i = 0; i < times; i++) Tap(name);
        }

        [Fact]
        public void TheStoryScreenOpensItsTabsWithTheScenarioListAndTheFirstVisitRunsTheTutorial()
        {
            NewUserAtHome();
            PlayerPrefs.DeleteKey("StorySelect_tutorial");      // never seen the story screen
            LoadScene("Story");

            var screen = Launcher.Look();
            Assert.Contains("button MainStoryButton", screen);
            Assert.Contains("button OffRecordStoryButton", screen);
            // The teacher's dialogue, the six slides, then his advice; the unit stories' guide is shown last.
            Assert.Contains("ここはストーリーの宝庫だ", screen);
            TapThrough("black_cur", 3);
            Launcher.Wait(1);
            TapThrough("rigth_butt", 5);
            Tap("close_button");
            Launcher.Wait(1);
            Assert.Contains("一つ大事なことを言い忘れた", Launcher.Look());
            TapThrough("black_cur", 6);
            Launcher.Wait(1);
            Assert.NotNull(GameObject.Find("Tutorial1"));
            Assert.Equal(0, PlayerPrefs.GetInt("StorySelect_tutorial", -1));
            Assert.False(Shows("button HomeButton"));      // the footer is hidden during the tutorial

            // The guide over the unit tab opens the unit screen (whose back button the step holds) and the unit step (2).
            Tap("StorySelectTutorial2");
            Launcher.Wait(3);
            Assert.Contains("どのユニットから", Launcher.Look());
            Assert.Contains("button Back (not interactable)", Launcher.Look());
            Assert.Equal(2, PlayerPrefs.GetInt("StorySelect_tutorial"));
            TapThrough("black_cur", 8);
            Open("Unit1");
            Read("Story1", "VoiceOff");
            Skip();
            // The end of the unit story moves the step to 4; back at the story screen, the unit rank lines, then the end.
            Assert.Equal(4, PlayerPrefs.GetInt("StorySelect_tutorial"));
            Tap("InformationBox_EnterButton");
            Launcher.Wait(10);
            Assert.Contains("ユニスト読了", Launcher.Look());
            TapThrough("black_cur", 7);
            Launcher.Wait(1);
            Assert.Equal(11, PlayerPrefs.GetInt("StorySelect_tutorial"));
            LoadScene("Home");
            LoadScene("Story");
            Assert.DoesNotContain("serifu_text", Launcher.Look());
        }

        [Fact]
        public void AStoryTutorialLeftAtTheSlidesShowsTheLastTwoThenEnds()
        {
            NewUserAtHome();
            // A step left at 1: only the last two slides, then it ends.
            PlayerPrefs.SetInt("StorySelect_tutorial", 1);
            LoadScene("Home");
            LoadScene("Story");
            Assert.Equal(10, PlayerPrefs.GetInt("StorySelect_tutorial"));
            Tap("rigth_butt");
            Tap("close_button");
            Launcher.Wait(1);
            Assert.Equal(11, PlayerPrefs.GetInt("StorySelect_tutorial"));
        }

        [Fact]
        public void EachStoryScreensBackButtonGoesBackAndTheFooterLeavesTheStoryScene()
        {
            NewUserAtHome();
            LoadScene("Story");
            Open("MainStoryButton", "Back");
            Assert.True(Shows("button MainStoryButton"));
            // A unit's list goes back to the units, the units to the tabs.
            Open("UnitStoryButton", "Unit1", "Back");
            Assert.True(Shows("button Unit1"));
            Assert.False(Shows("text StoryName"));
            Open("Back", "EventStoryButton", "EventButton", "Back");
            Assert.True(Shows("button EventButton"));
            Open("Back");
            Assert.True(Shows("button UnitStoryButton"));
            Tap("HomeButton");
            Launcher.Wait(10);
            Assert.Equal("Home", Launcher.SceneName);
        }

        // The title's developer window opens the story player's test box: a name typed in plays that test story from the
        // server (then back to the title); the local one looks for a file on the machine.
        [Fact]
        public void TheStoryPlayersTestBoxPlaysATestStoryFromTheServerAndReportsAMissingLocalOne()
        {
            Phone.BootNew("SplashScreen");
            Launcher.Wait(2);
            foreach (var button in new[] { "ClickGotoStorySceneV3_Online", "ClickGotoStorySceneV3_Local" })
            {
                Tap("Dev_button");
                Tap(button);
                Launcher.Wait(5);
                Assert.Equal("StoryV3", Launcher.SceneName);
                Type("TestLoadBox_Input", "test_story");
                Tap("TestLoadBox_EnterButton");
                Launcher.Wait(5);
                if (button.EndsWith("Local")) break;
                Assert.Contains("text ChatBox_Message: テストストーリーの台詞です。", Launcher.Look());
                Tap("ChatBox");
                Launcher.Wait(5);
                Assert.Equal("Title", Launcher.SceneName);
            }
            Assert.Contains("指定したファイルが見つからない", Launcher.Look());
        }

        [Fact]
        public void AMainStoryStartsInTheStoryPlayerAndTheStoryScreenComesBackToItsList()
        {
            NewUserAtHome();
            LoadScene("Story");
            Open("MainStoryButton");
            var list = Launcher.Look();
            Assert.Contains("text StoryName: 第1話 入学", list);
            Assert.Contains("button Story2 (not interactable)", list);   // locked until the first is read
            Read("Story1");
            Assert.Contains("text ChatBox_Message: 第1話のはじまり。", Launcher.Look());

            Skip();
            Tap("InformationBox_EnterButton");
            Launcher.Wait(10);
            // Back to the main story's list (the story read is resumed), where the second story is open now.
            Assert.Equal("Story", Launcher.SceneName);
            var back = Launcher.Look();
            Assert.Contains("text StoryName: 第2話 出会い", back);
            Assert.Contains("button Story2", back);
            Assert.DoesNotContain("button Story2 (not interactable)", back);
        }

        [Fact]
        public void UnitEventAndOffRecordStoriesStartTheirOwnPages()
        {
            NewUserAtHome(allCards: true);
            // A unit's story (without voice) and an event's; coming back, the story screen opens that list again
            // (the last story resumed).
            foreach (var kind in new[] { new[] { "UnitStoryButton", "Unit1", "VoiceOff", "ユニット結成だ。", "ユニット第1話" },
                new[] { "EventStoryButton", "EventButton", "VoiceOn", "星空イベント開幕！", "イベント第1話" } })
            {
                LoadScene("Home");
                LoadScene("Story");
                Open(kind[0], kind[1]);
                Read("Story1", kind[2]);
                Assert.Contains(kind[3], Launcher.Look());
                LoadScene("Story");
                Assert.Contains("text StoryName: " + kind[4], Launcher.Look());
            }

            LoadScene("Home");
            LoadScene("Story");
            Open("OffRecordStoryButton", "Chara4");
            Assert.Contains("text Readable: 解放  1 / 1", Launcher.Look());
            Tap("CardPrefabs(Clone)");
            Launcher.Wait(2);
            Assert.Contains("text StoryName: 星空の約束", Launcher.Look());
            Tap("Readable");
            Launcher.Wait(1);
            Tap("VoiceOn");
            Launcher.Wait(10);
            Assert.Equal("StoryV3", Launcher.SceneName);
            Assert.Contains("星空を見に行こう。", Launcher.Look());
        }

        // A character's cards opened a second time: a sort button's tap plays its sound once (SetSort runs once).
        [Fact]
        public void TheOffRecordCardsSortOncePerTapAfterTheScreenReopens()
        {
            NewUserAtHome();
            LoadScene("Story");
            Open("OffRecordStoryButton", "Chara4", "Back", "Chara4");
            var audio = AudioSystem.AudioManager.Instance;
            var plays = typeof(AudioSystem.AudioManager).GetField("playCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            int before = (int)plays.GetValue(audio);
            Tap("Sort4");
            Assert.Equal(before + 1, (int)plays.GetValue(audio));
        }

        [Fact]
        public void TheStoryPlayerShowsTheLinesTheChoiceTheLogAndTheSettingsThenGivesTheReadReward()
        {
            NewUserAtHome();
            int stars = Account().FreeMoney3;
            LoadScene("Story");
            Open("MainStoryButton");
            Read("Story1");
            Assert.Contains("text ChatBox_Title: 新田", Launcher.Look());
            // The character and the music that the first lines bring on.
            Assert.Equal(new[] { "arata" }, CharactersShown());
            Assert.Equal(new[] { true }, BodiesShown());
            Assert.NotNull(GameObject.Find("Music_Slot_BGM").GetComponent<AudioSource>().clip);

            // A choice, and the line of the branch chosen.
            Tap("ChatBox");
            Launcher.Wait(2);
            Assert.Contains("text Select_1_Text: 部活に行く", Launcher.Look());
            Tap("Select_1");
            Launcher.Wait(2);
            Assert.Contains("text ChatBox_Message: 部活に行こう！", Launcher.Look());

            // The log holds the lines read; the settings keep their default volumes.
            Tap("MenuBox_Button_MenuBack");
            Tap("MenuBox_Button_Log");
            Assert.Contains("text MainMessage: 第1話のはじまり。", Launcher.Look());
            Tap("LogBox_CloseButton");
            Tap("MenuBox_Button_MenuBack");
            Tap("MenuBox_Button_Option");
            Tap("SettingBox_Default");
            Tap("SettingBox_Ok");
            Assert.Equal(0.15f, PlayerPrefs.GetFloat("volume_BGM"));
            Assert.Equal(0.6f, PlayerPrefs.GetFloat("volume_Voice"));

            // The end: scenarioStartAPI records the read and gives its reward, which the window shows.
            Tap("ChatBox");
            Launcher.Wait(3);
            var reward = Launcher.Look();
            Assert.Contains("text InformationBox_Title: ストーリーボーナス", reward);
            Assert.Contains("text SinglePresentName: クラウンスター", reward);
            Assert.Contains("1:1", Account().Read);
            Assert.Equal(stars + 5, Account().FreeMoney3);
            Tap("InformationBox_EnterButton");
            Launcher.Wait(10);
            Assert.Equal("Story", Launcher.SceneName);
        }

        [Fact]
        public void AStoryReadAgainGivesNoRewardAndOffersTheNextStory()
        {
            NewUserAtHome();
            LoadScene("Story");
            Open("MainStoryButton");
            Read("Story1");
            Skip();
            Tap("InformationBox_EnterButton");
            Launcher.Wait(10);
            int stars = Account().FreeMoney3;

            // Read again in auto mode: the lines go on by themselves, the choice waits for a tap.
            Read("Story1");
            Tap("MenuBox_Button_MenuBack");
            Tap("MenuBox_Button_Auto");
            Launcher.Wait(10);
            Tap("Select_2");
            Launcher.Wait(15);
            // No reward this time: the window asks for the next story, now open; no goes back to the list.
            var next = Launcher.Look();
            Assert.DoesNotContain("ストーリーボーナス", next);
            Assert.Contains("次のストーリーを", next);
            Assert.Equal(stars, Account().FreeMoney3);
            Tap("InformationBox_CancelButton");
            Launcher.Wait(10);
            Assert.Equal("Story", Launcher.SceneName);
        }

        [Fact]
        public void TheProloguesMoveTheTutorialOnToTheMovieThenTheNextPrologueThenHome()
        {
            // A new user's first login plays prologue 1; its end moves the tutorial from 1 to 2 and shows the movie.
            Phone.BootNew("SplashScreen");
            Launcher.Wait(2);
            NewUser();
            Tap("buttons0");
            Launcher.Wait(5);
            Assert.Equal("StoryV3", Launcher.SceneName);
            TapThrough("ChatBox", 2);
            Launcher.Wait(3);
            Tap("InformationBox_EnterButton");
            Launcher.Wait(5);
            Assert.Equal("Movie", Launcher.SceneName);
            Assert.Equal(2, PlayerPrefs.GetInt("tutorial"));

            // After the scout's tutorial draw (tutorial 4, set as the scout scene leaves it) the login plays prologue 2,
            // whose end moves it to 5 and plays prologue 3, whose end moves it to 6, records the first main story
            // (scenarioStartAPI) and goes Home.
            PlayerPrefs.SetInt("tutorial", 4);
            Launcher.Boot("Title");
            Launcher.Wait(1);
            Tap("tap_to_start");
            Launcher.Wait(5);
            Tap("buttons0");
            Launcher.Wait(5);
            // Each prologue's window shows the first main story's reward item of its own number (piece, rare piece).
            foreach (var prologue in new[] { new { Line = "スカウトおつかれさま。", Reward = "ピース", Step = 5 }, new { Line = "さあ、ホームへ行こう。", Reward = "レアピース", Step = 6 } })
            {
                Assert.Contains(prologue.Line, Launcher.Look());
                Tap("ChatBox");
                Launcher.Wait(3);
                Assert.Contains("text SinglePresentName: " + prologue.Reward + "\n", Launcher.Look());
                Tap("InformationBox_EnterButton");
                Launcher.Wait(15);
                Assert.Equal(prologue.Step, PlayerPrefs.GetInt("tutorial"));
            }
            Assert.Contains("1:1", Account().Read);
            Assert.Equal("Home", Launcher.SceneName);
        }

        [Fact]
        public void StoryPrologueXShowsOneStepAVisitThenGoesToTheMovieItselfOrHome()
        {
            // On its own: the first step, then its OK goes to the movie.
            Phone.BootNew("Story_PrologueX");
            Assert.Contains("プロローグ１を表示中", Launcher.Look());
            Launcher.Wait(3);
            Assert.Contains("プロローグ１を読み終わりました！", Launcher.Look());
            Tap("OK");
            Launcher.Wait(1);
            Assert.Equal("Movie", Launcher.SceneName);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_isFinishedPrologue1"));

            // Reached by a user with the over-scene managers: the second step comes back to itself, the third goes Home.
            NewUserAtHome();
            PlayerPrefs.SetInt("tutorial_isFinishedPrologue1", 1);
            LoadScene("Story_PrologueX");
            Assert.Contains("プロローグ２を読み終わりました！", Launcher.Look());
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_isFinishedPrologue2"));
            Tap("OK");
            Launcher.Wait(10);
            Assert.Equal("Story_PrologueX", Launcher.SceneName);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_isFinishedPrologue3"));
            Tap("OK");
            Launcher.Wait(10);
            Assert.Equal("Home", Launcher.SceneName);
        }
    }
}
