using UnityEngine;

public enum App_Stores { None, Google, Amazon, IOS }

/// <summary>
/// Which store this build is for, and the rate page of each store.
/// </summary>
public class PackagesManager : MonoBehaviour
{
    [Header("Store")]
    public App_Stores whichStore;

    [Header("Rate Urls")]
    public string GoogleUrlRate;
    public string AmazonUrlRate;
    public string IOSUrlRate;

    /// <summary>
    /// The store page of this build, which is its rate page. None shares the Google page.
    /// </summary>
    public string GetShareURL()
    {
        if (whichStore == App_Stores.Amazon)
        {
            return AmazonUrlRate;
        }
        else if (whichStore == App_Stores.IOS)
        {
            return IOSUrlRate;
        }

        return GoogleUrlRate;
    }
}
