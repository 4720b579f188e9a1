/*
 * Serializable references for the unlock panel, its camera object, canvas group and OK button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopUnlock_Gui {

	[Header("Panels")]
	public GameObject thisPanel;
	public GameObject unlockCamera;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Buttons")]
	public Button ok_Btn;
}
