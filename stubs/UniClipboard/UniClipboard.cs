// Stand-in for the UniClipboard plug-in (the phone's clipboard): a plain holder of the text put on it.
public static class UniClipboard
{
    static string text = "";

    public static void SetText(string value) { text = value ?? ""; }

    public static string GetText() { return text; }
}
