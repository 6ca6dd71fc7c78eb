// Stand-in for the game's server (not rebuilt): a plain HTTP server on 127.0.0.1 that answers the client's
// API calls (POST .../index.php/game/<name>) from a small player state and serves the game's files.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Server
{
    public sealed class StubServer : IDisposable
    {
        const string ApiPath = "/index.php/game/";
        const string BundlePath = "S3_DEV/AssetBundles/";
        const string ScenarioPath = "S3_DEV/Scripts/scenario/";
        const string TestStoryPath = "S3_DEV/Scripts/Test/";   // the story player's test stories (its test box)
        // A blank bundle names its one asset, as a real bundle holds its assets' names.
        static byte[] BlankBundle(string name) { return Encoding.UTF8.GetBytes("blank asset (server stand-in): " + name + "\n"); }

        readonly HttpListener listener = new HttpListener();

        public int Port { get; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
        public Api Api { get; } = new Api();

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
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                var api = path.IndexOf(ApiPath, StringComparison.Ordinal);
                if (api >= 0 && request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var reply = Api.Call(path.Substring(api + ApiPath.Length), HttpUtility.ParseQueryString(body));
                    if (reply == null) Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("no such API"), false);
                    else Send(response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply), false);
                    return;
                }
                var file = FindFile(path);
                if (file == null) Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"), request.HttpMethod == "HEAD");
                else Send(response, 200, ContentType(path), file, request.HttpMethod == "HEAD");
            }
            catch (Exception e)
            {
                Console.WriteLine("[Server] " + request.Url + ": " + e);
                try { Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message), false); } catch (Exception) { }
            }
            finally
            {
                response.Close();
            }
        }

        // Every file answer carries its MD5 (lower-case hex) as the ETag, on HEAD as on GET.
        static void Send(HttpListenerResponse response, int status, string type, byte[] body, bool headOnly)
        {
            response.StatusCode = status;
            response.ContentType = type;
            if (status == 200 && !type.StartsWith("application/json")) response.AddHeader("ETag", "\"" + Md5(body) + "\"");
            response.ContentLength64 = body.Length;
            if (!headOnly) response.OutputStream.Write(body, 0, body.Length);
        }

        static string Md5(byte[] data)
        {
            return Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
        }

        static string ContentType(string path)
        {
            if (path.EndsWith(".html")) return "text/html; charset=utf-8";
            if (path.EndsWith(".csv")) return "text/csv; charset=utf-8";
            return "application/octet-stream";
        }

        // The path is kept whatever host prefix came before it: the file is looked up from the first segment
        // that names a folder of the data folder (S3_DEV, gacha_detail, event_tokkou_detail, help). Asset
        // bundles and videos are blank (the art is missing); a story's pages other than Story are the shared ones (a test
        // story's too).
        static byte[] FindFile(string path)
        {
            var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Contains("..")) return null;
            for (int i = 0; i < segments.Length - 1; i++)
            {
                if (segments[i] == "Server" || !Directory.Exists(Path.Combine(DataFolder, segments[i]))) continue;
                var relative = string.Join("/", segments.Skip(i));
                var full = Path.Combine(DataFolder, relative);
                if (File.Exists(full)) return File.ReadAllBytes(full);
                if (relative.StartsWith(BundlePath)) return BlankBundle(segments[segments.Length - 1]);
                if (relative.StartsWith(ScenarioPath) || relative.StartsWith(TestStoryPath))
                {
                    var page = segments[segments.Length - 1];
                    var cut = page.LastIndexOf("_CSV_", StringComparison.Ordinal);
                    var story = cut < 0 ? null : full.Substring(0, full.Length - page.Length) + page.Substring(0, cut) + "_CSV_Story.csv";
                    var shared = cut < 0 ? null : Path.Combine(DataFolder, ScenarioPath + "shared" + page.Substring(cut));
                    if (story != null && File.Exists(story) && File.Exists(shared)) return File.ReadAllBytes(shared);
                }
                return null;
            }
            return null;
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
