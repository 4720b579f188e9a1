/*
 * Serializable group of references for the in-app purchase panel: its canvas group and the unlock,
 * gem pack, no-ads and skip buttons.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InApp_Gui {

	[Header("Panels")]
	public GameObject thisPanel;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Buttons")]
	public Button unlockAll_Btn;
	public Button unlockClassic;
	public Button unlockLegendary;
	public Button unlockHats;
	public Button packGemsLow;
	public Button packGemsMid;
	public Button packGemsHigh;
	public Button noAds_Btn;
	public Button skip_Btn;

}
