/*
 * Shows the result panel after a challenge game: it animates the score counting up, reports the
 * score to the server, and fills in coins, best score and a new-record animation once the reply
 * arrives. Init starts the intro animation coroutine and the network request together, so the
 * count-up and the server reply can finish in either order. scoreShown_ and record_ are shared
 * flags that let whichever finishes second trigger the record animation. A failed reply falls back
 * to the locally stored best score.
 */
using MiniJson;

using System;
using System.Collections;
using UnityEngine;

[
	RequireComponent(typeof(UIComponent))
]
public class DekaronTranscriptPanel : MonoBehaviour
{
	private const string PANEL_PATH = "Transcript/DekaronTranscriptPanel";

	public UISprite head;

	public UILabel username;

	public UILabel score;

	public UILabel theHighest;

	public UISprite money;

	public UILabel addMoney;

	public UIButton resultBtn;

	public UIButton againBtn;

	public UIButton shareBtn;

	public Animation transcriptAni;

	public ScrollAddScoreFactor addFactor;

	public Animator recordAni;

	private TranscriptContrast config_;

	/// <summary>
	/// totalTime is the target length of the plain count-up; defaultSectionNum is the number of
	/// steps used for large combo bonuses.
	/// </summary>
	private float totalTime = 1.5f;

	private int defaultSectionNum = 50;

	private int scoreValue_;

	private int gameScore_;

	private int comboScore_;

	private int addCoin_;

	private int highest_;

	private int heartCount_;

	private GameType type_;

	private bool record_;

	private bool scoreShown_;

