// Ad service stand-in for Heyzap: no ad is loaded or shown on a screen. Once started, an
// interstitial is always available; a rewarded ad becomes available when fetched and is used up
// when shown. It keeps what was shown and consented to, for the host and the tests to read.
using System.Collections.Generic;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static string publisherId;
        public static bool? gdprConsent;

        public static void Start(string publisherId, int options)
        {
            HeyzapAds.publisherId = publisherId;
        }

        public static void SetGdprConsent(bool consent)
        {
            gdprConsent = consent;
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        public static int shownCount;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static bool IsAvailable() { return HeyzapAds.publisherId != null; }

        public static void Show()
        {
            if (!IsAvailable()) return;
            shownCount++;
            listener?.Invoke("show", null);
            listener?.Invoke("hide", null);
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool available;
        public static int shownCount;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static bool IsAvailable() { return available; }

        public static void Fetch()
        {
            available = true;
            listener?.Invoke("available", null);
        }

        public static void Show()
        {
            if (!available) return;
            available = false;
            shownCount++;
            listener?.Invoke("show", null);
            listener?.Invoke("incentivized_result_complete", null);
            listener?.Invoke("hide", null);
        }
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public static List<string> shownPositions = new List<string>();

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            shownPositions.Add(options.Position);
        }
    }
}
