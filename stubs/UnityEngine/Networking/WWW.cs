// Stand-ins for Unity's old WWW and WWWForm (namespace UnityEngine): a GET, or a POST of the form, sent for real
// through the stand-in's web transport (HttpCall: hosts sent to GAME_SERVER_URL). A coroutine may yield it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Encodes a form as URL-encoded UTF-8 fields and sends it, or a GET, through an HttpCall made
    /// in the WWW constructor; a coroutine waits until that call is done.
    /// </summary>
    public sealed class WWWForm
    {
        internal const string ContentType = "application/x-www-form-urlencoded";
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        internal byte[] Encode()
        {
            return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
        }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpCall call;

        public WWW(string url) { call = new HttpCall("GET", url, null, null); }

        public WWW(string url, WWWForm form) { call = new HttpCall("POST", url, form.Encode(), WWWForm.ContentType); }

        public override bool keepWaiting { get { return !call.Done; } }

        public bool isDone { get { return call.Done; } }
        public float progress { get { return call.Progress; } }
        public byte[] bytes { get { return call.Body ?? new byte[0]; } }
        public string text { get { var b = call.Body; return b == null ? "" : Encoding.UTF8.GetString(b); } }

        public string error
        {
            get
            {
                if (!call.Done) return null;
                if (call.IsNetworkError) return call.NetworkError;
                return call.IsHttpError ? call.Code + " " + call.Reason : null;
            }
        }

        public void Dispose() { }
    }
}
