/*
 * Each Purchase method passes one product id to BillingStore.Purchase and acts in its callback
 * only when done is true, calling the matching unlock on ui_Manager. The gem pack is the one
 * purchase made as a consumable, and it saves 1200 through PlayerPrefs_Saves instead of calling
 * ui_Manager. RestorePurchases calls the same unlocks for the ids the store reports, passing false
 * where a purchase passes true. ui_Manager has to be assigned before any callback arrives, since
 * no callback checks it for null.
 */
using UnityEngine;

/// <summary>
/// Buys through the store's billing and hands a completed purchase on to Ui_Manager. A refused
/// purchase changes nothing.
/// </summary>
public class InAppManager : MonoBehaviour
{
    [Header("References")]
    public Ui_Manager ui_Manager;

    /// <summary>
    /// Each id is both sent to the store and compared in RestorePurchases, so changing a value
    /// changes both.
    /// </summary>
    const string NoAds = "no_ads";
    const string AllPlayers = "all_players";
    const string PlayersClassic = "players_classic";
    const string PlayersLegendary = "players_legendary";
    const string PlayersHats = "players_hats";
    const string GemPack_1200 = "gem_pack_1200";

    public void PurchaseNoAds()
    {
        BillingStore.Purchase(NoAds, (bool done) => {
            if (done) ui_Manager.UnlockNoAds();
        });
    }

    public void PurchaseAllPlayers()
    {
        BillingStore.Purchase(AllPlayers, (bool done) => {
            if (done) ui_Manager.UnlockAllPlayers(true);
        });
    }

    public void PurchasePlayersClassic()
    {
        BillingStore.Purchase(PlayersClassic, (bool done) => {
            if (done) ui_Manager.UnlockAllPlayersClassic(true);
        });
    }

    public void PurchasePlayersLegendary()
    {
        BillingStore.Purchase(PlayersLegendary, (bool done) => {
            if (done) ui_Manager.UnlockAllPlayersLegendary(true);
        });
    }

    public void PurchasePlayersHats()
    {
        BillingStore.Purchase(PlayersHats, (bool done) => {
            if (done) ui_Manager.UnlockAllPlayersHats(true);
        });
    }

    public void PurchaseGemPack_1200()
    {
        // A consumable: it is added each time and never restored.
        BillingStore.Purchase(GemPack_1200, (bool done) => {
            if (done)
            {
                PlayerPrefs_Saves.SaveConsumables(1200);
                // Flushes PlayerPrefs at once, so the added gems are on disk even if the app quits
                // before another save.
                PlayerPrefs.Save();
            }
        }, true);
    }

    /// <summary>
    /// Owned non-consumables are applied again, with no sound.
    /// </summary>
    public void RestorePurchases()
    {
        BillingStore.RestorePurchases((string productId) => {
            // An id that matches none of the five, such as the gem pack's, is ignored.
            if (productId == NoAds)
            {
                ui_Manager.UnlockNoAds();
            }
            else if (productId == AllPlayers)
            {
                ui_Manager.UnlockAllPlayers(false);
            }
            else if (productId == PlayersClassic)
            {
                ui_Manager.UnlockAllPlayersClassic(false);
            }
            else if (productId == PlayersLegendary)
            {
                ui_Manager.UnlockAllPlayersLegendary(false);
            }
            else if (productId == PlayersHats)
            {
                ui_Manager.UnlockAllPlayersHats(false);
            }
        });
    }
}
