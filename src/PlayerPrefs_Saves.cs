/*
 * Wraps PlayerPrefs in static save and load calls for currency, ad and unlock flags, the player
 * name, difficulty and best scores per difficulty. Booleans are stored as ints, 1 for true and 0
 * for false. Saves_Creation fills in defaults for any key not yet present. On a fresh install,
 * loads made before it get the PlayerPrefs defaults of 0 or an empty string.
 */
using UnityEngine;

public class PlayerPrefs_Saves {

	#region PlayerPrefs_Saves_Keys

	/// <summary>
	/// Stored data is found by these key strings. Changing one, including the spelling of
	/// Difficutly, leaves earlier saved values unread.
	/// </summary>
	const string Consumables                = "Consumables";
	const string CanShowAds                 = "CanShowAds";
	const string LockedPlayers              = "LockedPlayers";
	const string LockedClassicPlayers       = "LockedClassicPlayers";
	const string LockedLegendaryPlayers     = "LockedLegendaryPlayers";
	const string LockedHatsPlayers          = "LockedHatsPlayers";


	const string PlayerName                 = "PlayerName";
	const string Difficutly                 = "Difficutly";
	const string BestScoreBEGINNER          = "BestScoreBEGINNER";
	const string BestScoreINTERMEDIATE      = "BestScoreINTERMEDIATE";
	const string BestScoreRANKED            = "BestScoreRANKED";

	#endregion

	public static void Saves_Creation()
	{
		// Counts the keys created on this run; all 11 missing means a first launch.
		int keys = 0;

		// Consumables 
		if (!PlayerPrefs.HasKey(Consumables))
		{
			PlayerPrefs.SetInt(Consumables, 0);
			keys++;
		}

		// CanShowAds 
		if (!PlayerPrefs.HasKey(CanShowAds))
		{
			SaveCanShowAds(true);
			keys++;
		}

		// LockedPlayers 
		if (!PlayerPrefs.HasKey(LockedPlayers))
		{
			SaveLockedPlayers(true);
			keys++;
		}

		// LockedClassicPlayers 
		if (!PlayerPrefs.HasKey(LockedClassicPlayers))
		{
			SaveLockedClassicPlayers(true);
			keys++;
		}

		// LockedLegendaryPlayers 
		if (!PlayerPrefs.HasKey(LockedLegendaryPlayers))
		{
			SaveLockedLegendaryPlayers(true);
			keys++;
		}

		// LockedHatsPlayers 
		if (!PlayerPrefs.HasKey(LockedHatsPlayers))
		{
			SaveLockedHatsPlayers(true);
			keys++;
		}


		/// PlayerName 
		if (!PlayerPrefs.HasKey(PlayerName))
		{
			// An empty name is stored, so HasKey is true from then on even though no name was
			// chosen.
			SavePlayer_Name(string.Empty);
			keys++;
		}

		/// Difficutly 
		if (!PlayerPrefs.HasKey(Difficutly))
		{
			PlayerPrefs.SetString(Difficutly, "INTERMEDIATE");
			keys++;
		}

		/// BestScoreBEGINNER 
		if (!PlayerPrefs.HasKey(BestScoreBEGINNER))
		{
			PlayerPrefs.SetInt(BestScoreBEGINNER, 0);
			keys++;
		}

		/// BestScoreINTERMEDIATE 
		if (!PlayerPrefs.HasKey(BestScoreINTERMEDIATE))
		{
			// Seeded from the older "BestScore" key, which reads as 0 when absent. An earlier best
			// score therefore carries over to INTERMEDIATE.
			PlayerPrefs.SetInt(BestScoreINTERMEDIATE, PlayerPrefs.GetInt("BestScore"));
			keys++;
		}

		/// BestScoreRANKED 
		if (!PlayerPrefs.HasKey(BestScoreRANKED))
		{
			PlayerPrefs.SetInt(BestScoreRANKED, 0);
			keys++;
		}


		// PlayerPrefs.Save runs here only when every key was new. Any partial seeding is written
		// only by a later save, such as Unity's own save on quit.
		if (keys == 11)
		{
			Debug.Log("PlayerPrefs Saves Created");
			PlayerPrefs.Save();
		}

	}

	/// <Summary>
	/// Consumables Saves
	/// </Summary>

	#region Consumables

