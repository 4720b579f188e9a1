// Stand-in for the Unity Ads manager and the Unity Ads API it uses: a rewarded video that is always ready.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds_Manager : MonoBehaviour
{
    /// <summary>Raised when a rewarded video has been watched to the end.</summary>
    public static event Action rewardedEvent;

    const string rewardedPlacement = "rewardedVideo";

    public bool HasRewardedVideo()
    {
        return Advertisement.IsReady(rewardedPlacement);
    }

    public void ShowRewardAds()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(rewardedPlacement, options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished && rewardedEvent != null)
            rewardedEvent();
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>Prints the ad and reports it watched to the end.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.Out.WriteLine("Unity Ads: " + placementId + " shown");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
