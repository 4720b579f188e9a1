/*
 * Serializable tutorial UI references: the main, controls, upgrades and buffs panels with their
 * toggles and canvas groups, plus upgrade button objects. InitializeUpgradeButtons turns the
 * parent upgrade object and each entry of UpgradeButtonsGOs into an UpgradeButton that caches its
 * Button, RectTransform, Image and child text. The UpgradeButtonParent and UpgradeButtons
 * properties are not serialized and stay null until that method runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Tutorial_Gui {
	[Header("Panels")]
	public GameObject thisPanel;
	public GameObject controlPanel;
	public GameObject upgradesPanel;
	public GameObject buffsPanel;

	public GameObject UpgradeButtonParentGO;
	public GameObject[] UpgradeButtonsGOs;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;
	public CanvasGroup controlToggleCanvasGroup;
	public CanvasGroup upgradesToggleCanvasGroup;
	public CanvasGroup buffsToggleCanvasGroup;

	[Header("Toggles")]
	public Toggle controls_Toggle;
	public Toggle upgrades_Toggle;
	public Toggle buffs_Toggle;

	[Header("Buttons")]
	public Button previousUpgrade_Btn;
    public Button skip_Btn;

	public UpgradeButton UpgradeButtonParent { get; set; }
	public UpgradeButton[] UpgradeButtons { get; set; }

	/// <summary>
	/// Every object used, the parent included, must have at least one child whose first child
	/// carries a TextMeshProUGUI, or GetChild(0) throws.
	/// </summary>
	public void InitializeUpgradeButtons(){
		UpgradeButtonParent = new UpgradeButton ();
		// The array is the same length as UpgradeButtonsGOs, so index i in one matches index i in
		// the other; an empty source gives an empty array.
		UpgradeButtons = new UpgradeButton[UpgradeButtonsGOs.Length];

		UpgradeButton parentUpg = new UpgradeButton ();
		parentUpg.btn = UpgradeButtonParentGO.GetComponent<Button> ();
		parentUpg.btnRect = UpgradeButtonParentGO.GetComponent<RectTransform>();
		parentUpg.btnImg = UpgradeButtonParentGO.GetComponent<Image> ();
		// Takes the label from the first child only, so the child order in the hierarchy matters.
		parentUpg.btnText = UpgradeButtonParentGO.transform.GetChild (0).GetComponent<TextMeshProUGUI> ();
		UpgradeButtonParent = parentUpg;

		for (int i = 0; i < UpgradeButtonsGOs.Length; i++) {
			UpgradeButton upg = new UpgradeButton ();
			upg.btn = UpgradeButtonsGOs [i].GetComponent<Button> ();
			upg.btnRect = UpgradeButtonsGOs [i].GetComponent<RectTransform>();
			upg.btnImg = UpgradeButtonsGOs [i].GetComponent<Image> ();
			upg.btnText = UpgradeButtonsGOs [i].transform.GetChild (0).GetComponent<TextMeshProUGUI> ();

			UpgradeButtons [i] = upg;
		}
	}

	/// <summary>
	/// Plain holder for the components of a single upgrade button, filled by
	/// InitializeUpgradeButtons.
	/// </summary>
	public class UpgradeButton{
		public Button btn;
		public RectTransform btnRect;
		public Image btnImg;
		public TextMeshProUGUI btnText;
	}
}
