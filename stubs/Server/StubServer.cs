// Stand-in for the game's server (not rebuilt): a plain HTTP server on 127.0.0.1 that answers the client's
// API calls (POST .../index.php/game/<name>) from a small player state and serves the game's files.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    public sealed class StubServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public int Port { get; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        // Where the served files live: a setting (GAME_SERVER_DATA), else ServerData/ beside the program.
        public static string DataFolder
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "ServerData"); }
        }

        StubServer(int port)
        {
            Port = port;
            listener.Prefixes.Add(Url);
        }

        public static StubServer Start(int port)
        {
            var server = new StubServer(port);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        // A free loopback port, for the tests.
        public static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            try
            {
                context.Response.StatusCode = 404;
                var body = Encoding.UTF8.GetBytes("not found");
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            finally
            {
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
