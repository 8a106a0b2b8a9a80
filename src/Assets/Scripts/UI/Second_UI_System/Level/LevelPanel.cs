/*
 * Level map screen. Init runs its steps in order. SetLevelButtons clones a button for every story
 * of every chapter at its placeholder's position, makes the reached ones clickable and finds the
 * hot button. SetRestrictGo uses the hot button to tween the head marker and scroll the panel.
 * InitPassCloud sets the cloud background, and InitHead sets the head picture and moves the
 * particle effect onto the hot button. Clicking a button parses chapter and index from its name
 * and starts that story through LevelManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

[RequireComponent(typeof(ScrollPanelRestrict))]
public class LevelPanel : MonoBehaviour
{
    /// <summary>
    /// Button names follow Level_&lt;chapter&gt;_&lt;index&gt;, which OnSelectBtnClickHandler
    /// splits apart again.
    /// </summary>
    public const string LEVEL_BUTTON_NAME = "Level_";
    public const string CHAPTER_NAME = "Chapter_";

    public const char SPLIT_NAME = '_';
    public const char SPLIT_POSITION = ',';

    public const string LEVEL_BTN_ON = "level_btn_on";

    public GameObject levelBtnMode;
    public GameObject head;
    public PassCloudCtrler passCloudCtrler;

    public ParticleRenderDepth parHotGuangbo;//显示关卡头像后特效表现

    private ScrollPanelRestrict scrollPanelRestrict_;
    private GameObject curHotBtn_;

    private UIComponent component_;

    private List<GameObject> levelBtnObjects_ = new List<GameObject>();

    private int hotChapterId_;

    private int hotStoryId_;

	private static string GUI_PATH = "BaseUI/LevelPanel";
	public static LevelPanel Create()
    {
        GameObject gameObject = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		LevelPanel levelPanel = gameObject.GetComponent<LevelPanel> ();
		levelPanel.Init ();
		return levelPanel;
    }

    void Awake()
    {
        scrollPanelRestrict_ = GetComponent<ScrollPanelRestrict>();
        component_ = GetComponent<UIComponent>();
        component_. AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
    }

    public void Init()
    {
        SetLevelButtons();
        SetRestrictGo();
        InitPassCloud();
        InitHead();
	}

    /// <summary>
    /// 初始化背景
    /// </summary>
    public void InitPassCloud()
    {
        bool isEnd = false;
        StoryConfig storyconfig = LevelManager.GetInstance().GetPlayerStoryConfig();
        if (storyconfig != null)
        {
            isEnd = storyconfig.ChapterConfig.IsEndChapter();
        }
        passCloudCtrler.SetIsEnd( isEnd);
        passCloudCtrler.SetPos(PlayerInfo.GetInstance().CurChapterId * 2274);
    }

    public void InitHead()
    {
        HeadPicHelper.Set(head.transform.Find("Obj").gameObject);

        // The particle effect moves under the hot button's parent at its position, so curHotBtn_
        // must already be set by SetLevelButtons.
        parHotGuangbo.transform.parent = curHotBtn_.transform.parent;
        parHotGuangbo.transform.localPosition = curHotBtn_.transform.localPosition;
        parHotGuangbo.bReset = true;
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            HeadPicHelper.SetLevelIcon(head.transform.FindChild("small").GetComponent<UISprite>());
        }
        StartCoroutine(DelayShowPar());
    }

    private IEnumerator DelayShowPar()
    {
        // Yielding a number waits one frame, so bRestart is set a frame after bReset.
        yield return 1;
        parHotGuangbo.bRestart = true;
    }

    /// <summary>
    /// 设置每个章节下的按钮
    /// </summary>
    private void SetLevelButtons()
    {
        var chapterConfigs = LevelManager.GetInstance().NormalModeConfigs;
        int playerChapterId = PlayerInfo.GetInstance().CurChapterId;
        int playerLevelIndex = PlayerInfo.GetInstance().CurLevelIndex;
        ChapterConfig chapterConfig = null;
        GameObject parentGameObject;
        GameObject levelBtn;
        string lb;
        GameType btnType;
        int chapterCount = chapterConfigs.Count;
        int btnCount;
        bool hasHotBtn = false;
        int posLevel = 1;
        // Chapters are looked up by ids 1 through Count. posLevel numbers every button across all
        // chapters, exam buttons included, so with five stories in chapter 1 the first button of
        // chapter 2 shows 6.
        for (int i = 1; i <= chapterCount; ++i)
        {
            chapterConfig = chapterConfigs[i];
            btnCount = chapterConfig.GetStoryCount();
            for (int levelIndex = -1; levelIndex < btnCount; ++levelIndex)
            {
                // Index -1 is a pre-pass per chapter: a player level index of -1 in this chapter
                // makes the chapter's first button the hot one.
                if (levelIndex == -1)
                {
                    if (i == playerChapterId && levelIndex == playerLevelIndex)
                    {
                        hasHotBtn = true;
                    }
                    continue;
                }
                string levelTextPart = string.Empty + i + SPLIT_NAME + levelIndex;
                string levelString = LEVEL_BUTTON_NAME + levelTextPart;

                // Each clone takes the local position of the placeholder child with the same name,
                // and that placeholder is destroyed once copied.
                parentGameObject = transform.Find(CHAPTER_NAME + i).gameObject;
                GameObject childGo = parentGameObject.transform.Find(levelString).gameObject;
                levelBtn = NGUITools.AddChild(parentGameObject, levelBtnMode);
                levelBtnObjects_.Add(levelBtn);
                levelBtn.SetActive(true);
                levelBtn.name = levelString;
                Transform transBtn = levelBtn.transform;

                transBtn.localScale = Vector3.one;
                transBtn.localPosition = childGo.transform.localPosition;

               
                SelectBtn hotStyle = levelBtn.GetComponent<SelectBtn>();
				lb = chapterConfig.GetStory(levelIndex).Id + string.Empty;
				btnType = chapterConfig.GetStory(levelIndex).Type;
				hotStyle.SetIconSprite(btnType);
				if (btnType == GameType.Exam)
				{
					hotStyle.SetLabelText(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_level_btn_exam.ToString()));
					// Exam buttons in chapters already passed get no collider, and their icon is
					// hidden in favour of the exam sprite.
					if (i < playerChapterId)
					{
						hotStyle.SetColliderActive(false);
					}
					hotStyle.SetSprite("level_btn_exam");
                    hotStyle.iconSpr.gameObject.SetActive(false);

                    UISprite uiExam = levelBtn.GetComponent<UISprite>();
					uiExam.MakePixelPerfect();
				}
				else
				{
					hotStyle.SetLabelText(string.Empty + posLevel);
				}

                if (levelBtn != null)
                {
                    // Reached buttons are all those in earlier chapters plus the current chapter
                    // up to and including the player's level index; the rest lose their collider.
                    if (i < playerChapterId || (i == playerChapterId && levelIndex <= playerLevelIndex))
                    {
                        EventDelegate.Add(levelBtn.GetComponent<UIButton>().onClick, OnSelectBtnClickHandler);
                        hotStyle.SetLabelActive(true);
                    }
                    else
                    {
                        hotStyle.SetColliderActive(false);
                    }
                }
                
                // The flag was set because the previous button is the player's current one, so the
                // next button becomes hot. For example, level 1_2 makes Level_1_3 hot, clickable
                // and shown with the level_btn_on sprite. If the current button ends a chapter,
                // the flag carries over to the next chapter's first button.
                if (hasHotBtn == true)
                {
                    hotChapterId_ = i;
                    hotStoryId_ = levelIndex;
                    curHotBtn_ = GameObject.Find(levelString);

                    EventDelegate.Add(levelBtn.GetComponent<UIButton>().onClick, OnSelectBtnClickHandler);
                    hotStyle.SetColliderActive(true);
                    hotStyle.SetLabelActive(true);


                    UIButton hotBtn = levelBtn.GetComponent<UIButton>();
                    hotBtn.normalSprite = LEVEL_BTN_ON;
                    hasHotBtn = false;
                }

                // The head marker first sits above the player's current button. Its x is the
                // button's x minus half the chapter texture width, and its y is the chapter's y
                // plus the button's y plus half a button height.
                if (i == playerChapterId && levelIndex == playerLevelIndex)
                {
                    GameObject lastChapterObj = GameObject.Find(CHAPTER_NAME + playerChapterId);
                    float lastChapterWidth = lastChapterObj.GetComponent<UITexture>().width;
                    float btnHeight = levelBtnMode.GetComponent<UISprite>().height;
                    float curChapterPosY = lastChapterObj.transform.localPosition.y;
                    float posY = transBtn.localPosition.y;
                    float totalY = curChapterPosY + posY;
                    
                    head.transform.localPosition = new Vector3(transBtn.localPosition.x - lastChapterWidth / 2,
                        totalY + btnHeight / 2, 0);
                    hasHotBtn = true;
                }
                hotStyle.RefreshMe();
                Destroy(childGo);

                ++posLevel;
            }
        }
        // If the flag is still set after the loop, the player's current button was the very last
        // one, and that last button becomes hot.
        if (hasHotBtn)
        {
            hotChapterId_ = chapterCount;
            curHotBtn_ = levelBtnObjects_[levelBtnObjects_.Count - 1];
        }
    }

	private IEnumerator HeadTween(Vector3 end)
	{
		yield return new WaitForSeconds (0.7f);
		// After 0.7 s, the head moves over 1 s from the current button to the hot button's
		// position computed by SetRestrictGo.
		HOTween.To (head.transform, 1f, "localPosition", end);
	}

    private void SetRestrictGo()
    {
        GameObject lastChapterObj = GameObject.Find(CHAPTER_NAME + hotChapterId_);
        float lastChapterWidth = lastChapterObj.GetComponent<UITexture>().width;
        float btnHeight = levelBtnMode.GetComponent<UISprite>().height;
        float curChapterPosY = lastChapterObj.transform.localPosition.y;
        float posY = curHotBtn_.transform.localPosition.y;
        float totalY = curChapterPosY + posY;
        Vector3 end = new Vector3(curHotBtn_.transform.localPosition.x - lastChapterWidth / 2,
            totalY + btnHeight / 2, 0);
		StartCoroutine(HeadTween(end));
        float lastChapterHeight = lastChapterObj.GetComponent<UITexture>().height;
        float chapterTopY = curChapterPosY + lastChapterHeight;
        int adjustScreenLen = AdjustScreen.length;
        // panelDis comes from integer arithmetic. Example: chapter at y 0 with height 2000, button
        // y 500, button height 100 and screen length 960 give panelDis 160 and dis 240, with no
        // clamping and a restrictY of 1080.
        float panelDis = (1280 - adjustScreenLen) / 2;
        float dis = posY - panelDis + curChapterPosY - btnHeight;
        float posAfterMove = dis + adjustScreenLen;
        // dis is kept no lower than the chapter's y less panelDis and no higher than the chapter
        // top less one screen length.
        if (dis < curChapterPosY - panelDis)
        {
            dis = curChapterPosY - panelDis;
        }
        else if (posAfterMove > chapterTopY)
        {
            dis = chapterTopY - adjustScreenLen;
        }
        int animationHead = 200;
        scrollPanelRestrict_.restrictY = chapterTopY - adjustScreenLen - panelDis + animationHead;
        scrollPanelRestrict_.GoY(dis);
    }

    private void BtnsDestory()
    {
        foreach (GameObject go in levelBtnObjects_)
        {
            DestroyImmediate(go);
        }
        levelBtnObjects_.Clear();
    }

    /// <summary>
    /// 重载
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnResume(GameObject go)
    {
         
    }

    /// <summary>
    /// 关卡按钮点击回调
    /// </summary>
    private void OnSelectBtnClickHandler()
    {
        // The clicked button's name, e.g. Level_1_3, splits into chapter 1 and index 3 for
        // GetEasyStory.
        string[] selectBtnLevel = UIButton.current.name.Split(SPLIT_NAME);

        StoryConfig story = LevelManager.GetInstance().GetEasyStory(int.Parse(selectBtnLevel[1]), int.Parse(selectBtnLevel[2]));

        LevelManager.GetInstance().PlayGame(story);
    }
}
