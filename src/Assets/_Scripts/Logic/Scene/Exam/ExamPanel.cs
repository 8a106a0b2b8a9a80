/*
 * Runs a timed word quiz for the current chapter. Awake loads the chapter's question configs, and
 * Start plays an intro talk and then a start animation. The candidate buttons and the countdown
 * begin only after bStop_ has been cleared. Clicking a candidate copies its text into the first
 * free of four answer slots; once all four are filled, IsVictory compares the joined texts with
 * the answer and either scores a point or takes a heart. ShowFinally then either loads the next
 * question into the same buttons or opens the result panel. bStop_ is shared by the intro, the
 * delayed button setup and the countdown, and each of them waits while it is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;//List<>
using System;

/// <summary>
/// 练习panel.
/// </summary>
public class ExamPanel : MonoBehaviour
{
	/// <summary>
	/// Name prefixes for the created answer-slot and candidate buttons, with the index appended,
	/// e.g. sted_0 to sted_3.
	/// </summary>
	public const string STEDBTN_NAME = "sted_";
	public const string STBTN_NAME = "st_";

	private const string ICON_RIGHT = "icon_right";
	private const string ICON_WRONG = "icon_mistake";
	private const string ROW_ANIMATOR_NAME = "RightOrWrong";
	//共2分钟
	private const float RUN_TIME = 120;
	//题目的数量
	private int questionNum;
	//考试通过最小数量
	private int passNum;
	//选择框Prefab
	public Transform selectBtn;
	public Transform selectTable;
	//选中框Prefab
	public Transform selectedBtn;
	public Transform selectedGrid;
	//正确个数label
	public UILabel labelRightNum;
	//倒计时label
	public UILabel labelTime;
	//题目
	public UILabel questionLabel;
	//title
	public UILabel title;
	//正确错误
	public UISprite rightOrWrong;
	//openbox
	public ParticleSystem parSystem;
	//红心
	public HeartsContr heartsContr;
	//剩余红心的数量
	private int heartsNum_ = 5;
	//存储备选框
	private SelectBtn[] selectBtnS_;
	//存储选中框
	private SelectBtn[] selectedBtnS_;

	//存储备选框
	private SelectBtn[] candidates_;
	//蒙版
	private CoinBtnWidgetAdd coinBtnWidgetAdd_;
	//倒计时单位秒
	private float curRunTime_;
		
	/// <summary>
	/// Holds one config per exam question, indexed by datasIndex_, which IsVictory advances after
	/// each judged answer.
	/// </summary>
	private GuessDataConfig[] configs_;
	private GuessDataConfig config_;
	private int datasIndex_;

	//选项备选
	private string[] selStr_ = null;
	private string question_ = null;
	private string answer_ = null;
	//正确的个数
	private int rightNum_ = 0;

	private static string GUI_PATH = "Exam/ExamPanel";
	/// <summary>
	/// Instantiates the prefab at GUI_PATH from Resources and returns its ExamPanel; Awake and
	/// Start then run on the new object.
	/// </summary>
	public static ExamPanel Create ()
	{
		GameObject ui_obj = (GameObject)GameObject.Instantiate (Resources.Load (GUI_PATH));
		return ui_obj.GetComponent<ExamPanel> ();
	}
	
	private UIComponent component_ = null;
	//主方法
	void Awake() {
		component_ = GetComponent<UIComponent> ();
		coinBtnWidgetAdd_ = this.GetComponent<CoinBtnWidgetAdd>();
		// Runs OnResume whenever the UIComponent raises its OnResume event, with this instance's
		// id passed along with the listener.
		component_.AddEventListener("OnResume",OnResume,GetInstanceID().ToString());
		int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;
		questionNum =  PiecesManager.GetExamGross(chapterId);
		passNum = PiecesManager.GetExamPassNum(chapterId);
		BaseConfig[] getConfigs = GuessDataManager.Instance().GetTheChapterGuessDataConfigs(
			chapterId,questionNum);
		configs_ = new GuessDataConfig[getConfigs.Length];
		for(int i = 0; i < getConfigs.Length; i++)
		{
			// Each config returned for the chapter must be a GuessDataConfig, or this cast throws.
			configs_[i] = (GuessDataConfig)getConfigs[i];
		}
		selectBtnS_ = new SelectBtn[4];
		selectedBtnS_ = new SelectBtn[4];
		// DelayBtnShow fills one entry per candidate string, so a question may offer at most 24
		// candidates.
		candidates_ = new SelectBtn[24];
		// datasIndex_ is still 0 here, so the chapter must yield at least one config.
		config_ = configs_[datasIndex_];
		answer_ = config_.Answer;
		question_ = config_.HintStr;
	}
	//开场
	void Start(){
		PlayTalk ();
		Init ();
	}

	private void PlayTalk(){
		// Holds back the candidate setup until the talk finishes. The callback then hands control
		// to ReadyGo, which blocks again until the GoPanel animation reports back.
		bStop_ = true;
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceExam,1);
		TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceExam,(GameObject go)=>
		                                       {
			bStop_ = false;
			ReadyGo();
		});
	}

	/// <summary>
	/// Readies the go. 播放开始考试的动画
	/// </summary>
	private void ReadyGo()
	{
		bStop_ = true;
		GoPanel.Create((GameObject go)=>
		               {
			bStop_ = false;
		});
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init(){
		//所有选中按钮init
		for(int i = 0;i < 4;i++)
		{
			Transform selectedBtnT = GameObject.Instantiate(selectedBtn.gameObject).transform;
			selectedBtnT.parent = selectedGrid;
			selectedBtnT.localScale = Vector3.one;
			selectedBtnT.name = STEDBTN_NAME+i;
			selectedBtnT.gameObject.SetActive(true);
			SelectBtn stBtn = selectedBtnT.gameObject.GetComponent<SelectBtn>();
			stBtn.SetLabelText(string.Empty);//string.Empty == ""
			selectedBtnS_[i] = stBtn;
		}
		
		title.text = LanguageManager.GetInstance().GetText (LanguageBasicKey.exam_title.ToString());
		//HintStr
		questionLabel.text = question_;
		SetRightLabel ();
		// Shows 0 until RunTime starts writing the countdown.
		SetTimeLabelText (0);
		//所有备选按钮init
		StartCoroutine(DelayBtnShow());
		StartCoroutine (UnactiveSelectBtns ());
	}

	private IEnumerator DelayBtnShow(){
		// Waits for both the talk and the start animation to finish.
		while (bStop_) {
			yield return 1;
		}
		yield return 0;
		selStr_ = config_.Candidates;
		// The candidate strings pass through UpsetArray before being laid out, so the button order
		// is whatever that call leaves in the array.
		BaseDataManager.Instance().UpsetArray(selStr_);
		for(int i = 0; i < selStr_.Length; i++)
		{
			Transform selectedBtnTrans = GameObject.Instantiate(selectBtn.gameObject).transform;
			selectedBtnTrans.name = STBTN_NAME+i;
			selectedBtnTrans.parent = selectTable;
			selectedBtnTrans.localScale = Vector3.one;
			selectedBtnTrans.gameObject.SetActive(true);
			SelectBtn stBtn = selectedBtnTrans.gameObject.GetComponent<SelectBtn>();
			stBtn.SetLabelText(selStr_[i]);
			candidates_[i] = stBtn;
		}
			
		selectTable.GetComponent<UITable> ().Reposition ();
		//最后让点击按钮可用
		component_.DisableTouch ();
		StartCoroutine (ShowSelectBtns ());
		foreach (SelectBtn selBtn in candidates_) {
			selBtn.SetGameObjectActive(true);
			selBtn.GetComponent<Animator>().Play("Donl");
		}
	}

	/// <summary>
	/// Shows the finally.显示最后的结果
	/// </summary>
	private IEnumerator ShowFinally(){
		// Cleared during the wait so that an answer judged meanwhile does not start a second
		// ShowFinally. It is set again only when another question follows.
		onceTranscript_ = false;
		yield return new WaitForSeconds (0.5f);
		//玩法2：是否增加生命还是继续
		if (setNextInfo_) {
			rightOrWrong.gameObject.SetActive (false);
			// Ends the exam when the hearts run out or the last config has been answered; with 5
			// hearts, for example, five wrong answers take heartsNum_ to 0. Setting bStop_ also
			// parks RunTime in its wait loop, so the countdown cannot open the result panel a
			// second time.
			if(heartsNum_ <= 0||datasIndex_ >= configs_.Length)
			{
				bStop_ = true;
				//End
				ExamOverPanelContr.Create (rightNum_ >= passNum);
			}
			else
			{
				ResetInfo();
				onceTranscript_ = true;
			}
		component_.EnableTouch ();
			setNextInfo_ = false;
		}
	}

	/// <summary>
	/// Unactives the select btns.将选中的按钮设置为不可用状态
	/// </summary>
	private IEnumerator UnactiveSelectBtns(){
		// Hides the four answer slots one frame after Init created them active; AddSelect shows
		// each slot again as it is filled.
		yield return 1;
		foreach (SelectBtn selBtn in selectedBtnS_) {
			selBtn.SetGameObjectActive(false);
		}
	}

	/// <summary>
	/// Shows the select btns.显示选中框
	/// </summary>
	private IEnumerator ShowSelectBtns(){
		yield return new WaitForSeconds(0.5f);
		component_.EnableTouch ();
		StartCoroutine (RunTime());
	}

	/// <summary>
	/// Resets the info choice.重置选择按钮与选中按钮
	/// </summary>
	private void ResetInfo()
	{
		config_ = configs_[datasIndex_];
		// A fresh array empties all four answer slots. The candidate buttons created in
		// DelayBtnShow are relabelled rather than recreated, so a new question must not have more
		// candidates than were created.
		selectBtnS_ = new SelectBtn[4];
		answer_ = config_.Answer;
		// The right-count label is refreshed only here, so a new score appears once the next
		// question loads.
		SetRightLabel();
		//HintStr
		question_ = config_.HintStr;
		questionLabel.text = question_;
		foreach (SelectBtn selBtn in selectedBtnS_) {
			selBtn.GetComponent<Animator>().Play("Idle");
			UILabel label = selBtn.GetComponentInChildren<UILabel>();
			label.color = Color.white;
			selBtn.SetGameObjectActive(false);
			selBtn.SetLabelText(string.Empty);//考生初始化
		}
		selStr_ = config_.Candidates;
		BaseDataManager.Instance ().UpsetArray (selStr_);
		for(int i = selStr_.Length - 1; i >= 0;i--)
		{
			SelectBtn btn = candidates_[i];
			btn.SetLabelText(selStr_[i]);
			btn.SetGameObjectActive (true);
		}
	}
	/// <summary>
	/// Sets the right label.设置正确更的个数
	/// </summary>
	private void SetRightLabel(){
		labelRightNum.text = string.Format(LanguageManager.GetInstance().GetText(
			LanguageBasicKey.exam_label_rightnum.ToString()),rightNum_,questionNum);
	}
	/// <summary>
	/// Sets the time label text.设置时间显示
	/// </summary>
	private void SetTimeLabelText(int tm){
		labelTime.text = string.Format(LanguageManager.GetInstance().GetText(
			LanguageBasicKey.exam_label_oddtime.ToString()),tm);
	}
	/// <summary>
	/// Runs the time.运行倒计时
	/// </summary>
	private IEnumerator RunTime(){
		// Counts down from 120 s by frame time and pauses while bStop_ is true. The label shows
		// the time rounded by Convert.ToInt32, e.g. 119.4 shows 119. Once the time drops below 0,
		// the result panel opens, with a pass when rightNum_ >= passNum.
		curRunTime_ = RUN_TIME;
		while (curRunTime_ >= 0) {
			while (bStop_) {
				yield return 0;
			}
			int timerInt = Convert.ToInt32(curRunTime_);
			SetTimeLabelText (timerInt);
			yield return 0;
			curRunTime_ -= Time.deltaTime;
		}
		ExamOverPanelContr.Create (rightNum_ >= passNum);
	}

	/// <summary>
	/// Adds the select.增加按钮到选中框
	/// </summary>
	public bool AddSelect(SelectBtn stBtn){
		// Takes the first free slot from left to right. When all four are taken it returns false
		// and changes nothing, a result that OnSelectBtnClickHandler ignores.
		for(int i = 0;i < 4;i++)
		{
			Component com = selectBtnS_[i];
			if(com == null)
			{
				selectBtnS_[i] = stBtn;
				SelectBtn sdBtn = selectedBtnS_[i];
				//选择按钮的值赋给选中按钮
				sdBtn.SetLabelText(stBtn.GetLabelText());
				// The candidate can't be clicked again until PlayGuessDieClip re-enables its
				// collider after hiding it.
				stBtn.SetColliderActive(false);
				testVictory = true ;
				StartCoroutine(PlayGuessDieClip(stBtn, sdBtn));
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Animates selBtn out and seledBtn in, both when a candidate moves to a slot (AddSelect) and
	/// when a slot returns to its candidate (RemoveSelect). After waiting for selBtn's current
	/// animation length, it judges the answer only if testVictory is still set, which only
	/// AddSelect does.
	/// </summary>
	public IEnumerator PlayGuessDieClip(SelectBtn selBtn, SelectBtn seledBtn)
	{
		selBtn.GetComponent<Animator> ().Play ("GuessDieClip");
		yield return new WaitForSeconds(0.1f);
		selBtn.SetGameObjectActive(false);
		selBtn.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		selBtn.SetColliderActive(true);
		seledBtn.SetColliderActive(true);
		seledBtn.SetGameObjectActive (true);
		seledBtn.GetComponent<Animator>().Play("Donl");
		float clipLength = selBtn.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		yield return new WaitForSeconds(clipLength);
		if (testVictory) {
			IsVictory ();
		}
	}

	/// <summary>
	/// Removes the select.移除指定的SelectedBtn，并移回本来位置
	/// 点击选中的按钮时移除按钮
	/// </summary>
	public bool RemoveSelect(SelectBtn sdBtn)
	{
		for(int i= 0;i < 4;i++)
		{
			SelectBtn com = selectedBtnS_[i];
			if(com == sdBtn)
			{
				if(selectBtnS_[i] != null)
				{
					StartCoroutine(PlayGuessDieClip(sdBtn, selectBtnS_[i]));
				}
				// Cleared at once, before the animation ends, so a later IsVictory sees the slot
				// as empty and returns without judging.
				selectBtnS_[i] = null;
				return true;
			}
		}
		return false;
	}

	private bool onceTranscript_ = true;

	/// <summary>
	/// 正确还是错误
	/// </summary>
	private void PlayRightOrWrong(bool isRight)
	{
		if (isRight) {
			rightOrWrong.spriteName = ICON_RIGHT;
			parSystem.Play();
			AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess", null);
		} else {
			rightOrWrong.spriteName = ICON_WRONG;
			AudioManager.GetInstance().PlayClipAtCamera("phraseerror", null);
		}
		rightOrWrong.gameObject.SetActive (true);
		rightOrWrong.GetComponent<Animator>().Play(ROW_ANIMATOR_NAME);
	}

	private void PlayHeartBoom()
	{
		heartsContr.SetHeartsNum (heartsNum_);
	}

	private bool testVictory = false;
	private bool setNextInfo_ = true;
	public void IsVictory()
	{
		testVictory = false;
		//判断选中的正确还是不正确
		string valueStr = string.Empty;
		// Joins the four chosen texts in slot order, so slots A, B, C, D give ABCD. Any empty slot
		// stops the check with nothing scored.
		foreach (SelectBtn selBtn in selectBtnS_) {
			if(selBtn != null)
			{
				valueStr += selBtn.GetLabelText();
			}
			else
			{
				return;
			}
		}
		if(valueStr == answer_)
		{
			PlayRightOrWrong (true);
			rightNum_++;
		}
		else
		{
			PlayRightOrWrong (false);
			heartsNum_--;
			PlayHeartBoom ();
		}
		//正确或错误都是这个
		datasIndex_++;
		setNextInfo_ = true;
		// Touch stays off until ShowFinally re-enables it after its 0.5 s pause.
		component_.DisableTouch ();
		if (onceTranscript_) {
			StartCoroutine (ShowFinally ());
		}
	}

	/// <summary>
	/// Raises the select button click handler event. 点击备选按钮
	/// </summary>
	/// <param name="value">Value.</param>
	public void OnSelectBtnClickHandler(SelectBtn value){
		this.AddSelect (value);
	}

	/// <summary>
	/// Raises the selected button click handler event. 点击选中按钮
	/// </summary>
	/// <param name="value">Value.</param>
	public void OnSelectedBtnClickHandler(SelectBtn value){
		this.RemoveSelect (value);
	}

	private bool bStop_ = true;
	private List<Collider> offColliders = new List<Collider>();
	//ResumeDelegate
	private void OnResume(GameObject go) {
		this.OffCollidersActive();
	}
	/// <summary>
	/// Offs the colliders active.关闭碰撞体
	/// </summary>
	private void OffCollidersActive() {
		// Each collider's object is switched off, the collider disabled and the object switched
		// back on, leaving the object active with its collider off.
		foreach(Collider collider in offColliders) {
			collider.gameObject.SetActive(false);
			collider.enabled = false;
			collider.gameObject.SetActive(true);
		}
	}
}
