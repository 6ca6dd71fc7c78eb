// What every test shares: one server stand-in on a free loopback port, and the engine run one test at a time.
using System;
using System.IO;
using EngineStandIn;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Url = Launcher.StartServer(Server.StubServer.FreePort());
        }

        public string Url { get; }

        public void Dispose() { Launcher.StopServer(); }
    }

    public static class Phone
    {
        // A new phone: empty PlayerPrefs and cache (a fresh persistent data folder), then the scene booted.
        public static void BootNew(string scene)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N")));
            Launcher.Boot(scene);
        }

        // A tap on NAME, which must be on the screen.
        public static void Tap(string name) { Assert.True(Launcher.Tap(name), name + " is not on the screen\n" + Launcher.Look()); }

        // TEXT typed into the input field NAME, which must be on the screen.
        public static void Type(string field, string text) { Assert.True(Launcher.TypeInto(field, text), field + " is not on the screen"); }

        public static bool Shows(string text) { return Launcher.Look().Contains(text); }

        // The user's state on the server stand-in: by uid, or the one this phone logged in as.
        public static Server.Player Account(string uid) { return Launcher.RunningServer.Api.Player(uid); }

        public static Server.Player Account() { return Account(PlayerPrefs.GetString("UID")); }

        // A new phone from the start: SplashScreen, Title, the download and terms windows, then the names and birthday.
        public static void OpenNamesWindow()
        {
            BootNew("SplashScreen");
            Launcher.Wait(2);
            Assert.Equal("Title", Launcher.SceneName);
            Tap("tap_to_start");
            Tap("AcceptDownload");
            Launcher.Wait(1);
            Tap("AcceptKiyaku");
            Launcher.Wait(1);
        }

        // The names window's nickname and birthday (in April), then loginAPI makes the user on the server; returns the
        // uid saved.
        public static string GiveNames(string username, string day)
        {
            Type("game_username", username);
            Type("month_input", "4");
            Type("day_input", day);
            Tap("new_user_appact_button");
            Launcher.Wait(1);
            Tap("ConfirmNewUser");
            Launcher.Wait(2);
            return PlayerPrefs.GetString("UID");
        }

        // The new user's job up to loginAPI, on a new phone; returns the uid saved.
        public static string NewUser(string username, string day)
        {
            OpenNamesWindow();
            return GiveNames(username, day);
        }

        // A returning phone (its DID and tutorial step in PlayerPrefs, as the title's code reads them; the resources
        // already downloaded) taps the title: loginAPI, then the scene that its tutorial step leads to.
        public static void LogIn(int tutorial, string scene)
        {
            BootNew("Title");
            PlayerPrefs.SetString("DID", Guid.NewGuid().ToString("N"));
            PlayerPrefs.SetInt("tutorial", tutorial);
            PlayerPrefs.SetInt("download_version", 1);
            Tap("tap_to_start");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == scene, 60f), "not at " + scene + " but " + Launcher.SceneName);
            Launcher.Wait(3f);
        }

        // The app again at Title, whose developer window opens the Cheat scene: it logs in as this phone's user and
        // gives every card (cheatCardAPI); back at Title, logged in, Home.
        public static void CheatCardsThenHome()
        {
            Launcher.Boot("Title");
            Tap("Dev_button");
            Launcher.Wait(1);
            Tap("Click_DebugButton_Cheat");
            Launcher.Wait(3);
            Tap("CheatCard");
            Launcher.Wait(3);
            Tap("BackToTitle");
            Launcher.Wait(3);
            Tap("tap_to_start");
            Launcher.Wait(5);
            Assert.Equal("Home", Launcher.SceneName);
        }
    }

    [CollectionDefinition("game")]
    public sealed class GameCollection : ICollectionFixture<ServerFixture> { }
}
