// Runs the server stand-in on its own, on the port that GAME_SERVER_PORT gives (default 8642).
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port)) port = 8642;
            using (var server = StubServer.Start(port))
            {
                Console.WriteLine("Server stand-in listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
