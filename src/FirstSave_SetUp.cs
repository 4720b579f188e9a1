/*
 * On Awake, creates default settings, saves and player entries in PlayerPrefs, then loads stored
 * player statuses, so loading finds the keys.
 */
using UnityEngine;


public class FirstSave_SetUp : MonoBehaviour
{
    [Header("References")]
    public PlayerPrefs_Players playerPrefs_Players;

    void Awake()
    {
        PlayerPrefs_Settings.Settings_Creation();
        PlayerPrefs_Saves.Saves_Creation();
        playerPrefs_Players.PlayersSave_Creation();
        playerPrefs_Players.PlayersLoad_Status();
    }
}
