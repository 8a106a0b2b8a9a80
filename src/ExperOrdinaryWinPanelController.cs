/*
 * Win screen for a story level. Create stores the idiom and the rewards, and Init runs a fixed
 * sequence. It shows an ad, starts the transcript animation and wires the next button. It logs the
 * result and sets up reward and idiom text. Then it advances the story to the next entry, plays
 * the win sounds and shows a cover ad. The next button closes the banner and opens the chapter
 * panel for the next story.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExperOrdinaryWinPanelController : UIComponent {
	
	private const string GUI_PATH = "GUI/ExperOrdinaryWinPanel";
	
	public UIButton nextBtn;
	
	public UISprite head;
	
	public UILabel idiomName;
	
	public UILabel idiomMean;
	
	public UILabel idiomFrom;
	
	public UISprite moneySprite;
	
	public UILabel addMoney;
	
	public UISprite prestigeSprite;
	
	public UILabel addPrestige;
	
	public GameObject scrollPanelObj;

	public UIDragScrollView scrollHelper;
	
	public Animation transcriptAni;
	
	private string idiomStr_;
	
	private int addMoneyInt_;
	
	private int addPrestigeInt_;
	
	private int maxLevelNum_;
	
	private int nextChapterId_;
	
	private int nextLevelIndex_;
	
	private StoryConfig nextStory_;
	
	public static ExperOrdinaryWinPanelController Create(string idiomNameStr, int money, int prestige) {
		
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (GUI_PATH));
		ExperOrdinaryWinPanelController controller = obj.GetComponent<ExperOrdinaryWinPanelController>();
		
		controller.idiomStr_ = idiomNameStr;
		controller.addMoneyInt_ = money;
		controller.addPrestigeInt_ = prestige;
		
		controller.Init();
		return controller;
	}
	
	private void Init()
	{
        AdSDK.Instance().ShowBannerAD(1, null, null);
		
		// The scroll view is only built after the transcript animation has finished, inside this
		// coroutine.
		StartCoroutine(SetTranscriptAni());
		
		//关卡总数
		maxLevelNum_ = LevelManager.GetInstance().CurChapterConfig.GetStoryCount();
		
		//观察侦听
		EventDelegate.Add(nextBtn.onClick, OnNextBtnClickHandler);
		
		// The score log and DifferentUISet run before PassStory, so the passed-story check reads
		// the state from before PassStoryAndGetNext is called.
		SubmitScore();
		
		DifferentUISet();
		
		PassStory();
		
		PlayPanelAudio();

        AdSDK.Instance().ShowCoverAD(1, null, null);
	}
	
	private IEnumerator SetTranscriptAni()
	{
		transcriptAni.Play("ExperTranscript");
		
		// Waits for the full length of the first clip before playing the closing clip and adding
		// scrolling.
		yield return new WaitForSeconds(transcriptAni["ExperTranscript"].length);
		
		transcriptAni.Play("ExperTranscriptOver");
		
        SetScrollPanel();
	}
	
	private void SetScrollPanel()
	{
		transcriptAni.transform.localScale = new Vector3(1f, 1f, 1f);
		// A vertical scroll view is added at run time, sitting one depth above this panel and
		// soft-clipped to a fixed region.
		UIScrollView scrollView = scrollPanelObj.AddComponent<UIScrollView>();
		scrollView.movement = UIScrollView.Movement.Vertical;
		scrollView.disableDragIfFits = true;
		UIPanel panel = scrollPanelObj.GetComponent<UIPanel>();
		panel.depth = GetPanel().depth + 1; 
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipRange = new Vector4(0f,-20,420,220);
		// Turning both objects off and on again makes Unity call their disable and enable handlers
		// after the new components and settings have been applied.
		scrollPanelObj.SetActive(false);
		scrollPanelObj.SetActive(true);
		scrollHelper.gameObject.SetActive(false);
		scrollHelper.gameObject.SetActive(true);
		scrollHelper.scrollView = scrollView;
	}
	
	#region 上数据
	
	public void SubmitScore()
	{
		int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;
		int levelIndex = LevelManager.GetInstance().CurStoryConfig.Id;
		int difficulty = LevelManager.GetInstance().CurStoryConfig.Difficulty;
		Debug.Log(chapterId);
		// The result is always logged as an ImageGuess entry with an empty string, together with
		// the current chapter, level and difficulty.
		TranscriptLogManager.GetInstance().LoadLog(GameType.ImageGuess, string.Empty, chapterId, levelIndex, difficulty);
	}
	#endregion
	#region 面板声音
	private void PlayPanelAudio()
	{
		AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
		AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);
	}
	#endregion
	
	private void SameUISet()
	{
		PhraseConfig config = PhraseConfigDataManager.Instance().GetPhraseConfig(idiomStr_);
		// The meaning and source texts are set only when a phrase config exists for this idiom;
		// the name label is set in every case.
		if (config != null)
		{
			idiomMean.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_idiom_mean.ToString()), config.Mean);
			idiomFrom.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_idiom_from.ToString()), config.From);
		}
		idiomName.text = idiomStr_;
		int chapterId = PlayerInfo.GetInstance().CurChapterId;
		ExperienceTitleConfig etConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
	}
	
	private void DifferentUISet()
	{
		bool isPassedStory = LevelManager.GetInstance().CurStoryConfig.IsPassedStory();
		// A story that is already passed shows no reward icons and grants nothing. A first pass
		// shows the amounts, adds the coins and opens the gold panel.
		if (isPassedStory)
		{
			moneySprite.gameObject.SetActive(false);
			prestigeSprite.gameObject.SetActive(false);
		}
		else
		{
            addMoney.text = "+" + addMoneyInt_;
            addPrestige.text = "+" + addPrestigeInt_;

            PlayerInfo.GetInstance().AddCoin(addMoneyInt_,false);

            ShowGoldPanel.Create();
        }
		SameUISet();
    }
	
	private void PassStory()
	{
        // nextStory_ is what the next button later hands to CreateChapterPanelWithAni.
        nextStory_ = LevelManager.GetInstance().PassStoryAndGetNext(null);
		
		nextChapterId_ = nextStory_.CharpterId;
	}
	
	private void OnNextBtnClickHandler()
	{
        AdSDK.Instance().CloseBannerAd(null, null);

        LevelManager.GetInstance().CreateChapterPanelWithAni(nextStory_);
    }
}
