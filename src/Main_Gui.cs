/*
 * Serializable set of main-menu references wired in the Inspector: the panel and its rect, play,
 * shop, tutorial, leaderboard and difficulty-stepping buttons, music and sound toggles, the title
 * text and player name input. It also holds the difficulty image and sprites for three difficulty
 * levels and for on/off music and sound states, which other code can swap in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

[System.Serializable]
public class Main_Gui {

	[Header("Panels")]
	public GameObject thisPanel;
	public RectTransform thisRect;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Buttons")]
	public Button play_Btn;
	public Button playMultiPlayer;
	public Button shop_Btn;
	public Button tutorial_Btn;
	public Button inAppGui_Btn;
	public Button leaderboard_Btn;
	public Button nextDifficulty_Btn;
	public Button previousDifficulty_Btn;

	[Header("Toggles")]
	public Toggle music_Toggle;
	public Toggle sound_Toggle;

	[Header("Texts")]
	public TextMeshProUGUI titleText;
	/// <summary>
	/// This is a legacy UnityEngine.UI InputField, not a TextMeshPro one, despite its Texts header.
	/// </summary>
	public InputField playerNameInput;

	[Header("Images")]
	public Image difficultyImage;


	[Header("Values")]
	public Sprite beginner;
	public Sprite intermediate;
	public Sprite ranked;
	public Sprite musicIsOn;
	public Sprite musicIsOff;
	public Sprite soundIsOn;
	public Sprite soundIsOff;
}
