// Plain stand-in for the Heyzap ad network (not its SDK): an ad is ready once the SDK is started
// and the device is online; showing one tells the display listener "show" (an incentivized ad also
// "incentivized_result_complete"), then "hide", and uses it up. Prints [ads] lines.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int options)
        {
            started = true;
            Engine.Print("[ads] started");
        }

        internal static void Reset()
        {
            started = false;
            HZAd<HZInterstitialAd>.Clear();
            HZAd<HZVideoAd>.Clear();
            HZAd<HZIncentivizedAd>.Clear();
        }
    }

    /// <summary>One kind of ad, with its own state per kind.</summary>
    public abstract class HZAd<T> where T : HZAd<T>
    {
        public delegate void AdDisplayListener(string state, string tag);
        static bool ready;
        static AdDisplayListener listener;

        internal static void Clear()
        {
            ready = false;
            listener = null;
        }

        /// <summary>A fetched ad stays ready until it is shown.</summary>
        public static void Fetch() { ready |= HeyzapAds.started && Engine.Online; }

        public static bool IsAvailable() { return ready; }

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            if (!ready)
                return;
            ready = false;
            Engine.Print("[ads] " + typeof(T).Name + " shown");
            listener?.Invoke("show", "");
            if (typeof(T) == typeof(HZIncentivizedAd))
                listener?.Invoke("incentivized_result_complete", "");
            listener?.Invoke("hide", "");
        }
    }

    public sealed class HZInterstitialAd : HZAd<HZInterstitialAd> { }

    public sealed class HZVideoAd : HZAd<HZVideoAd> { }

    public sealed class HZIncentivizedAd : HZAd<HZIncentivizedAd> { }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions showOptions) { Engine.Print("[ads] banner shown at the " + showOptions.Position); }

        public static void Hide() { Engine.Print("[ads] banner hidden"); }
    }
}
