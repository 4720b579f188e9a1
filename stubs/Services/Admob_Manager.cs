// Stand-in for the AdMob ad network manager: an interstitial that is there once requested.
using System;
using UnityEngine;

public class Admob_Manager : MonoBehaviour
{
    bool interstitialLoaded;

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
    }

    public bool HasInterstitial()
    {
        return interstitialLoaded;
    }

    public void ShowInterstitial()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Console.Out.WriteLine("AdMob: interstitial shown");
    }
}
