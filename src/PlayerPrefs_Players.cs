/*
 * Keeps the shop's regular, legendary and hat entries in step with PlayerPrefs, where each entry's
 * columnName is a key that holds its status string. PlayersSave_Creation writes defaults for
 * missing keys and fills AllShopPlayers. The unlocked list, the full list and the enemy pick read
 * AllShopPlayers, so PlayersSave_Creation must run first. PlayersLoad_Status copies stored
 * statuses onto the entries, and the sort methods reorder each array by price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerPrefs_Players : MonoBehaviour
{
    [Header("Values")]
    public string DefaultColumn;
    /// <summary>
    /// Filled in regular, legendary, hats order. Each call appends again, so a second call lists
    /// every entry twice.
    /// </summary>
    public List<PlayersSetUp> AllShopPlayers = new List<PlayersSetUp>();

    [Header("Players")]
    public PlayersSetUp[] Players_SetUp;
    public PlayersSetUp[] PlayersLegendary_SetUp;
    public PlayersSetUp[] PlayersHats_SetUp;

    public SortOrder SortOrder;

    [Header("Players Meshes")]
    public Mesh[] Meshes;
    public SphereMeshes sphereMesh;

    /// <summary>
    /// PlayerPrefs key that stores the selected player's column name.
    /// </summary>
    public static string SelectedPlayer_Name = "SelectedPlayer_Name";

    public void PlayersSave_Creation()
    {
        // Counts keys written in this call. PlayerPrefs.Save runs only when every key was new; for
        // example 5 + 2 + 3 entries plus the selection key gives 11.
        int counter = 0;

        // Selected Player Name
        if (!PlayerPrefs.HasKey(SelectedPlayer_Name))
        {
            SaveSelectedPlayer_Name(DefaultColumn);
            counter += 1;
        }

        for (int i = 0; i < Players_SetUp.Length; i++)
        {
            string tempColumnName = Players_SetUp[i].columnName;
            string tempStatus = Players_SetUp[i].status;

            if (!PlayerPrefs.HasKey(tempColumnName))
            {
                // Existing keys are never overwritten, so saved statuses survive later runs.
                PlayerPrefs.SetString(tempColumnName, tempStatus);
                counter += 1;
            }

            AllShopPlayers.Add(Players_SetUp[i]);
        }

        for (int i = 0; i < PlayersLegendary_SetUp.Length; i++)
        {
            string tempColumnName = PlayersLegendary_SetUp[i].columnName;
            string tempStatus = PlayersLegendary_SetUp[i].status;

            if (!PlayerPrefs.HasKey(tempColumnName))
            {
                PlayerPrefs.SetString(tempColumnName, tempStatus);
                counter += 1;
            }

            AllShopPlayers.Add(PlayersLegendary_SetUp[i]);
        }

        for (int i = 0; i < PlayersHats_SetUp.Length; i++)
        {
            string tempColumnName = PlayersHats_SetUp[i].columnName;
            string tempStatus = PlayersHats_SetUp[i].status;

            if (!PlayerPrefs.HasKey(tempColumnName))
            {
                PlayerPrefs.SetString(tempColumnName, tempStatus);
                counter += 1;
            }

            AllShopPlayers.Add(PlayersHats_SetUp[i]);
        }


        if (counter == Players_SetUp.Length + PlayersLegendary_SetUp.Length + PlayersHats_SetUp.Length + 1)
        {
            Debug.Log("PlayerPrefs Players Created");

            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Entries without a stored key keep their inspector status.
    /// </summary>
    public void PlayersLoad_Status()
    {
        for (int i = 0; i < Players_SetUp.Length; i++)
        {
            string tempColumnName = Players_SetUp[i].columnName;

            if (PlayerPrefs.HasKey(tempColumnName))
            {
                Players_SetUp[i].status = PlayerPrefs.GetString(tempColumnName);
            }
        }

        for (int i = 0; i < PlayersLegendary_SetUp.Length; i++)
        {
            string tempColumnName = PlayersLegendary_SetUp[i].columnName;

            if (PlayerPrefs.HasKey(tempColumnName))
            {
                PlayersLegendary_SetUp[i].status = PlayerPrefs.GetString(tempColumnName);
            }
        }

        for (int i = 0; i < PlayersHats_SetUp.Length; i++)
        {
            string tempColumnName = PlayersHats_SetUp[i].columnName;

            if (PlayerPrefs.HasKey(tempColumnName))
            {
                PlayersHats_SetUp[i].status = PlayerPrefs.GetString(tempColumnName);
            }
        }
    }

    /// <summary>
    /// Makes two passes: the first counts keys whose stored value is exactly "unlocked", and the
    /// second fills an array of that size in list order. It reads PlayerPrefs rather than the
    /// status fields, so unlocks made with UnLockPlayer show up without a reload.
    /// </summary>
    public string[] ReturnUnLockedPlayers()
    {
        string[] columnNames;

        // COUNTER OF UNLOCKES PLAYERS

        int counter = 0;

        for (int i = 0; i < AllShopPlayers.Count; i++)
        {
            string tempColumnName = AllShopPlayers[i].columnName;

            if (PlayerPrefs.GetString(tempColumnName).Equals("unlocked"))
            {
                counter += 1;
            }
        }

        columnNames = new string[counter];

        // INSERT UNLOCKED PLAYERS

        counter = 0;

        for (int i = 0; i < AllShopPlayers.Count; i++)
        {
            string tempColumnName = AllShopPlayers[i].columnName;

            if (PlayerPrefs.GetString(tempColumnName).Equals("unlocked"))
            {
                columnNames[counter] = tempColumnName;

                counter += 1;
            }
        }

        return columnNames;
    }

    public string[] ReturnAllPlayers()
    {
        string[] columnNames;

        columnNames = new string[AllShopPlayers.Count];

        for (int i = 0; i < AllShopPlayers.Count; i++)
        {
            string tempColumnName = AllShopPlayers[i].columnName;

            columnNames[i] = tempColumnName;
        }

        return columnNames;
    }

    public GameObject ReturnEnemy()
    {
        // The integer Random.Range excludes its upper bound, so any index of the list can be
        // drawn.
        int ran = Random.Range(0, AllShopPlayers.Count);

        return AllShopPlayers[ran].playerEnemy;
    }

    public static void SaveSelectedPlayer_Name(string name)
    {
        PlayerPrefs.SetString(SelectedPlayer_Name, name);
    }

    public static string LoadSelectedPlayer_Name()
    {
        string tempName = PlayerPrefs.GetString(SelectedPlayer_Name);

        return tempName;
    }

    /// <summary>
    /// Writes the key without calling PlayerPrefs.Save.
    /// </summary>
    public static void UnLockPlayer(string columnName)
    {
        PlayerPrefs.SetString(columnName, "unlocked");
    }

    /// <summary>
    /// Maps the SphereMeshes values in the order checked to Meshes[0] through Meshes[5], so Meshes
    /// needs six entries. Any other value returns null.
    /// </summary>
    public Mesh ReturnMesh()
    {
        if (sphereMesh == SphereMeshes.Sphere_110)
        {
            return Meshes[0];
        }
        else if (sphereMesh == SphereMeshes.Sphere_220)
        {
            return Meshes[1];
        }
        else if (sphereMesh == SphereMeshes.Sphere_312)
        {
            return Meshes[2];
        }
        else if (sphereMesh == SphereMeshes.Sphere_420)
        {
            return Meshes[3];
        }
        else if (sphereMesh == SphereMeshes.Sphere_544)
        {
            return Meshes[4];
        }
        else if (sphereMesh == SphereMeshes.SphereUnity)
        {
            return Meshes[5];
        }

        return null;
    }

    /// <summary>
    /// Reorders only the three arrays; AllShopPlayers keeps its order.
    /// </summary>
    public void Sort()
    {
        if (SortOrder == SortOrder.Ascending)
        {
            SortAscending();
        }
        else if (SortOrder == SortOrder.Descending)
        {
            SortDescending();
        }
    }

    /// <summary>
    /// Exchange sort on each array: position i swaps with any later, cheaper entry, so it ends
    /// holding the cheapest of the rest. Example: 30, 10, 20 becomes 10, 30, 20 and then 10, 20,
    /// 30.
    /// </summary>
    void SortAscending()
    {
        // SORT PLAYERS

        for (int i = 0; i < Players_SetUp.Length; i++)
        {
            for (int j = i + 1; j < Players_SetUp.Length; j++)
            {
                if (Players_SetUp[i].price > Players_SetUp[j].price)
                {
                    PlayersSetUp temp = Players_SetUp[i];
                    Players_SetUp[i] = Players_SetUp[j];
                    Players_SetUp[j] = temp;
                }
            }
        }

        // SORT LEGENDARY PLAYERS

        for (int i = 0; i < PlayersLegendary_SetUp.Length; i++)
        {
            for (int j = i + 1; j < PlayersLegendary_SetUp.Length; j++)
            {
                if (PlayersLegendary_SetUp[i].price > PlayersLegendary_SetUp[j].price)
                {
                    PlayersSetUp temp = PlayersLegendary_SetUp[i];
                    PlayersLegendary_SetUp[i] = PlayersLegendary_SetUp[j];
                    PlayersLegendary_SetUp[j] = temp;
                }
            }
        }

        // SORT HATS PLAYERS

        for (int i = 0; i < PlayersHats_SetUp.Length; i++)
        {
            for (int j = i + 1; j < PlayersHats_SetUp.Length; j++)
            {
                if (PlayersHats_SetUp[i].price > PlayersHats_SetUp[j].price)
                {
                    PlayersSetUp temp = PlayersHats_SetUp[i];
                    PlayersHats_SetUp[i] = PlayersHats_SetUp[j];
                    PlayersHats_SetUp[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// The same exchange sort with the comparison flipped, so the highest price ends up first.
    /// Equal prices never swap.
    /// </summary>
    void SortDescending()
    {
        // SORT PLAYERS

        for (int i = 0; i < Players_SetUp.Length; i++)
        {
            for (int j = i + 1; j < Players_SetUp.Length; j++)
            {
                if (Players_SetUp[i].price < Players_SetUp[j].price)
                {
                    PlayersSetUp temp = Players_SetUp[i];
                    Players_SetUp[i] = Players_SetUp[j];
                    Players_SetUp[j] = temp;
                }
            }
        }

        // SORT LEGENDARY PLAYERS

        for (int i = 0; i < PlayersLegendary_SetUp.Length; i++)
        {
            for (int j = i + 1; j < PlayersLegendary_SetUp.Length; j++)
            {
                if (PlayersLegendary_SetUp[i].price < PlayersLegendary_SetUp[j].price)
                {
                    PlayersSetUp temp = PlayersLegendary_SetUp[i];
                    PlayersLegendary_SetUp[i] = PlayersLegendary_SetUp[j];
                    PlayersLegendary_SetUp[j] = temp;
                }
            }
        }

        // SORT HATS PLAYERS

        for (int i = 0; i < PlayersHats_SetUp.Length; i++)
        {
            for (int j = i + 1; j < PlayersHats_SetUp.Length; j++)
            {
                if (PlayersHats_SetUp[i].price < PlayersHats_SetUp[j].price)
                {
                    PlayersSetUp temp = PlayersHats_SetUp[i];
                    PlayersHats_SetUp[i] = PlayersHats_SetUp[j];
                    PlayersHats_SetUp[j] = temp;
                }
            }
        }
    }
}

/// <summary>
/// One shop entry: columnName is its PlayerPrefs key and status is the stored string, which the
/// unlock checks compare with "unlocked".
/// </summary>
[Serializable]
public class PlayersSetUp
{
    [Header("Values")]
    public string columnName;
    public string status;
    public int price;

    [Header("Component Values")]
    public GameObject player;
    public GameObject playerShop;
    public GameObject playerEnemy;
    public Sprite shopSprite;
}
