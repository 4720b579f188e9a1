// Stand-in for the app store's billing: it answers unpaid, so every purchase fails unless a test approves purchases.
using System;
using System.Collections.Generic;

public static class BillingStore
{
    /// <summary>Set only by tests; nothing in the game, stand-ins or start may set it.</summary>
    internal static bool ApprovePurchases;

    static readonly List<string> owned = new List<string>();

    /// <summary>Calls onDone(true) only with approval; approved non-consumables are kept for a restore.</summary>
    public static void Purchase(string productId, Action<bool> onDone, bool consumable = false)
    {
        if (!ApprovePurchases)
        {
            Console.Out.WriteLine("Billing: purchase of " + productId + " refused (not paid)");
            onDone(false);
            return;
        }
        Console.Out.WriteLine("Billing: purchase of " + productId + " approved");
        if (!consumable && !owned.Contains(productId))
            owned.Add(productId);
        onDone(true);
    }

    /// <summary>Calls onRestored for each owned non-consumable.</summary>
    public static void RestorePurchases(Action<string> onRestored)
    {
        Console.Out.WriteLine("Billing: restoring " + owned.Count + " purchase(s)");
        foreach (string productId in owned.ToArray())
            onRestored(productId);
    }

    internal static void Reset()
    {
        ApprovePurchases = false;
        owned.Clear();
    }
}
