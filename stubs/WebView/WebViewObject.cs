// Stand-in for the web view plug-in's WebViewObject: it records the page it is asked to open, its margins and
// whether it is shown; there is no browser, so no page loads and no page sends a message.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    [NonSerialized] Action<string> callFromJS;

    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public int[] Margins { get; private set; } = new int[4];

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        callFromJS = cb;
    }

    public void LoadURL(string url) { Url = url; }

    public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }

    public void SetVisibility(bool v) { Visible = v; }
}
