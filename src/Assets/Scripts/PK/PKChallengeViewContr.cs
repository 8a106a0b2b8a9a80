/*
 * Fills the PK challenge list and refreshes it on demand. Init and RefreshSuccess both read the
 * opponent list and the challenge and win coin amounts from the server reply, update the reward
 * label and pass each record to a row. The refresh button sends PK_FIND_OPPONENT and, after a
 * success, stays disabled for a three-second countdown driven by RunTime.
 */
using UnityEngine;
using System.Collections;

public class PKChallengeViewContr : MonoBehaviour
{
    public PKCreateViewContr createViewContr;
	public PKChallengeUnitContr[] opponent;
	public UILabel addCoinNum;
	public UILabel addStarNum;
	public UIButton recBtn;
	public UILabel recBtnLab;

	int coinCreate_;
    /// <summary>
    /// These starting values are what is passed to TryGetInt when a reply is read; coinCreate_
    /// starts at 0.
    /// </summary>
    int coinThreat_ = 25;
	int winCoin_ = 30;
	DialogBoxPanel dialogBox_ = null;
	public void Init(MiniJson.JsonValue json){

		MiniJson.JsonValue ptList = json.Get("ptList");
        coinThreat_ = json.Get("coinThreat").TryGetInt(coinThreat_);
		winCoin_ = json.Get("winCoin").TryGetInt(winCoin_);
		// Only Init reads the creation cost; RefreshSuccess keeps the last value.
		coinCreate_ = json.Get("coinCreate").TryGetInt(coinCreate_);
		SetAddCoin();
		SetUnits(ptList);
		recBtn.isEnabled = true;
		recBtnLab.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_rival.ToString());
		EventDelegate.Add(recBtn.onClick,RefreshPK);
	}

	void HintCreatePK(){
		string numText;
		if(coinCreate_>0)
		{
			numText = coinCreate_ + "/0|";
		}
		else
		{
			numText = "免费";
		}
		// The dialog's callbacks close it through the dialogBox_ field, which holds the panel
		// created here.
		dialogBox_ = DialogBoxPanel.Create("找不到对手,是否创建?",numText,
		                                   () => {
											createViewContr.OnCreate();
                                            dialogBox_.CloseBoxPanel();
                                           },
		                                   () => {
                                            dialogBox_.CloseBoxPanel();
                                           });
	}

	void SetUnits(MiniJson.JsonValue json){
			// All rows are hidden first, so rows beyond the new list length stay hidden.
			foreach (PKChallengeUnitContr u in opponent) u.gameObject.SetActive(false);
			if (json.GetLength() <= 0) {
				Debug.Log ("找不到合适的对手");
				HintCreatePK();
				return;
			}
			int length = json.GetLength ();

			// Opponents beyond the number of rows are ignored.
			if (length > opponent.Length) {
				length = opponent.Length;
			}
			for (int i = 0; i < length; i++) {
				PKChallengeUnitContr unit = opponent [i];
				unit.gameObject.SetActive (true);
                unit.SetInfo(json.Get(i), coinThreat_);
			}


	}

	void SetAddCoin(){
		addCoinNum.text = "+" + winCoin_;

	}


	void RefreshPK(){
		Debug.Log ("查找刷新挑战信息！");
		SocketNetCommand sendData = new SocketNetCommand (NetProtocol.PK_FIND_OPPONENT, new NetCallbackFun (RefreshSuccess), new NetCallbackFun (RefreshFail));
		sendData.IsSendAgain = true;
		sendData.Add ("gpId", PlayerInfo.GetInstance ().GpId);
        sendData.Add ("isAutoGrantAward", false);
		SocketManager.GetInstance ().Send (sendData);
	}

	void RefreshSuccess(MiniJson.JsonValue json){
		Debug.Log("挑战对象刷新成功：" + MiniJson.JsonUtility.ToString(json));
		int awardCoin;
		awardCoin = json.Get("awardCoin").GetInt();
		if (awardCoin > 0)
		{
			TopTipController.Create("恭喜你获得周榜排名奖励，" + awardCoin + "/0|");
			ShowGoldPanel.Create();
		}
		MiniJson.JsonValue ptList = json.Get("ptList");
        coinThreat_ = json.Get("coinThreat").TryGetInt(coinThreat_);
		winCoin_ = json.Get("winCoin").TryGetInt(winCoin_);
		SetAddCoin();
		SetUnits(ptList);
		recBtn.isEnabled = false;
		StartCoroutine(RunTime());
	}
	
	void RefreshFail(MiniJson.JsonValue json){
		// Only logs; the list and button state are left unchanged.
		Debug.Log ("挑战对象刷新失败，请确认网络状态！");
	}

	IEnumerator RunTime(){
		float curRunTime = 3;
		while (curRunTime >= 0) {
			// Convert.ToInt32 rounds to the nearest integer, so 2.7 s shows 3 and 0.4 s shows 0;
			// the loop ends once the time drops below zero.
			int t = System.Convert.ToInt32 (curRunTime);
			recBtnLab.text =  string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_cooling.ToString()),t);
			yield return 0;
			curRunTime -= Time.deltaTime;
		}
		recBtn.isEnabled = true;
		recBtnLab.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_rival.ToString());
	}
}
