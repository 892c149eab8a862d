// Stand-in for the AdMob Android plug-in: a plain ad service that shows nothing. It logs banner
// creation, each change of the banner's hidden state and each refresh.
using UnityEngine;

public enum AdMobAndroidAd { BANNER, FULL_BANNER, LEADERBOARD }

public enum AdMobAdPlacement { BOTTOM_CENTER }

public static class AdMobAndroid
{
    /// <summary>Cleared by Host.Reset: a new session starts with no banner hidden.</summary>
    internal static bool hidden;

    public static void init(string publisherId) { }

    public static void requestInterstital(string publisherId) { }

    /// <summary>A new banner is shown.</summary>
    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        hidden = false;
        Host.Log?.Invoke("admob: banner " + type + " at " + placement);
    }

    public static void hideBanner(bool shouldHide)
    {
        if (shouldHide == hidden) return;
        hidden = shouldHide;
        Host.Log?.Invoke(hidden ? "admob: banner hidden" : "admob: banner shown");
    }

    public static void refreshAd() { Host.Log?.Invoke("admob: refresh"); }
}
