// Stand-in for the Adjust SDK (attribution service): it records the events it is asked to track; nothing is sent.
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public string eventToken { get; private set; }
        public double? revenue { get; private set; }
        public string currency { get; private set; }

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class Adjust
    {
        public static readonly List<AdjustEvent> Tracked = new List<AdjustEvent>();

        public static void trackEvent(AdjustEvent adjustEvent) { Tracked.Add(adjustEvent); }
    }
}
