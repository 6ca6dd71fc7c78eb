// The engine stand-in's web transport, behind UnityWebRequest and WWW: real HTTP through HttpClient. Every
// host that the code names is sent to the address in the setting GAME_SERVER_URL (the server stand-in on this
// machine), keeping the path and query; with no such setting nothing is sent and the request fails as a
// network error, so no run reaches the fixed addresses that the code names. Each request is tracked by the
// host (Host.Track), so the virtual clock waits for it, and its result shows from the frame after it was sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using EngineStandIn;

namespace UnityEngine.Networking
{
    internal sealed class HttpCall
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        readonly int sentFrame;

        long code;
        byte[] content;
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string reasonPhrase;
        string failure;
        volatile bool aborted;

        internal HttpCall(string method, string url, byte[] content, string contentType)
        {
            sentFrame = Host.FrameCount;
            var target = Redirect(url);
            if (target == null)
            {
                failure = "Cannot resolve destination host";
                task = Task.CompletedTask;
                return;
            }
            var request = new HttpRequestMessage(new HttpMethod(method), target);
            if (content != null)
            {
                request.Content = new ByteArrayContent(content);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            task = Run(request);
            Host.Track(task);
        }

        // The setting's scheme, host and port (and any path prefix) with the request's own path and query.
        internal static string Redirect(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Uri original, baseUri;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out baseUri)
                || !Uri.TryCreate(url, UriKind.Absolute, out original) || (original.Scheme != "http" && original.Scheme != "https"))
                return null;
            return baseUri.GetLeftPart(UriPartial.Authority) + baseUri.AbsolutePath.TrimEnd('/') + original.PathAndQuery;
        }

        async Task Run(HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request, cancel.Token))
                {
                    content = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        responseHeaders[h.Key] = string.Join(", ", h.Value);
                    reasonPhrase = response.ReasonPhrase;
                    code = (long)response.StatusCode;
                }
            }
            catch (Exception e)
            {
                code = 0;
                content = null;
                failure = e is OperationCanceledException && !cancel.IsCancellationRequested ? "Request timeout" : "Cannot connect to destination host";
            }
        }

        internal bool Done { get { return aborted || (task.IsCompleted && Host.FrameCount > sentFrame); } }

        internal void Abort()
        {
            if (Done) return;
            aborted = true;
            cancel.Cancel();
        }

        // What came back, once done; an aborted request has no answer.
        internal string NetworkError { get { return !Done ? null : aborted ? "Request aborted" : failure; } }
        internal long Code { get { return Done && !aborted ? code : 0; } }
        internal byte[] Body { get { return Done && !aborted ? content : null; } }
        internal string Reason { get { return reasonPhrase; } }
        internal Dictionary<string, string> Headers { get { return Done && !aborted ? responseHeaders : new Dictionary<string, string>(); } }
        internal bool IsNetworkError { get { return NetworkError != null; } }
        internal bool IsHttpError { get { return Done && NetworkError == null && code >= 400; } }
        internal float Progress { get { return Done ? 1f : 0f; } }
    }
}
