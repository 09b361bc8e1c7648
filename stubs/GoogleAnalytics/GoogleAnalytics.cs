// Stand-in for the Google Analytics plug-in: each hit is printed instead of sent.
using System;

namespace GoogleAnalyticsSdk
{
    public static class GATracker
    {
        private static string tracking;

        public static void Start(string trackingId, bool sendLaunchEvent, bool exceptionReporting)
        {
            tracking = trackingId;
            Console.WriteLine("[GA] start " + trackingId + (exceptionReporting ? " with exception reporting" : ""));
            if (sendLaunchEvent)
            {
                LogEvent("Google Analytics", "Auto Instrumentation", "Game Launch", 0);
            }
        }

        /// <summary>
        /// A hit before Start is dropped, as the plug-in has no tracker yet.
        /// </summary>
        public static void LogEvent(string category, string action, string label, long value)
        {
            string hit = category + " | " + action + " | " + label + " | " + value;
            Console.WriteLine(tracking == null ? "[GA] not started, dropped: " + hit : "[GA] " + hit);
        }
    }
}
