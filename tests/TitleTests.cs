// The title part's jobs, through the start's joining: the boot (SplashScreen, Title, Movie, Download), the title's
// windows (new user, cache, mail, account transfer) and the developer scenes Cheat and Transfer.
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    /// <summary>
    /// Tests in this collection don't run in parallel with each other, which these need because
    /// they share PlayerPrefs, the loaded scene and the cache folder on disk.
    /// </summary>
    [Collection("game")]
    public class TitleTests
    {
        /// <summary>
        /// The folder under the persistent data path that Download fills and ClearCache empties;
        /// the tests check it with Directory and File calls.
        /// </summary>
        static string Cache { get { return Path.Combine(Application.persistentDataPath, "cache"); } }

        // The new user's job up to loginAPI (born on April 31st, which April lacks); returns the uid saved.
        static string NewUser(string username = "ひかり") { return Phone.NewUser(username, "31"); }

        [Fact]
        public void ANewUserAcceptsTheTermsGivesNamesAndBirthdayAndLoginMakesTheUserThenThePrologue()
        {
            // The uid is the key into the stub server's account, so the asserts below compare what
            // the server stored with what the phone kept.
            var uid = NewUser();

            var account = Account(uid);
            Assert.NotNull(account);
            Assert.Equal(new[] { "ひかり", "ひかり", "天音" }, new[] { account.Nickname, account.FirstName, account.LastName });
            Assert.Equal(4, account.BirthMonth);
            Assert.Equal(30, account.BirthDay);  // April has 30 days
            // The device id, transfer id and friend id saved in PlayerPrefs must be the same
            // values the server gave the account.
            Assert.Equal(account.Did, PlayerPrefs.GetString("DID"));
            Assert.Equal(account.TransferId, PlayerPrefs.GetString("Title_transferId"));
            Assert.Equal(account.FriendId, PlayerPrefs.GetString("Home_frendId"));
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
            // The default of -1 makes the check meaningful: a missing key would read as -1, so 0
            // proves the value was written.
            Assert.Equal(0, PlayerPrefs.GetInt("low_end", -1));

            // The tutorial route goes on: the prologue's dialog, then the story player.
            Assert.Contains("title_text: プロローグ", Launcher.Look());
            // The first button of the prologue's dialog; after up to 5 seconds the story player's
            // scene must be loaded.
            Tap("buttons0");
            Launcher.Wait(5);
            Assert.Equal("StoryV3", Launcher.SceneName);
        }

        [Fact]
        public void ANameOnTheNgListOrEmptyOrWithAForbiddenLetterIsRefused()
        {
            OpenNamesWindow();
            Type("month_input", "2");
            Type("day_input", "31");
            // Typing month 2 and day 31 leaves 29 in the day field, the same date the confirm
            // window later shows.
            Assert.Contains("field day_input: 29", Launcher.Look());

            // The list is matched against the name lowercased.
            Type("game_username", "FUCKer");
            Tap("new_user_appact_button");
            Assert.Contains("error_message: NGワードがあります", Launcher.Look());
            // The refusal keeps the confirm window closed.
            Assert.DoesNotContain("ConfirmNewUser", Launcher.Look());

            // An empty name and a name with a space both disable the apply button rather than
            // giving an error after the tap.
            Type("game_username", "");
            Assert.Contains("button new_user_appact_button (not interactable)", Launcher.Look());
            Type("game_username", "a b");
            Assert.Contains("button new_user_appact_button (not interactable)", Launcher.Look());
            Assert.Contains("などは利用できません", Launcher.Look());

            Type("game_username", "ひかり");
            Tap("new_user_appact_button");
            Launcher.Wait(1);
            Assert.Contains("check_username: ひかり", Launcher.Look());
            Assert.Contains("check_birthday: 2月　29日", Launcher.Look());
        }

        [Fact]
        public void AReturningUserPastTheTutorialGoesFromSplashThroughTheMovieToTitleAndLogsInToHome()
        {
            // The tutorial stays at step 1 until these PlayerPrefs move it past its end.
            var uid = NewUser();
            // Past the tutorial, with the resources of the server's version: the PlayerPrefs that the tutorial's
            // end and Download write.
            PlayerPrefs.SetInt("tutorial", 7);
            PlayerPrefs.SetInt("download_version", 1);
            PlayerPrefs.Save();
            // Clearing LastLogin means the later NotEqual can only pass if login wrote a new
            // value.
            Account(uid).LastLogin = string.Empty;

            Launcher.Boot("SplashScreen");
            Launcher.Wait(2);
            // Past the tutorial, the splash goes on to Movie, and Skip there is honoured, unlike
            // the case at tutorial step 2.
            Assert.Equal("Movie", Launcher.SceneName);
            Tap("Skip");
            Launcher.Wait(2);
            Assert.Equal("Title", Launcher.SceneName);
            Tap("tap_to_start");
            Launcher.Wait(5);

            Assert.Equal("Home", Launcher.SceneName);
            Assert.NotEqual(string.Empty, Account(uid).LastLogin);
            // Reaching Home this way sets the Home notice flag to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Notice_Home"));
        }

        [Fact]
        public void AfterThePrologueTheMovieCannotBeSkippedAndTheDownloadEndsWithTheCacheFullThenScout()
        {
            NewUser();
            // The end of prologue 1 (the story player) sets tutorial step 2 and loads Movie.
            PlayerPrefs.SetInt("tutorial", 2);
            // The scene is loaded directly, as the story player's end would do, instead of booting
            // through SplashScreen.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Movie");
            Launcher.Wait(1);
            Tap("Skip");
            Launcher.Wait(1);
            // At tutorial step 2, Skip is ignored and the scene stays Movie.
            Assert.Equal("Movie", Launcher.SceneName);

            Launcher.Wait(10);
            Assert.Equal("Scout", Launcher.SceneName);
            // Each line of the asset list table names an asset file in its first comma-separated
            // column, and every such file must now be in the cache.
            var listed = File.ReadAllLines(Path.Combine(Server.StubServer.DataFolder, "S3_DEV", "Tables", "AssetListTableNew"))
                .Select(line => line.Split(',')[0]);
            Assert.All(listed, name => Assert.True(File.Exists(Path.Combine(Cache, name)), name + " is not in the cache"));
            Assert.Equal(1, PlayerPrefs.GetInt("download_version"));
            // The download's end moves the tutorial from step 2 to step 3 and records the
            // downloaded version as 1.
            Assert.Equal(3, PlayerPrefs.GetInt("tutorial"));
        }

        [Fact]
        public void ClearingTheCacheEmptiesIt()
        {
            NewUser();
            Launcher.Boot("Title");
            // The cache has to hold files before the clear, or the emptiness check after it would
            // prove nothing.
            Assert.NotEmpty(Directory.GetFiles(Cache));

            Tap("ClearCache");
            Tap("AcceptClearCache");
            Launcher.Wait(2);
            Assert.Empty(Directory.GetFiles(Cache));
            // Closing the result window brings back the title's window with its ClearCache button.
            Tap("CloseWin");
            Assert.Contains("button ClearCache", Launcher.Look());
        }

        [Fact]
        public void TheContactMailOpensTheMailerWithTheUserId()
        {
            var uid = NewUser();
            Launcher.Boot("Title");

            Tap("OpenMailWin");
            Tap("CallMail1");
            // The last URL the app asked to open is the one the mail button built.
            var url = Application.OpenedURLs.Last();
            Assert.StartsWith("mailto:support-app@mail.example?subject=", url);
            // "%3A" is a URL-encoded colon, so the subject carries "ID:" followed by the uid, and
            // the body parameter comes next.
            Assert.Contains("ID%3A" + uid + "&body=", url);
        }

        [Fact]
        public void AnAccountMovesToANewPhoneWithItsIdAndPasswordAndAWrongPairIsRefused()
        {
            var uid = NewUser();
            var id = PlayerPrefs.GetString("Title_transferId");
            // The password that Menu's backup window would have set through transferSettingAPI (the home part's job).
            Account(uid).TransferPw = "secret12";

            // The transfer starts from a phone with no saved device id.
            Phone.BootNew("Title");
            Tap("OpenTransferWindow");
            Type("transfer_id_input", id);
            Type("transfer_password_input", "secret13");
            Tap("TryTestTransferIDAndPassword");
            Launcher.Wait(2);
            Assert.Contains("button ReturnToCheckWin", Launcher.Look());
            // A wrong password stores nothing on the phone, while the server account keeps its own
            // device id.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("DID"));
            Assert.NotEqual(string.Empty, Account(uid).Did);

            Tap("ReturnToCheckWin");
            Launcher.Wait(1);
            Type("transfer_id_input", id);
            Type("transfer_password_input", "secret12");
            Tap("TryTestTransferIDAndPassword");
            Launcher.Wait(2);
            Assert.Equal(Account(uid).Did, PlayerPrefs.GetString("DID"));
            Assert.Equal(id, PlayerPrefs.GetString("Title_transferId"));
            Assert.Equal(Account(uid).FriendId, PlayerPrefs.GetString("Home_frendId"));
            // A successful transfer copies the account's ids into PlayerPrefs and sets the
            // tutorial step to 100.
            Assert.Equal(100, PlayerPrefs.GetInt("tutorial"));
        }

        // A new user's phone started again: the title's developer window (a build that is not the product's), then its
        // button to a developer scene.
        static string DeveloperScene(string button, string scene)
        {
            // Shared by the Cheat and Transfer tests: it makes a user, boots Title, opens the
            // developer window, taps the given button, and checks that the expected scene loaded;
            // it returns the uid.
            var uid = NewUser();
            Launcher.Boot("Title");
            Tap("Dev_button");
            Tap(button);
            Launcher.Wait(2);
            Assert.Equal(scene, Launcher.SceneName);
            return uid;
        }

        [Fact]
        public void TheDeveloperWindowLeadsToCheatWhoseButtonsCallTheCheatApisAndBack()
        {
            var uid = DeveloperScene("Click_DebugButton_Cheat", "Cheat");
            // With this toggle off, CheatUser raises Money1 to 999999 but leaves Money2 at 0.
            Tap("Toggle_Money2Max");   // off: the others stay on
            var cards = Account(uid).Cards.Count;
            Tap("CheatUser");
            Launcher.Wait(1);
            Assert.Equal(999999, Account(uid).Money1);
            Assert.Equal(0, Account(uid).Money2);
            Tap("CheatCard");
            Launcher.Wait(1);
            // The card count is compared with the count read before CheatCard, so any added card
            // passes.
            Assert.True(Account(uid).Cards.Count > cards);

            Tap("BackToTitle");
            Launcher.Wait(3);
            Assert.Equal("Title", Launcher.SceneName);
        }

        [Fact]
        public void TheTransferScenesTestsPrintWhatTheirApisAnswer()
        {
            var uid = DeveloperScene("GoTransferButton", "Transfer");
            Tap("Test_UserRank_Progress");
            Launcher.Wait(5);
            // homeAPI's answer: the rank's experience and the stamina of auditions.
            var g2 = Account(uid).G2.Value;
            Assert.Contains("TransferMessage: User Rank Test 状態確認：0  Test 経験: " + Account(uid).RankExp + ",", Launcher.Look());
            Assert.Contains("Test Stamina2 : " + g2 + ",", Launcher.Look());

            // The gacha test draws title 4's scout, one ticket for one card.
            Account(uid).Items[40001] = 1;
            Tap("Test_Gacha_Progress");
            Launcher.Wait(12);
            // The printed result must hold exactly one entry, numbered 1.
            Assert.Contains("GachaResultCount[1]: Order[1],CardID[", Launcher.Look());
            Assert.Equal(0, Account(uid).Items[40001]);
        }
    }
}
