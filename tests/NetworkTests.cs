using System;
using System.Collections;
using System.Linq;
using Data;
using EngineStandIn;
using Player;
using UnityEngine;
using V2Data;
using Xunit;

namespace Tests
{
    // The API calls (BaseAPI) and the scene change with its preload (LoadSceneDataManager), on the over-scene
    // managers that Title holds, against the server stand-in.
    [Collection("game")]
    public class NetworkTests
    {
        static IEnumerator Then(IEnumerator call, Action end)
        {
            yield return TotalDataManager.Instance.StartCoroutine(call);
            end();
        }

        static bool Run(IEnumerator call)
        {
            bool done = false;
            TotalDataManager.Instance.StartCoroutine(Then(call, () => done = true));
            return Host.RunUntil(() => done, 30f);
        }

        static string Login()
        {
            Assert.True(Run(TotalDataManager.Instance.CallAPI.CallLoginAPIByPlayerDataManager("did-net", "Nick", "First", "Last", 4, 5, 2)));
            return TotalDataManager.Instance.playerdatamanager.GetPlayerUID();
        }

        // An API on BaseAPI's own path that counts the callbacks it gets.
        sealed class Probe : Network.BaseAPI
        {
            public int Callbacks;

            public Probe(string api) : base(TotalDataManager.Instance)
            {
                Header = Network.APIHeader.UID;
                APIName = api;
            }

            public override void APICallback(SimpleJSON.JSONNode data) { Callbacks++; }
        }

        [Fact]
        public void AReplyWithStatusZeroRunsTheCallbackAndUpdatesThePlayer()
        {
            Phone.BootNew("Title");
            var uid = Login();
            var player = Launcher.RunningServer.Api.Player(uid);
            Assert.NotNull(player);
            Assert.Equal(1, TotalDataManager.Instance.playerdatamanager.GetServerNumber());

            player.Money1 = 4321;
            Assert.True(Run(TotalDataManager.Instance.CallAPI.CallPlayerAPI("prm")));
            Assert.Equal(0, ErrorManager.Instance.APIErrorCode);
            Assert.Equal(4321, TotalDataManager.Instance.playerdatamanager.GetMoney1());
        }

        [Fact]
        public void AnErrorCodeReachesTheCallbackUnlessTheErrorWindowHandlesIt()
        {
            Phone.BootNew("Title");
            Login();

            // A personal error (an unknown request: 40001) is the API's own to handle: its callback runs.
            var personal = new Probe("staminaRecoveryAPI");
            Assert.True(Run(personal.CallAPIProcess()));
            Assert.Equal(40001, ErrorManager.Instance.APIErrorCode);
            Assert.Equal(1, personal.Callbacks);
            Assert.DoesNotContain("エラーコード", Launcher.Look());

            // A handled one (a player the server does not know: 10001) opens the error window and the call waits on it.
            TotalDataManager.Instance.playerdatamanager.SetPlayerUID("unknown");
            var handled = new Probe("homeAPI");
            bool done = false;
            TotalDataManager.Instance.StartCoroutine(Then(handled.CallAPIProcess(), () => done = true));
            Host.RunSeconds(3f);
            Assert.Equal(10001, ErrorManager.Instance.APIErrorCode);
            Assert.Contains("エラーコード: 10001", Launcher.Look());
            Assert.False(done);

            // Its button (タイトルへ) ends the call, with no callback.
            Assert.True(Launcher.Tap("buttons1"));
            Assert.True(Host.RunUntil(() => done, 10f));
            Assert.Equal(0, handled.Callbacks);
        }

        [Fact]
        public void AReplyThatIsNotJsonOpensTheErrorWindowAndRetries()
        {
            Phone.BootNew("Title");
            Login();

            // A page at another address answers the first post with HTML (status 200), not JSON.
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            var page = new System.Net.HttpListener();
            var url = "http://127.0.0.1:" + Server.StubServer.FreePort() + "/";
            page.Prefixes.Add(url);
            page.Start();
            page.GetContextAsync().ContinueWith(t =>
            {
                var html = System.Text.Encoding.UTF8.GetBytes("<html><body>503 Service Unavailable</body></html>");
                t.Result.Response.OutputStream.Write(html, 0, html.Length);
                t.Result.Response.Close();
            });
            bool done = false;
            try
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
                TotalDataManager.Instance.StartCoroutine(Then(new Probe("cardListAPI").CallAPIProcess(), () => done = true));
                Host.RunSeconds(3f);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
                page.Close();
            }
            Assert.Contains("エラーコード: 00006", Launcher.Look());

            // Its button (リトライ) posts again, now to the server, and the call ends.
            Phone.Tap("buttons0");
            Assert.True(Host.RunUntil(() => done, 10f));
        }

        [Fact]
        public void LoadingHomeRunsItsPreloadCallsAndSwitchesTheScene()
        {
            Phone.BootNew("Title");
            var uid = Login();
            LoadSceneDataManager.Instance.LoadScene("Home");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Home", 60f));

            var player = Launcher.RunningServer.Api.Player(uid);
            Assert.Equal(player.Cards.Keys.OrderBy(k => k), MemberDataManager.Instance.Cards.Keys.OrderBy(k => k));   // cardListAPI
            Assert.Equal(player.TransferId, PlayerPrefs.GetString("Title_transferId"));                               // issuedAPI
            Assert.Equal(1, PlayerPrefs.GetInt("Notice_Home"));                                                        // homeAPI, leaving Title
            Assert.Equal("Home", LoadSceneDataManager.Instance.actualScene);
        }
    }
}
