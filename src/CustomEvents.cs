using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class CustomEventsManager {
    /// <summary>
    /// User has been reviewed during game over page, show that he is interested into the rating system
    /// </summary>
    public static void Send_RateGameOverButton()
    {
        Debug.Log("Send_RateGameOverButton");

        Analytics.CustomEvent("Rate_GameOverButton");
    }

    /// <summary>
    /// The user has been prompted to rate the game
    /// </summary>
    public static void Send_RatePopUpPanel(string state)
    {
        Debug.Log("Send_RatePopUpPanel" + state);

        Analytics.CustomEvent("Rate_PopUpPanel", new Dictionary<string, object>
        {
            {"state", state},
        });
    }

    /// <summary>
    /// If user revive using ad, send the event. Parameter of this event is empty
    /// </summary>
    public static void Send_VideoRevive()
    {
        Debug.Log("Send_VideoRevive");

        Analytics.CustomEvent("Video_Revive");
    }

    /// <summary>
    /// If user wants free consumables, send event video consumables with the amount of video watched previously
    /// </summary>
    public static void Send_VideoConsumables(int amount)
    {
        Debug.Log("Send_VideoConsumables");

        Analytics.CustomEvent("Video_Consumables", new Dictionary<string, object>
        {
            {"amount", amount},
        });
    }

    /// <summary>
    /// Sends fixed sample values under the event name "gameOver".
    /// </summary>
    public static void Test()
    {

        Debug.Log("ffff");
        int potionCount = 5;
        int coinCount = 100;
        string weaponID = "Weapon_102";
        string placement = "gameOver";
        Analytics.CustomEvent(placement, new Dictionary<string, object>
  {
    { "potions", potionCount },
    { "coins", coinCount },
    { "activeWeapon", weaponID },
  });
    }
}

/// <summary>
/// Values meant for the state parameter of Send_RatePopUpPanel.
/// </summary>
public static class PopUpRatePanelState
{
    public static string YES = "YES";
    public static string NO = "NO";
    public static string LATER = "LATER";
}
