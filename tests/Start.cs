// What every test shares: one server stand-in on a free loopback port, and the engine run one test at a time.
using System;
using System.IO;
using Player;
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
    }

    [CollectionDefinition("game")]
    public sealed class GameCollection : ICollectionFixture<ServerFixture> { }
}
