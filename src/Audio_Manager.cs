/*
 * Holds the game's sound effect and music sources and plays them on request. Awake reads the saved
 * sound and music switches, then starts the music. The music source ignores the global listener
 * volume, so the two switches stay independent: effects are muted through AudioListener.volume and
 * music through its own source volume.
 */
using UnityEngine;

public class Audio_Manager : MonoBehaviour {

	[Header("UI")]
	public AudioSource MenuClick_Audio;
	public AudioSource PlayerBuy_Audio;
	public AudioSource PlayerCancel_Audio;
	public AudioSource PlayerSelect_Audio;
	public AudioSource Upgrade_Audio;

	[Header("Game")]
	public AudioSource Consumable_Audio;
	public AudioSource Impact_Audio;
	public AudioSource Lose_Audio;
	public AudioSource Shape_Audio;

	[Header("Music")]
	public AudioSource BackGroundMusic_Audio;

	/// <summary>
	/// Game time of the last Impact sound that played. Because it starts at 0, any impact in the
	/// first half second of play stays silent.
	/// </summary>
	float lastImpactTime = 0;

	[Range(0,1)]
	[Header("Values")]
	public float backgroundMusicVolume;

	void Awake()
	{
		Audio_Init ();
		InitBackGroundMusic ();
	}

	void Audio_Init()
	{
		bool sound = PlayerPrefs_Settings.LoadSoundSetUp ();
		bool music = PlayerPrefs_Settings.LoadMusicSetUp ();

		if (sound) {
			SetAudioListernerVolume (1);
		} else {
			SetAudioListernerVolume (0);
		}

		if (music) {
			SetBackGroundMusicVolume (backgroundMusicVolume);
		} else {
			SetBackGroundMusicVolume (0);
		}
	}

	public void SetAudioListernerVolume(float value)
	{
		AudioListener.volume = value;
	}

	public void MenuClick()
	{
		MenuClick_Audio.Play ();
	}

	public void PlayerBuy()
	{
		PlayerBuy_Audio.Play ();
	}

	public void PlayerCancel()
	{
		PlayerCancel_Audio.Play ();
	}

	public void PlayerSelect()
	{
		PlayerSelect_Audio.Play ();
	}

	public void Upgrade()
	{
		Upgrade_Audio.Play ();
	}
	public void Shape()
	{
		Shape_Audio.Play ();
	}

	public void Consumable()
	{
		Consumable_Audio.Play ();
	}

	public void Impact()
	{
		// Allows at most one impact sound per 0.5 s. Hits at 1.0, 1.3 and 1.6 s play only at 1.0
		// and 1.6.
		if (Time.time - lastImpactTime >= .5f) {
			lastImpactTime = Time.time;
			Impact_Audio.Play ();
		}
	}

	public void Lose()
	{
		Lose_Audio.Play ();
	}

	void InitBackGroundMusic()
	{
		BackGroundMusic_Audio.ignoreListenerVolume = true;
		BackGroundMusic_Audio.Play ();
	}

	/// <summary>
	/// Changes only the music source, so it leaves the effects volume set by
	/// SetAudioListernerVolume as it was.
	/// </summary>
	public void SetBackGroundMusicVolume(float value)
	{
		BackGroundMusic_Audio.volume = value;
	}
}
