/*
 * Settings panel. On Awake it adapts the layout to the build's SMS flag and the platform's share
 * switch, and sets the music and sound button sprites from AudioManager. Its public handlers
 * toggle or change audio settings, open other panels, or change local progress data. Closing the
 * panel saves the audio settings before ending it.
 */
using UnityEngine;

[RequireComponent (typeof(UIComponent))]
public class GameSettingPanel : MonoBehaviour
{
	private static string GUI_PATH = "BaseUI/GameSettingPanel";
    
	public UISprite sprBG;
	
	public GameObject rule_03;
	
    public UIButton onOffMusic;
    public UIButton onOffAudio;
	
	public UIButton shareBtn;
	
	public UIButton keyExchangeBtn;
	
	public UIButton testBtn;
	
	public UIButton moreGameBtn;
	
    /// <summary>
    /// The normal sprite of each toggle button shows its current state: the on sprite when enabled,
    /// the off sprite when disabled.
    /// </summary>
    private const string ON_SPRITE_NAME = "set1_btn01_on";

    private const string OFF_SPRITE_NAME = "set1_btn01";

    public static GameSettingPanel Create()
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (GUI_PATH));
        GameSettingPanel panel = obj.GetComponent<GameSettingPanel>();
        return panel;
	}
	
	private void Awake()
	{
		SetSMSState();

        SetAudioBtn();
		
		SetShareState();
    }
    
    private void SetSMSState()
	{
		bool enabled = BuildSDKType.Instance().IsSMS;
		moreGameBtn.gameObject.SetActive(enabled);

		// Without SMS, the more-games button is hidden, the background is shortened to 590 and
		// rule_03 is hidden.
		if (!enabled){
			sprBG.height = 590;
			rule_03.SetActive(false);
		}
	}
	
	/// <summary>
    /// 音频设置
    /// </summary>
    private void SetAudioBtn()
    {
        bool enabled = AudioManager.GetInstance().IsMusicEnabled;
        onOffMusic.SetState(UIButtonColor.State.Normal, true);
		onOffMusic.normalSprite = enabled ? ON_SPRITE_NAME : OFF_SPRITE_NAME;

        enabled = AudioManager.GetInstance().IsAudioEnabled;
        onOffAudio.SetState(UIButtonColor.State.Normal, true);
		onOffAudio.normalSprite = enabled ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }
	
	private void SetShareState(){
		// The test button is always hidden, whatever the share setting.
		testBtn.active = false;
		bool shareOff = PlatformSpecificContr.Instance().ShareOff;
		
		// When sharing is switched off for the platform, both the share and key-exchange buttons
		// are hidden.
		if (shareOff)
		{
		    shareBtn.gameObject.SetActive(false);
		    keyExchangeBtn.gameObject.SetActive(false);
		}
	}
	
	
    public void OnMusicClicked()
    {
        bool enabled = AudioManager.GetInstance().IsMusicEnabled;
        // The flag is flipped first, and the sprite is then chosen from the old value negated, so
        // it shows the new state.
        AudioManager.GetInstance().IsMusicEnabled = !enabled;
        onOffMusic.SetState(UIButtonColor.State.Normal, true);
		onOffMusic.normalSprite = !enabled ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }

    /// <summary>
    /// 点击音效按钮时调用
    /// </summary>
    public void OnAudioClicked()
    {
        bool enabled = AudioManager.GetInstance().IsAudioEnabled;
        AudioManager.GetInstance().IsAudioEnabled = !enabled;
        onOffAudio.SetState(UIButtonColor.State.Normal, true);
		onOffAudio.normalSprite = !enabled ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }

    /// <summary>
    /// 在点击关闭按钮时调用
    /// </summary>
    public void OnCloseClicked()
    {
        // The settings are saved before End, so the toggles and volumes set on this panel are
        // written out when it closes.
        AudioManager.GetInstance().SaveAudioSetting();
        gameObject.GetComponent<UIComponent>().End();
    }
	
	public void OnFeedbackClicked()
	{
		FeedbackPanelContr.Create();
	}
	
	public void OnSliderMusic(float value)
	{
		AudioManager.GetInstance().MusicVolume = value;
	}

	public void OnSliderAudio(float value)
	{
		AudioManager.GetInstance().AudioVolume = value;
	}
	
	public void OnTest()
	{
        // Sets the current progress to chapter 5, level 29 and saves it locally only; no request
        // is sent.
        PlayerInfo.GetInstance().CurChapterId = 5;
        PlayerInfo.GetInstance().CurLevelIndex = 29;
        PlayerInfo.GetInstance().Save();

        WeakTipController.Create("Just for test!And this effect is temp ,not forever. It change local data but net server");
    }

    public void OnKeyChg()
    {

        CDKeyPanelContr.Create();
    }

    public void OnAppraiseBtn()
    {
        // Both callbacks only log the result.
        QQSDK.GetInstance().Appraise( (MiniJson.JsonValue json) =>{
            Debug.Log("评价成功回调：" + MiniJson.JsonUtility.ToString(json));
        },
        (string jsonStr) =>{
            Debug.Log("评价失败回调：" + jsonStr);
        });
    }

    public void IntoInvitation()
    {
        
		InvitationPanel.Create(null);
    }

    public void HelpBtnClick()
    {
        GameHelpPanel.Create();
    }

    public void AboutUsBtnClick()
    {
        AboutUsPanel.Create();
    }

    public void MoreGameBtnClick()
    {
        Application.OpenURL("http://www.play.cn/");
    }
}
