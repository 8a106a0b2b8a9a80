/*
 * Adds the coin button widget prefab as a child during Awake and forwards coin-text refreshes to
 * it. RefreshCoinText works only after this Awake has run.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
[RequireComponent(typeof(UIPanel))]
public class CoinBtnWidgetAdd : MonoBehaviour {

	private static string GUI_PATH = "Widgets/CoinBtnWidget";
	private CoinBtnWidget coinBtnWidget;

	void Awake() {
		GameObject obj = NGUITools.AddChild(this.gameObject , Resources.Load(GUI_PATH) as GameObject);
		coinBtnWidget = obj.GetComponent<CoinBtnWidget>();

	}

	public void RefreshCoinText() {
		this.coinBtnWidget.RefreshCoinText();
	}
}
