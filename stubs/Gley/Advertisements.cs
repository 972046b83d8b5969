// Stands in for Gley Mobile Ads: the global Advertisements service and the GleyMobileAds setting
// types that Advertiser.cs names. A plain stand-in written for this project: no network, no ads;
// after Initialize both kinds of ad are available, an interstitial "closes" at once, a rewarded
// video reports not watched unless SetRewardedVideoResult says otherwise, and the banner is kept
// as shown/hidden state. Shows print "[Ads] ..." lines. Everything resets on Engine.Resetting.
using System;
using UnityEngine;
using UnityEngine.Events;

public enum BannerPosition { BOTTOM }

public class Advertisements
{
    static Advertisements instance;
    static bool hooked;

    public static Advertisements Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Advertisements();
                if (!hooked) { hooked = true; Engine.Resetting += () => instance = null; }
            }
            return instance;
        }
    }

    bool initialized;
    bool rewardedResult;

    public bool IsBannerShown { get; private set; }
    public int InterstitialsShown { get; private set; }
    public int RewardedVideosShown { get; private set; }

    public void Initialize()
    {
        initialized = true;
    }

    public void ShowBanner(BannerPosition position)
    {
        if (!IsBannerShown) Console.WriteLine("[Ads] banner shown (" + position + ")");
        IsBannerShown = true;
    }

    public void HideBanner()
    {
        if (IsBannerShown) Console.WriteLine("[Ads] banner hidden");
        IsBannerShown = false;
    }

    public bool IsInterstitialAvailable() => initialized;

    public bool IsRewardVideoAvailable() => initialized;

    /// <summary>The ad "closes" at once and the callback runs.</summary>
    public void ShowInterstitial(UnityAction interstitialClosed = null)
    {
        if (!initialized) { Console.WriteLine("[Ads] interstitial not available"); return; }
        InterstitialsShown++;
        Console.WriteLine("[Ads] interstitial shown");
        interstitialClosed?.Invoke();
    }

    /// <summary>Calls back at once with whether the video was watched (false unless set).</summary>
    public void ShowRewardedVideo(UnityAction<bool> completeMethod)
    {
        if (!initialized) { Console.WriteLine("[Ads] rewarded video not available"); return; }
        RewardedVideosShown++;
        Console.WriteLine("[Ads] rewarded video shown, watched: " + rewardedResult);
        completeMethod?.Invoke(rewardedResult);
    }

    /// <summary>Stand-in only: what the next rewarded videos report.</summary>
    public void SetRewardedVideoResult(bool watched)
    {
        rewardedResult = watched;
    }
}

namespace GleyMobileAds
{
    public interface ICustomAds
    {
    }

    public enum SupportedAdvertisers { }

    public class MediationSettings
    {
        public SupportedAdvertisers advertiser;
    }

    public class PlatformSettings
    {
    }
}
