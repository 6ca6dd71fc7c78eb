// Stand-in for Unity's UnityWebRequest: GET, POST of a form and HEAD, sent for real through the stand-in's
// web transport (HttpCall: hosts sent to GAME_SERVER_URL), with the answer's code, body, headers and errors.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Wraps one HttpCall, created on the first SendWebRequest, and reads its code, body, headers
    /// and errors through it; before sending, most properties give null, false or -1.
    /// </summary>
    public sealed class DownloadHandler
    {
        readonly HttpCall call;

        internal DownloadHandler(HttpCall call) { this.call = call; }

        public byte[] data { get { return call.Body; } }

        public string text { get { var body = call.Body; return body == null ? "" : Encoding.UTF8.GetString(body); } }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { doneWhen = () => request.isDone; }
    }

    public sealed class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly string method;
        readonly byte[] body;
        readonly string contentType;
        HttpCall call;
        DownloadHandler handler;

        UnityWebRequest(string url, string method, byte[] body, string contentType)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            this.contentType = contentType;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.Encode(), WWWForm.ContentType);
        }

        // As in Unity, a HEAD request has no download handler: only its code and headers come back.
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, "HEAD", null, null); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send returns a new operation on the same call here, where Unity throws.
            if (call == null)
            {
                call = new HttpCall(method, url, body, contentType);
                if (method != "HEAD") handler = new DownloadHandler(call);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return call != null && call.Done; } }
        public bool isNetworkError { get { return call != null && call.IsNetworkError; } }
        public bool isHttpError { get { return call != null && call.IsHttpError; } }
        public long responseCode { get { return call == null ? -1 : call.Code; } }
        public float downloadProgress { get { return call == null ? -1f : call.Progress; } }
        public ulong downloadedBytes { get { var b = call?.Body; return b == null ? 0UL : (ulong)b.Length; } }
        public DownloadHandler downloadHandler { get { return handler; } }

        public string error
        {
            get
            {
                if (call == null || !call.Done) return null;
                if (call.IsNetworkError) return call.NetworkError;
                return call.IsHttpError ? "HTTP/1.1 " + call.Code + " " + call.Reason : null;
            }
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return call != null && call.Headers.TryGetValue(name, out value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders() { return call == null ? null : new Dictionary<string, string>(call.Headers); }

        public void Abort() { call?.Abort(); }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees the request.
        /// </summary>
        public void Dispose() { }
    }
}
