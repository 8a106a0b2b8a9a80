/*
 * Shows the result panel after a normal level: it looks up the grade and coin reward for the
 * score, records a pass, and sets up the buttons that continue. Create stores the value and game
 * type, and Init does the rest in order: grade lookup, reward adjustment, IsPassed for progress
 * and logging, then text, GUI and audio, which all read the pass result. nextStoryConfig_, decided
 * in IsPassed, is the story every button leads to.
 */
using System;
using UnityEngine;

[
	RequireComponent(typeof(UIComponent))
]
public class TranscriptPanel : MonoBehaviour
{
	private const string PANEL_PATH = "Transcript/TranscriptPanel";

	public GameObject passedBtnsObj;

	public GameObject unpassedBtnsObj;

	public GameObject moneyObj;

	public GameObject headObj;

	public UILabel username;

	public UISprite sptGrade;

	public UILabel rightNum;

	public UILabel addMoney;

	public UISprite qizi;

	public Animator ani;

	private UIComponent component_;

	private GameType type_;

	private int curValue_;

	private string content_;

	private int addMoneyInt_;

	private string levelGrade_;

	private int curChapter_;

	private int curStory_;

	private int curDifficulty_;

	private StoryConfig nextStoryConfig_;

	private bool isCurPast_;

	private TranscriptContrast config_;

	public static TranscriptPanel Create(int value, GameType type)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(PANEL_PATH)) as GameObject;
		TranscriptPanel component = gameObject.GetComponent<TranscriptPanel>();
		component.curValue_ = value;
		component.type_ = type;
		component.Init();
		return component;
	}

	private void Init()
	{
		AdSDK.Instance().ShowBannerAD(1, null, null);
		this.component_ = base.GetComponent<UIComponent>();
		// A grade band must exist for this value and game type, because its Evaluate and
		// RewardCoin are read right away.
		this.config_ = TranscriptManager.GetInstance().GetConfig(this.type_).GetRangeValue(this.curValue_);
		this.levelGrade_ = this.config_.Evaluate;
		this.addMoneyInt_ = this.config_.RewardCoin;
		this.curChapter_ = LevelManager.GetInstance().CurChapterConfig.Id;
		this.curStory_ = LevelManager.GetInstance().CurStoryConfig.Id;
		this.curDifficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
		int num = LevelManager.GetInstance().GetPlayerStoryConfig().Compare(LevelManager.GetInstance().CurStoryConfig);
		// When Compare returns 0 or 1, the shown reward is zeroed and no gold panel appears; the
		// coins actually credited are decided separately in IsPassed.
		if (num == 0 || num == 1)
		{
			this.addMoneyInt_ = 0;
		}
		if (this.addMoneyInt_ > 0)
		{
			ShowGoldPanel.Create();
		}
		this.IsPassed();
		// The value is a score for these three types, wrong answers for Link, and right answers
		// for all other types. It fills the localized format string.
		if (this.type_ == GameType.Ballute || this.type_ == GameType.Mole || this.type_ == GameType.FlyBird)
		{
			this.content_ = string.Format(LanguageManager.GetInstance().GetText(LanguageTranscriptKey.transcript_text_getscore.ToString()), this.curValue_);
		}
		else if (this.type_ == GameType.Link)
		{
			this.content_ = string.Format(LanguageManager.GetInstance().GetText(LanguageTranscriptKey.transcript_text_wrong_answers.ToString()), this.curValue_);
		}
		else
		{
			this.content_ = string.Format(LanguageManager.GetInstance().GetText(LanguageTranscriptKey.transcript_text_right_answers.ToString()), this.curValue_);
		}
		this.InitGUI();
		this.PlayPanelAudio();
		AdSDK.Instance().ShowCoverAD(1, null, null);
	}

	private void InitGUI()
	{
		if (this.isCurPast_)
		{
			this.ani.SetInteger("itSt", 1);
			this.passedBtnsObj.active = true;
			this.unpassedBtnsObj.active = false;
		}
		else
		{
			this.qizi.spriteName = "cj_title_fail";
			this.ani.SetInteger("itSt", 2);
			this.passedBtnsObj.active = false;
			this.unpassedBtnsObj.active = true;
		}
		this.addMoney.text = "+" + this.addMoneyInt_;
		HeadPicHelper.Set(this.headObj);
		this.username.text = PlayerInfo.GetInstance().Name;
		this.sptGrade.spriteName = this.levelGrade_;
		this.rightNum.text = this.content_;
	}

	private void IsPassed()
	{
		// Any grade other than F counts as a pass.
		this.isCurPast_ = (this.levelGrade_ != EvaluateLevel.F.ToString());
		// The band's full RewardCoin is credited whenever the current story is not yet passed,
		// even for grade F and regardless of the zeroed display value.
		if (!LevelManager.GetInstance().CurStoryConfig.IsPassedStory())
		{
			PlayerInfo.GetInstance().AddCoin(this.config_.RewardCoin, false);
		}
		if (this.isCurPast_)
		{
			TranscriptLogManager.GetInstance().LoadLog(this.type_, this.levelGrade_, this.curChapter_, this.curStory_, this.curDifficulty_);
			// On a pass the record is logged before advancing. Otherwise the next story is the
			// current one, so the again button replays it.
			this.nextStoryConfig_ = LevelManager.GetInstance().PassStoryAndGetNext(null);
		}
		else
		{
			this.nextStoryConfig_ = LevelManager.GetInstance().CurStoryConfig;
		}
	}

	private void PlayPanelAudio()
	{
		if (this.isCurPast_)
		{
			AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);
		}
		else
		{
			AudioManager.GetInstance().PlayClipAtCamera("gamelose2", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1", null);
		}
	}

	public void OnNextBtnClicked()
	{
		AdSDK.Instance().CloseBannerAd(null, null);
		LevelManager.GetInstance().CreateChapterPanelWithAni(this.nextStoryConfig_);
	}

	public void OnGoBackBtnClicked()
	{
		AdSDK.Instance().CloseBannerAd(null, null);
		LevelManager.GetInstance().CreateChapterPanelWithAni(this.nextStoryConfig_);
	}

	public void OnAgainBtnClicked()
	{
		AdSDK.Instance().CloseBannerAd(null, null);
		// After a pass this starts the story returned by PassStoryAndGetNext.
		LevelManager.GetInstance().PlayGame(this.nextStoryConfig_);
	}
}
