/*
 * Serializable group of shop references, with layout values taken from the scene buttons at
 * runtime. InitializeButtonsValues copies the size and positions of the first three row-one
 * buttons and the row spacing into properties, so other code can lay out buttons from them.
 * CloseDefault_Items turns off every default item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Shop_Gui {

	[Header("Panels")]
	public GameObject thisPanel;

	[Header("Canvas Groups")]
	public CanvasGroup thisCanvasGroup;

	[Header("Shop Default Items")]
	public GameObject[] defaultItems;

	[Header("Shop Mask Items")]
	public ScrollRect maskScroll;
	public RectTransform scrollViewClassic;
	public RectTransform scrollViewLegendary;
	public RectTransform scrollViewHats;
	public RectTransform btn1_Row1;
	public RectTransform btn2_Row1;
	public RectTransform btn3_Row1;
	public RectTransform btn1_Row2;

	[Header("Buttons")]
	public Button back_Btn;
	public Button restorePurchases_Btn;
	public Button unlockAll;
	public Button unlockClassic;
	public Button unlockLegendary;
	public Button unlockHats;

	[Header("Texts")]
	public TextMeshProUGUI title_Txt;
	public TextMeshProUGUI consumables_Txt;

	[Header("Values")]
	public Color failBuyStart;
	public Color failBuyTarget;
	/// <summary>
	/// These properties are not serialized by Unity and stay at their defaults (zero) until
	/// InitializeButtonsValues runs.
	/// </summary>
	public Vector2 btn_Size { get; set; }
	public float btnDiffY { get; set; }
	public float btn1PosX { get; set; }
	public float btn2PosX { get; set; }
	public float btn3PosX { get; set; }
	public float btnY { get; set; }

	// Initialize values
	public void InitializeButtonsValues(){
		// Reads the current layout, so it must run after the rects are assigned and laid out.
		btn_Size = btn1_Row1.rect.size;
		// Absolute vertical gap between rows; for example, row-one y 100 and row-two y -50 give
		// 150.
		btnDiffY = Mathf.Abs (btn1_Row2.localPosition.y - btn1_Row1.localPosition.y);
		btn1PosX = btn1_Row1.localPosition.x;
		btn2PosX = btn2_Row1.localPosition.x;
		btn3PosX = btn3_Row1.localPosition.x;
		btnY = btn1_Row1.localPosition.y;
	}

	// Close default shop items
	public void CloseDefault_Items(){
		// An empty array does nothing, and a null entry throws.
		foreach (var go in defaultItems) {
			go.SetActive (false);
		}
	}
}
