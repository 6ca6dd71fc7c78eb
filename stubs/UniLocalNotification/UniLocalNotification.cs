// Stand-in for the UniLocalNotification plug-in (the phone's local notifications): a plain holder of the
// notifications registered and not cancelled; nothing is shown.
using System.Collections.Generic;

public static class UniLocalNotification
{
    public sealed class Notification
    {
        public int DelaySeconds;
        public string Message;
        public string Title;
    }

    public static bool Initialized { get; private set; }
    public static readonly List<Notification> Registered = new List<Notification>();

    public static void Initialize() { Initialized = true; }

    public static void Register(int delaySeconds, string message, string title)
    {
        Registered.Add(new Notification { DelaySeconds = delaySeconds, Message = message, Title = title });
    }

    public static void CancelAll() { Registered.Clear(); }
}
