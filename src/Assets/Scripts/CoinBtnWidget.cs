/*
 * Shows the player's coin count on a button. Clicking it suspends the current game panel and opens
 * the store.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinBtnWidget : MonoBehaviour {

	public UIButton coinBtn;
	public UILabel num;

	/// <summary>
	/// Live widgets add themselves here in Awake and remove themselves in OnDestroy, so all of them
	/// can be refreshed together.
	/// </summary>
	public static List<CoinBtnWidget> CoinWidgetList = new List<CoinBtnWidget> ();

	public void Init() {
		RefreshCoinText ();
		EventDelegate.Add(coinBtn.onClick, OnCoinBtnClickHandler);
	}

	void Awake() {
		Init ();
		CoinWidgetList.Add (this);
	}

	void OnDestroy () {
		CoinWidgetList.Remove (this);
	}

	public void RefreshCoinText() {
		num.text = "" + PlayerInfo.GetInstance().Coin;
	}

	private void OnCoinBtnClickHandler() {
		UIComponent com = LevelManager.GetInstance().CurGamePanel;
		if(com != null) com.Suspend(true);
		// The store receives the suspended panel, which may be null.
		StoreController.Create().SetSuspendComponent(com);
	
	}
}