	public static DekaronTranscriptPanel Create(int gameScore, int comboScore, GameType type)
	{
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.DekaronCount, 1);
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(PANEL_PATH)) as GameObject;
		DekaronTranscriptPanel component = gameObject.GetComponent<DekaronTranscriptPanel>();
		component.gameScore_ = gameScore;
		component.comboScore_ = comboScore;
		// scoreValue_ is the total that is sent to the server and compared with the best score.
		component.scoreValue_ = gameScore + comboScore;
		component.type_ = type;
		component.Init();
		return component;
	}

	private void Init()
	{
		AdSDK.Instance().ShowBannerAD(1, null, null);
		this.SetHead();
		base.StartCoroutine(this.SetTranscriptAni());
		this.LinkedServer();
		this.PlayPanelAudio();
		EventDelegate.Add(this.resultBtn.onClick, new EventDelegate.Callback(this.OnResultBtnClick));
		EventDelegate.Add(this.againBtn.onClick, new EventDelegate.Callback(this.OnAgainBtnClick));
		EventDelegate.Add(this.shareBtn.onClick, new EventDelegate.Callback(this.OnShareBtnClick));
		this.SetShareBtnActive();
		AdSDK.Instance().ShowCoverAD(1, null, null);
	}

	private void SetShareBtnActive()
	{
		if (PlatformSpecificContr.Instance().ShareOff)
		{
			this.shareBtn.gameObject.SetActive(false);
		}
	}

	private void PlayPanelAudio()
	{
		AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
		AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);
	}

	private IEnumerator PlayScoreJump()
	{
		// Zero also avoids a division by zero below.
		if (this.scoreValue_ == 0)
		{
			this.score.text = this.scoreValue_.ToString();
			yield break;
		}
		float delayTime = this.totalTime / this.scoreValue_;
		int addNum = 0;
		// When one-point steps would be shorter than a frame, the step size grows instead. A score
		// of 3000 gives 1.5/3000 = 0.0005 s, so addNum = 3000*0.05/1.5 = 100 and delayTime =
		// 1.5*100/3000 = 0.05 s, for 30 steps. Single steps always use a fixed 0.02 s interval.
		if (delayTime <= Time.deltaTime)
		{
			addNum = Mathf.Max(1, (int)(this.scoreValue_ * 0.05f / this.totalTime));
			delayTime = this.totalTime * addNum / this.scoreValue_;
		}
		else
		{
			addNum = 1;
		}
		if (addNum == 1)
		{
			delayTime = 0.02f;
		}
		int i = 0;
		while (i < this.scoreValue_)
		{
			this.score.text = string.Empty + i;
			// The wait is shortened by one frame's deltaTime. Because i can step past scoreValue_,
			// the exact total is written after the loop.
			yield return new WaitForSeconds(delayTime - Time.deltaTime);
			i += addNum;
		}
		this.score.text = string.Empty + this.scoreValue_;
		this.ShowRecord();
		yield break;
	}

	private IEnumerator PlayComboScoreJump()
	{
		// With no combo bonus, the factor scroller jumps straight to its last item and the total
		// is shown at once.
		if (this.comboScore_ == 0)
		{
			this.score.text = this.scoreValue_.ToString();
			this.addFactor.GoToItemForIndex(this.addFactor.itemArr.Length - 1);
			this.ShowRecord();
			yield break;
		}
		this.addFactor.NextItem();
		yield return new WaitForSeconds(1f);
		// This is integer division, so a combo under 100 counts one point per frame. Otherwise 50
		// equal steps are shown: 260 gives steps of 5 up to gameScore+250, and the exact total is
		// set after the loop. Yielding 5 only waits one frame.
		int addSc = Mathf.FloorToInt(this.comboScore_ / this.defaultSectionNum);
		if (addSc <= 1)
		{
			addSc = 1;
			int i = 0;
			while (i < this.comboScore_)
			{
				this.score.text = string.Empty + (this.gameScore_ + i);
				yield return 5;
				i++;
			}
		}
		else
		{
			int curSc = 0;
			int i = 0;
			while (i < this.defaultSectionNum)
			{
				curSc += addSc;
				this.score.text = string.Empty + (this.gameScore_ + curSc);
				yield return 5;
				i++;
			}
		}
		this.score.text = string.Empty + this.scoreValue_;
		yield return new WaitForSeconds(0.5f);
		this.ShowRecord();
		this.addFactor.NextItem();
		yield break;
	}

	private void ShowRecord()
	{
		// scoreShown_ lets SetOther start the record animation itself if the server reply arrives
		// after the count-up.
		this.scoreShown_ = true;
		if (this.record_)
		{
			this.recordAni.SetInteger("itSt", 5);
		}
	}

	private void SetHead()
	{
		this.username.text = PlayerInfo.GetInstance().Name;
		int curChapterId = PlayerInfo.GetInstance().CurChapterId;
		ExperienceTitleConfig configForId = ExperienceTitleManager.Instance().GetConfigForId(curChapterId);
		this.head.spriteName = configForId.Head;
	}

	private void SetMoney()
	{
		this.addMoney.text = "+" + this.addCoin_;
	}

	private void SetOther()
	{
		// heartCount_ stays 0 after a failed request, so the again button is hidden in that case
		// too.
		if (this.heartCount_ <= 0)
		{
			this.againBtn.gameObject.SetActive(false);
		}
		this.highest_ = PlayerInfo.GetInstance().GetDekaronHighest(this.type_);
		// A new best is saved locally and then read back, so highest_ shows the stored value.
		this.record_ = (this.scoreValue_ > this.highest_);
		if (this.record_)
		{
			PlayerInfo.GetInstance().SetDekaronHighest(this.scoreValue_, this.type_);
			PlayerInfo.GetInstance().Save();
			this.highest_ = PlayerInfo.GetInstance().GetDekaronHighest(this.type_);
			if (this.scoreShown_) this.ShowRecord(); // the score had shown before the reply came
		}
		if (this.type_ != GameType.FlyBird)
		{
			this.score.text = string.Empty + this.gameScore_;
		}
		this.theHighest.text = "历史最高：" + this.highest_;
	}

	private IEnumerator SetTranscriptAni()
	{
		this.transcriptAni.Play("DekaronTranscript");
		yield return new WaitForSeconds(this.transcriptAni["DekaronTranscript"].length);
		this.transcriptAni.Play("DekaronTranscriptOver");
		if (this.type_ == GameType.FlyBird)
		{
			this.addFactor.GoToItemForIndex(this.addFactor.itemArr.Length - 1);
			base.StartCoroutine(this.PlayScoreJump());
		}
		else
		{
			base.StartCoroutine(this.PlayComboScoreJump());
		}
		// addCoin_ is set only by the server reply, so the gold panel appears only if the reply
		// arrived before the intro animation ended.
		if (this.addCoin_ > 0)
		{
			ShowGoldPanel.Create();
		}
		yield break;
	}

	private void LinkedServer()
	{
		// ReqSuccess and ReqFail both end in SetMoney and SetOther, so the panel is completed
		// however the request ends.
		SocketNetCommand socketNetCommand = new SocketNetCommand(NetProtocol.SAVE_CHALLENGE_SCORE, new NetCallbackFun(this.ReqSuccess), new NetCallbackFun(this.ReqFail));
		socketNetCommand.IsSendAgain = true;
		socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
		socketNetCommand.Add("score", this.scoreValue_);
		socketNetCommand.Add("scoreType", this.type_.ToString());
		SocketManager.GetInstance().Send(socketNetCommand);
	}

	private void ReqSuccess(JsonValue json)
	{
		Debug.Log("成绩同步成功！" + json.Get("addCoin").GetInt());
		Debug.Log("返回的数据：" + MiniJson.JsonUtility.ToString(json));
		this.addCoin_ = json.Get("addCoin").GetInt();
		// The reply must contain addCoin and redHeart.count; the heart count decides whether
		// playing again is offered.
		this.heartCount_ = json.Get("redHeart").Get("count").GetInt();
		this.SetMoney();
		this.SetOther();
	}

	private void ReqFail(JsonValue json)
	{
		this.highest_ = PlayerInfo.GetInstance().GetDekaronHighest(this.type_);
		this.SetMoney();
		this.SetOther();
	}

	private void OnResultBtnClick()
	{
		AdSDK.Instance().CloseBannerAd(null, null);
		RootIDCtrler.GoBackPreviousRoot();
	}

	private void OnAgainBtnClick()
	{
		AdSDK.Instance().CloseBannerAd(null, null);
		LevelManager.GetInstance().PlayGame(LevelManager.GetInstance().CurStoryConfig);
	}

	private void OnShareBtnClick()
	{
		SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_challenge.ToString()));
	}
}
