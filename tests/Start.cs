// What every test shares: one server stand-in on a free loopback port, and the engine run one test at a time.
using System;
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

    [CollectionDefinition("game")]
    public sealed class GameCollection : ICollectionFixture<ServerFixture> { }
}
