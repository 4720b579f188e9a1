/*
 * Captures the screen and shares it with a score message, through the Android share sheet or
 * through ShareIOS for other stores. Share captures and sends in one coroutine, while Capture only
 * grabs a paused frame for SharePrecaptured to send later. isProcessing stops a second coroutine
 * from starting while one runs. On the None and Google stores each capture is written as a PNG to
 * persistent data, and the Android intent points at that file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ShareManager : MonoBehaviour
{
    public PackagesManager packagesManager;
    string fileName = "Slide.png";
    string subject = "Slide.io!";
    string title = "Slide.io!";
    string text = "I just scored SCORE_HERE on Slide.io! That was so cool! Can you beat my score? ";

    bool isProcessing;

    int currentScore;

    string destination;
    Texture2D screenTexture;

    private void Start()
    {
        destination = Path.Combine(Application.persistentDataPath, fileName);
    }


    /// <summary>
    /// The score is stored even when a capture is already running and no new coroutine starts.
    /// </summary>
    public void Share(int score)
    {
        currentScore = score;

        if (!isProcessing)
            StartCoroutine("ShareCR");
    }

    IEnumerator ShareCR()
    {
        isProcessing = true;

        // The screen can only be read once the frame has finished rendering, hence this wait.
        yield return new WaitForEndOfFrame();
        TakeScreenshot();

        if (packagesManager.whichStore == App_Stores.None || packagesManager.whichStore == App_Stores.Google)
            ShareAndroid();
        else
            ShareIOS();


        isProcessing = false;
    }

    /// <summary>
    /// Sends whatever the last capture saved, without taking a new screenshot.
    /// </summary>
    public void SharePrecaptured(int score)
    {
        currentScore = score;

        if (packagesManager.whichStore == App_Stores.None || packagesManager.whichStore == App_Stores.Google)
            ShareAndroid();
        else
            ShareIOS();
    }

    public void Capture()
    {
        if (!isProcessing)
            StartCoroutine("CaptureCR");
    }

    IEnumerator CaptureCR()
    {
        // Pausing game time keeps gameplay still while the frame is grabbed. Afterwards the scale
        // is set to 1, not to any earlier value.
        Time.timeScale = 0;
        isProcessing = true;

        yield return new WaitForEndOfFrame();
        TakeScreenshot();

        isProcessing = false;
        Time.timeScale = 1;
    }

    void TakeScreenshot()
    {
        // The previous capture's texture is released before a new one is made.
        if (screenTexture != null)
            Destroy(screenTexture);
        screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        if (packagesManager.whichStore == App_Stores.None || packagesManager.whichStore == App_Stores.Google)
        {
            byte[] dataToSave = screenTexture.EncodeToPNG();
            // The same file is overwritten each time, so only the latest capture is shared.
            File.WriteAllBytes(destination, dataToSave);
        }
    }

    void ShareAndroid()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), BuildMessage());

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    void ShareIOS()
    {
    }

    private string BuildMessage()
    {
        string message = text.Replace("SCORE_HERE", currentScore + string.Empty);
        var link = packagesManager.GetShareURL();

        message += link;

        return message;
    }
}
