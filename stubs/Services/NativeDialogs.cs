// Stand-in for the mobile native dialogs plugin: a dialog prints itself and waits for the person's answer from the host.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

/// <summary>The one open dialog, answered by the host with a typed word.</summary>
public abstract class NativeDialog
{
    public static NativeDialog Open { get; private set; }

    /// <summary>True when the word answers the dialog, which then closes and completes.</summary>
    public abstract bool Answer(string word);

    protected void Show(string title, string message, string buttons)
    {
        Console.Out.WriteLine("Dialog: " + title);
        foreach (string line in message.Split('\n'))
            Console.Out.WriteLine("  " + line);
        Console.Out.WriteLine("  " + buttons);
        Open = this;
    }

    protected void Close()
    {
        if (Open == this)
            Open = null;
    }

    internal static void Clear()
    {
        Open = null;
    }
}

public class MobileNativeRateUs : NativeDialog
{
    public event Action<MNDialogResult> OnComplete;

    readonly string title, message, rate, later, no;
    string androidAppUrl = string.Empty;
    string appleId = string.Empty;

    public MobileNativeRateUs(string title, string message, string rate, string later, string no)
    {
        this.title = title;
        this.message = message;
        this.rate = rate;
        this.later = later;
        this.no = no;
    }

    public void SetAndroidAppUrl(string url)
    {
        androidAppUrl = url;
    }

    public void SetAppleId(string id)
    {
        appleId = id;
    }

    public void Start()
    {
        Show(title, message, "[" + rate + "] rate  [" + later + "] later  [" + no + "] no");
    }

    /// <summary>rate, later or no; rating opens the store page it was given.</summary>
    public override bool Answer(string word)
    {
        MNDialogResult result;
        switch (word.Trim().ToLowerInvariant())
        {
            case "rate": result = MNDialogResult.RATED; break;
            case "later": result = MNDialogResult.REMIND; break;
            case "no": result = MNDialogResult.DECLINED; break;
            default: return false;
        }
        Close();
        if (result == MNDialogResult.RATED && androidAppUrl != string.Empty)
            Application.OpenURL(androidAppUrl);
        if (OnComplete != null)
            OnComplete(result);
        return true;
    }
}

public class MobileNativeMessage : NativeDialog
{
    public event Action OnComplete;

    /// <summary>Shown at once, as the plugin does.</summary>
    public MobileNativeMessage(string title, string message)
    {
        Show(title, message, "[Ok] ok");
    }

    /// <summary>Any word closes the message.</summary>
    public override bool Answer(string word)
    {
        Close();
        if (OnComplete != null)
            OnComplete();
        return true;
    }
}
