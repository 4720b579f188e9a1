/*
 * Serializable set of references to the game-over panel's buttons, texts, difficulty sprites and
 * values, grouped in the Inspector by headers. Its one piece of logic, SetRewardNumber, turns a
 * score into a bounded reward, stores it in finalReward and shows it on the consumables text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

[System.Serializable]
public class GameOver_Gui {

	[Header("Panels")]
	public GameObject thisPanel;
	public RectTransform thisRect;
	public GameObject HighScore;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Buttons")]
	public Button restart_Btn;
	public Button menu_Btn;
	public Button rate_Btn;
	public Button share_Btn;
	public Button consumables_Btn;
	public Button revive_Btn;

	 

	[Header("Images")]
	public Image difficultyImage;

	[Header("Texts")]
	public TextMeshProUGUI score_Txt;
	public TextMeshProUGUI bestScore_Txt;
	public TextMeshProUGUI consumablesNumber_Txt;

	[Header("Values")]
	public Sprite beginner;
	public Sprite intermediate;
	public Sprite ranked;
	[Range(0f,1f)]
	public float alphaAdButtons;
	public int finalReward;

	/// <summary>
	/// Scales the score by 0.005, truncates it to an int, then clamps it to 5..30; for example,
	/// 2000 gives 10, 500 gives 2 (raised to 5), and 10000 gives 50 (capped at 30).
	/// </summary>
	public void SetRewardNumber(float score) {
		var scoreMultipler = 0.005f;
		var minReward = 5;
		var maxReward = 30;
	
		finalReward = (int)(score * scoreMultipler);

		if (finalReward < minReward) {
			finalReward = minReward;
		}else if (finalReward > maxReward) {
			finalReward = maxReward;
		}
		// Needs consumablesNumber_Txt to be assigned, or this line throws.
		consumablesNumber_Txt.text = "+" + finalReward;
	}

}
