// Stand-in for the MobileAppTracker (MAT) SDK binding: each call is printed.
using System;

namespace MATSDK
{
    public static class MATBinding
    {
        public static void Init(string advertiserId, string conversionKey)
        {
            Console.WriteLine("[MAT] init " + advertiserId + " " + conversionKey);
        }

        public static void SetPackageName(string packageName)
        {
            Console.WriteLine("[MAT] package " + packageName);
        }

        public static void CheckForDeferredDeeplinkWithTimeout(double timeoutMillis)
        {
            Console.WriteLine("[MAT] check deferred deeplink, timeout " + timeoutMillis + " ms");
        }

        public static void SetDelegate(bool enable)
        {
            Console.WriteLine("[MAT] delegate " + (enable ? "on" : "off"));
        }

        public static void MeasureSession()
        {
            Console.WriteLine("[MAT] measure session");
        }

        public static void MeasureEvent(string eventName)
        {
            Console.WriteLine("[MAT] measure event " + eventName);
        }
    }
}
