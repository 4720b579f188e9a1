/*
 * Serializable holder for a panel and its canvas group, assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Animation_Gui {

	[Header("Panels")]
	public GameObject thisPanel;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;
}
