using UnityEngine;

/// <summary>
/// Static wrappers over Unity PlayerPrefs for the player's settings. Booleans are stored as 0 or 1,
/// as in PlayerPrefs_Saves. The callers never save afterwards, so each Save* here saves at once.
/// </summary>
public static class PlayerPrefs_Settings {

	#region PlayerPrefs_Settings_Keys

	const string SoundSetUp                 = "SoundSetUp";
	const string MusicSetUp                 = "MusicSetUp";
	const string TouchInput                 = "TouchInput";
	const string ShowRatePopUp              = "ShowRatePopUp";
	const string TutorialStartMenu          = "TutorialStartMenu";

	#endregion

	public static void Settings_Creation()
	{
		// Counts how many of the five keys below had to be created.
		int keys = 0;

		// SoundSetUp 
		if (!PlayerPrefs.HasKey(SoundSetUp))
		{
			PlayerPrefs.SetInt(SoundSetUp, 1);
			keys++;
		}

		// MusicSetUp 
		if (!PlayerPrefs.HasKey(MusicSetUp))
		{
			PlayerPrefs.SetInt(MusicSetUp, 1);
			keys++;
		}

		// TouchInput 
		if (!PlayerPrefs.HasKey(TouchInput))
		{
			// A fresh install steers with the joystick.
			PlayerPrefs.SetString(TouchInput, "Joystick");
			keys++;
		}

		// ShowRatePopUp 
		if (!PlayerPrefs.HasKey(ShowRatePopUp))
		{
			PlayerPrefs.SetInt(ShowRatePopUp, 1);
			keys++;
		}

		// TutorialStartMenu 
		if (!PlayerPrefs.HasKey(TutorialStartMenu))
		{
			// The tutorial opens on the controls page.
			PlayerPrefs.SetInt(TutorialStartMenu, 0);
			keys++;
		}

		// Flushes to disk only when all five keys were missing, which happens on a first launch.
		if (keys == 5)
		{
			Debug.Log("PlayerPrefs Settings Created");
			PlayerPrefs.Save();
		}
	}

	/// <Summary>
	/// Audio Settings
	/// </Summary>

	#region Sound

	public static void SaveSoundSetUp(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(SoundSetUp, saveValue);
		PlayerPrefs.Save();
	}

	public static bool LoadSoundSetUp()
	{
		bool returnValue = PlayerPrefs.GetInt(SoundSetUp) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	#region Music

	public static void SaveMusicSetUp(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(MusicSetUp, saveValue);
		PlayerPrefs.Save();
	}

	public static bool LoadMusicSetUp()
	{
		bool returnValue = PlayerPrefs.GetInt(MusicSetUp) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	/// <Summary>
	/// Controls Settings
	/// </Summary>

	#region TouchInput

	/// <summary>
	/// "Joystick" or "Touch".
	/// </summary>
	public static void SaveTouchInput(string input)
	{
		PlayerPrefs.SetString(TouchInput, input);
		PlayerPrefs.Save();
	}

	public static string LoadTouchInput()
	{
		string returnValue = PlayerPrefs.GetString(TouchInput);
		return returnValue;
	}

	#endregion

	/// <Summary>
	/// Rate PopUp Settings
	/// </Summary>

	#region ShowRatePopUp

	public static void SaveCanShowRatePopUp(bool status)
	{
		int saveValue = status == false ? 0 : 1;
		PlayerPrefs.SetInt(ShowRatePopUp, saveValue);
		PlayerPrefs.Save();
	}

	public static bool LoadShowRatePopUp()
	{
		bool returnValue = PlayerPrefs.GetInt(ShowRatePopUp) == 1 ? true : false;
		return returnValue;
	}

	#endregion

	/// <Summary>
	/// Tutorial Settings
	/// </Summary>

	#region TutorialStartMenu

	/// <summary>
	/// 0 controls, 1 upgrades, 2 buffs.
	/// </summary>
	public static void SaveTutorialStartMenu(int page)
	{
		PlayerPrefs.SetInt(TutorialStartMenu, page);
		PlayerPrefs.Save();
	}

	public static int LoadTutorialStartMenu()
	{
		return PlayerPrefs.GetInt(TutorialStartMenu);
	}

	#endregion
}