	public static void SaveConsumables(int newConsumables)
	{
		// Adds to the stored total instead of replacing it: stored 5 with -2 gives 3. No bound is
		// applied, so the total can go below zero. Nothing is saved to disk here.
		int current = LoadConsumables();
		current += newConsumables;
		PlayerPrefs.SetInt(Consumables, current);
	}

	public static int LoadConsumables()
	{
		return PlayerPrefs.GetInt(Consumables);
	}

	#endregion

	/// <Summary>
	/// Ads Saves
	/// </Summary>

	#region CanShowAds

	public static void SaveCanShowAds(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(CanShowAds, saveValue);
	}

	public static bool LoadCanShowAds()
	{
		// Any stored value other than 1 reads as false. The same holds for every locked-players
		// flag below.
		bool returnValue = PlayerPrefs.GetInt(CanShowAds) == 1 ? true : false;
		return returnValue;
	}

	#endregion


	/// <Summary>
	/// LockedPlayers Saves
	/// </Summary>

	#region LockedPlayers

	#region All Players

	public static void SaveLockedPlayers(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(LockedPlayers, saveValue);
	}

	public static bool LoadLockedPlayers()
	{
		bool returnValue = PlayerPrefs.GetInt(LockedPlayers) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	#region Classic Players

	public static void SaveLockedClassicPlayers(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(LockedClassicPlayers, saveValue);
	}

	public static bool LoadLockedClassicPlayers()
	{
		bool returnValue = PlayerPrefs.GetInt(LockedClassicPlayers) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	#region Legendary Players

	public static void SaveLockedLegendaryPlayers(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(LockedLegendaryPlayers, saveValue);
	}

	public static bool LoadLockedLegendaryPlayers()
	{
		bool returnValue = PlayerPrefs.GetInt(LockedLegendaryPlayers) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	#region Hats Players

	public static void SaveLockedHatsPlayers(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(LockedHatsPlayers, saveValue);
	}

	public static bool LoadLockedHatsPlayers()
	{
		bool returnValue = PlayerPrefs.GetInt(LockedHatsPlayers) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	#endregion

	/// <Summary>
	/// MultiPlayer Save
	/// </Summary>

	#region Multiplayer

	public static void SavePlayer_Name(string name)
	{
		PlayerPrefs.SetString(PlayerName, name);
	}

	public static string LoadPlayer_Name()
	{
		string returnValue = PlayerPrefs.GetString(PlayerName);
		return returnValue;
	}

	#endregion

	/// <Summary>
	/// Scores Saves
	/// </Summary>

	#region Scores

	#region Difficulty

	public static void SaveDifficulty(string difficulty)
	{
		// Any string is accepted; nothing checks it against the three best-score suffixes.
		PlayerPrefs.SetString(Difficutly, difficulty);
	}

	public static string LoadDifficulty()
	{
		string returnValue = PlayerPrefs.GetString(Difficutly);
		return returnValue;
	}

	#endregion

	#region BEGINNER

	public static bool SaveBestScoreBEGINNER(int score)
	{
		bool returnValue = false;

		// Only a strictly higher score is stored, and the result tells the caller whether a new
		// record was set. With 40 stored, a score of 40 gives false and 41 gives true. The
		// INTERMEDIATE and RANKED versions work the same way.
		if (score > LoadBestScoreBEGINNER())
		{
			PlayerPrefs.SetInt(BestScoreBEGINNER, score);
			returnValue = true;
		}

		return returnValue;
	}

	public static int LoadBestScoreBEGINNER()
	{
		return PlayerPrefs.GetInt(BestScoreBEGINNER);
	}

	#endregion

	#region INTERMEDIATE

	public static bool SaveBestScoreINTERMEDIATE(int score)
	{
		bool returnValue = false;

		if (score > LoadBestScoreINTERMEDIATE())
		{
			PlayerPrefs.SetInt(BestScoreINTERMEDIATE, score);
			returnValue = true;
		}

		return returnValue;
	}

	public static int LoadBestScoreINTERMEDIATE()
	{
		return PlayerPrefs.GetInt(BestScoreINTERMEDIATE);
	}

	#endregion

	#region RANKED

	public static bool SaveBestScoreRANKED(int score)
	{
		bool returnValue = false;

		if (score > LoadBestScoreRANKED())
		{
			PlayerPrefs.SetInt(BestScoreRANKED, score);
			returnValue = true;
		}

		return returnValue;
	}

	public static int LoadBestScoreRANKED()
	{
		return PlayerPrefs.GetInt(BestScoreRANKED);
	}

	#endregion

	#endregion
}
