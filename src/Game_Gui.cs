/*
 * Serializable group of in-game UI references (panel, boost, control toggles, joystick and touch
 * input, name and length texts) plus a plain length counter.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Game_Gui {

	[Header("Panels")]
	public GameObject thisPanel;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Buttons")]
	public Boost boost;

	[Header("Toggles")]
	public Toggle joystick_Toggle;
	public Toggle touch_Toggle;

	[Header("Texts")]
	public TextMeshProUGUI playerNameText;
	public TextMeshProUGUI lengthText;

	[Header("Values")]
	public GameObject joysticksParent;
	public Joystick joystick;
	public TouchPanel touchPanel;

	public int length;
}
