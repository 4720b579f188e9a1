// Stand-in for the Chartboost ad network manager: a cached interstitial and an always-ready rewarded video.
using System;
using UnityEngine;

public class Chartboost_Manager : MonoBehaviour
{
    /// <summary>Raised when a rewarded video has been watched to the end.</summary>
    public static event Action rewardedEvent;

    bool interstitialCached;

    public void CacheIntersitial()
    {
        interstitialCached = true;
    }

    public bool HasInterstitial()
    {
        return interstitialCached;
    }

    public void ShowInterstitial()
    {
        if (!interstitialCached)
            return;
        interstitialCached = false;
        Console.Out.WriteLine("Chartboost: interstitial shown");
    }

    public bool HasRewardedVideo()
    {
        return true;
    }

    public void ShowRewardedVideo()
    {
        Console.Out.WriteLine("Chartboost: rewarded video shown");
        if (rewardedEvent != null)
            rewardedEvent();
    }
}
