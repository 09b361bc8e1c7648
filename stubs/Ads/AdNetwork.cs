// Stand-in for the ad network SDKs (banner, interstitial, rewarded video, cross-sell full ad); OG_NO_VIDEO=1 leaves no video to load.
using System;

namespace Ads
{
    public static class AdNetwork
    {
        public static void ShowBanner(string network, string position)
        {
            Console.WriteLine("[Ad] " + network + " banner shown at " + position);
        }

        public static void HideBanner()
        {
            Console.WriteLine("[Ad] banner hidden");
        }

        public static void ReloadBanner(string network)
        {
            Console.WriteLine("[Ad] " + network + " banner reloaded");
        }

        public static void LoadInterstitial(string network, Action<bool> onLoaded)
        {
            Console.WriteLine("[Ad] " + network + " interstitial loaded");
            // In this stub the interstitial is reported loaded at once and every time, while a
            // real ad network loads asynchronously and may have none.
            onLoaded(true);
        }

        public static void ShowInterstitial(string network)
        {
            Console.WriteLine("[Ad] " + network + " interstitial shown");
        }

        public static void LoadVideo(string network, Action<bool> onLoaded)
        {
            bool loaded = Environment.GetEnvironmentVariable("OG_NO_VIDEO") != "1";
            Console.WriteLine("[Ad] " + network + (loaded ? " video loaded" : " has no video"));
            onLoaded(loaded);
        }

        /// <summary>
        /// The player watches the video to the end.
        /// </summary>
        public static void ShowVideo(string network, Action onFinished)
        {
            Console.WriteLine("[Ad] " + network + " video watched");
            onFinished();
        }

        public static void ShowCrossSellAd(string sku)
        {
            Console.WriteLine("[Ad] cross-sell full ad for " + sku);
        }
    }
}
