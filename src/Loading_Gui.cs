/*
 * Serializable references for the loading panel and title, plus an Inspector-set delay value.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Loading_Gui {

	[Header("Panels")]
	public GameObject thisPanel;
	public RectTransform titleRect;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Values")]
	public float Loading_Delay;
}
