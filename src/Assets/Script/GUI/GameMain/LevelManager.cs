/*
 * Loads the chapter level configs from the JSON resource and keeps them in a dictionary keyed by
 * chapter id. It also tracks the player's progress through PlayerInfo's chapter and level index,
 * and records a new best when a story past that point is passed. It launches the game panel that
 * matches a story's mode and game type, and remembers the current story and panel. Awake publishes
 * the single instance, and Start must load the configs before InitData and the main panel run, so
 * that chapter lookups already work.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if a second LevelManager wakes up, it logs an error and still replaces the
	/// first.
	/// </summary>
	private static LevelManager instance_;
    private bool bNewRecord_ = false;
    /// <summary>
    /// Holds a value only while CreateChapterPanelWithAni is inside LevelPanel.Create; it is null
    /// at all other times.
    /// </summary>
    private StoryConfig focusStory_ = null;    // 标记焦点故事 <--

    // Normal mode levels
    private static string NORMAL_LEVEL_PATH = "normalLevels";

    /// <summary>
    /// Keyed by ChapterConfig.Id; if two JSON entries share an id, the later one overwrites the
    /// earlier.
    /// </summary>
    private Dictionary<int, ChapterConfig> normalModeConfigs_ = new Dictionary<int, ChapterConfig>();

    // cur
    private UIComponent curGamePanel_ = null;
    private ChapterConfig curChapterConfig_ = null;
    private StoryConfig curStoryConfig_ = null;
    public static LevelManager GetInstance() {
		return instance_;
	}

    void Awake()
	{
		// Unity's bool conversion of an Object is true only when it is assigned and not destroyed.
		if (instance_)
		{
			Debug.LogError("Constructor twice!!!");
		}
		instance_ = this;
	}

    // Use this for initialization
    void Start () {
        // The configs are loaded first because InitData and MainPanel may look up chapters right
        // away.
        Load();

        BaseDataManager.Instance().InitData();

		MainPanel.Create ();
	}

    void Load() {
        Debug.Log("[LevelManager] Load ------------------------------------");

        // Cleared so that a reload does not keep chapters from an earlier load.
        normalModeConfigs_.Clear();
        // Expects a "root" array; each element is turned into one ChapterConfig.
        JsonValue rootData = HTUtility.LoadJsonConfig(NORMAL_LEVEL_PATH).Get("root");
        for (int i = 0; i < rootData.GetLength(); ++i) {
            ChapterConfig config = new ChapterConfig();
            config.Init(rootData.Get(i));
            normalModeConfigs_[config.Id] = config;
        }
    }

    public Dictionary<int, ChapterConfig> NormalModeConfigs {
        get { return normalModeConfigs_; }
    }
	
    /// <summary>
    /// Gives null for an unknown id instead of throwing.
    /// </summary>
    public ChapterConfig GetCharpterConfig(int id)
    {
        if (normalModeConfigs_.ContainsKey(id))
        {
            return normalModeConfigs_[id];
        }
        return null;
    }

    public StoryConfig GetNextStoryConfig(StoryConfig curConfig = null)
    {
        // With no argument, it falls back to the story from the last PlayGame, so that story must
        // already be set.
        StoryConfig cur = (curConfig == null) ? curStoryConfig_ : curConfig;
        return cur.GetNextStory();
    }

    // 获取当前进度下，需要挑战的关卡
    public StoryConfig GetHotStoryConfig()
    {
        // 获取当前记录
        StoryConfig playerStory = GetPlayerStoryConfig();
        StoryConfig nextStory = playerStory.GetNextStory();
        // When the recorded story has no next story, the recorded story itself is the one to
        // challenge.
        nextStory = (nextStory != null) ? nextStory : playerStory;
        return nextStory;
    }

    public StoryConfig GetPlayerStoryConfig()
    {
        StoryConfig config = GetEasyStory(PlayerInfo.GetInstance().CurChapterId, PlayerInfo.GetInstance().CurLevelIndex);
        // Builds a fallback StoryConfig when no story matches the saved progress, so this method
        // does not return null.
        config = (config != null) ? config : new StoryConfig(1, -1);
        return config;
    }

    public StoryConfig GetEasyStory(int chapterId, int storyId)
    {
        var charpter = GetCharpterConfig(chapterId);
        return charpter.GetStory(storyId);
    }

    public StoryConfig PassStoryAndGetNext(StoryConfig curConfig = null)
    {
        StoryConfig cur = (curConfig == null) ? curStoryConfig_ : curConfig;
        var playerStory = GetPlayerStoryConfig();
        // Starts at -1, so with no player story the pass counts as a new record.
        int comp = -1;
        
        if(playerStory != null) {
            comp = playerStory.Compare(cur);
        }

        // A negative result from comparing the recorded story with cur means cur is beyond the
        // record. The record then moves to cur's chapter and id and is saved at once.
        bool bNewRecord = comp < 0;
        if (bNewRecord) {
            IsNewRecord = true;
            var next = GetNextStoryConfig(cur);
            PlayerInfo.GetInstance().CurChapterId = cur.CharpterId;
            PlayerInfo.GetInstance().CurLevelIndex = cur.Id;
            PlayerInfo.GetInstance().Save();
            return next;
        }
        else {
            // Replaying an older story leaves the record alone; IsNewRecord is not reset here but
            // in CreateChapterPanelWithAni.
            return cur.GetNextStory();
        }

    }

    // 是否是新纪录
    public bool IsNewRecord {
        set { bNewRecord_ = value; }
        get { return bNewRecord_; }
    }

    // 焦点关卡 <-------
    public StoryConfig FocusStory {
        get { return focusStory_; }
        set { focusStory_ = value; }
    }
    /// <summary>
    /// FocusStory and IsNewRecord are only meaningful while LevelPanel.Create runs; the panel must
    /// read them during creation, since both are cleared right after.
    /// </summary>
    public void CreateChapterPanelWithAni(StoryConfig focusStory) {
        FocusStory = focusStory;
        LevelPanel.Create();
        IsNewRecord = false;
        FocusStory = null;
    }

    public UIComponent CurGamePanel {
        get { return curGamePanel_; }
    }
    public ChapterConfig CurChapterConfig {
        // Taken from the current story, not from curChapterConfig_, so PlayGame must have run
        // first.
        get { return curStoryConfig_.ChapterConfig; }
    }
    public StoryConfig CurStoryConfig {
        get { return curStoryConfig_; }
    }
    
	// 开始这道题目
    public UIComponent PlayGame(StoryConfig storyConfig)
    {
        UIComponent comp = null;
        // Set before dispatch so the created panel can read CurStoryConfig while it initializes.
        curStoryConfig_ = storyConfig;
        // For any mode not listed, comp stays null.
        switch (storyConfig.Mode)
        {
            case ModeType.EASY:
                comp = PlayNormalModeGame(storyConfig);
                break;
            case ModeType.HARD:
                comp = PlayChallengeMode(storyConfig);
                break;
            case ModeType.NET:
                comp = PlayPKMode(storyConfig);
                break;
        }
        // Recorded here even when null, replacing what the mode-specific method stored.
        curGamePanel_ = comp;

        // after create
        AudioManager.GetInstance().PlayMusic("game");
        return comp;
    }

    public UIComponent PlayPKMode(StoryConfig storyConfig)
    {
        UIComponent comp = null;
        return comp;
    }

    /// <summary>
    /// Hard mode passes a fixed difficulty of 100 instead of the story's Difficulty. Exam and
    /// ImageGuess have no case here, so they fall to default and give null.
    /// </summary>
    public UIComponent PlayChallengeMode(StoryConfig storyConfig)
    {
        UIComponent comp = null;
        curStoryConfig_ = storyConfig;
        switch (curStoryConfig_.Type)
        {
            case GameType.Quiz:
            {
                var game = IdiomRiddlesPanelContr.Create();
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Link: 
            {
                var game = LinkPanel.Create(100, ModeType.HARD);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.FlyBird: 
            {
                var game = FlyBirdPanel.Create(100, ModeType.HARD, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Mole: {
                var game = MolePanel.Create(100, ModeType.HARD, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Ballute: {
                var game = BallutePanel.Create(100, ModeType.HARD, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            default:
            {
                comp = null;
                break;
            }
        }

        curGamePanel_ = comp;
        return comp;
    }

    
    /// <summary>
    /// Easy mode passes the story's own Difficulty to the level-based panels; Exam, ImageGuess and
    /// Quiz panels take no parameters.
    /// </summary>
    public UIComponent PlayNormalModeGame(StoryConfig storyConfig) {
        UIComponent comp = null;
        curStoryConfig_ = storyConfig;
        switch(storyConfig.Type)
        {
            case GameType.Exam:
            {
                var game = ExamPanel.Create();
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.ImageGuess:
            {
                var game = GuessPanel.Create();
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Quiz:
            {
                var game = IdiomRiddlesPanelContr.Create();
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Link: {
                var game = LinkPanel.Create(storyConfig.Difficulty, ModeType.EASY);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.FlyBird: {
                var game = FlyBirdPanel.Create(storyConfig.Difficulty, ModeType.EASY, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Mole: {
                var game = MolePanel.Create(storyConfig.Difficulty, ModeType.EASY, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            case GameType.Ballute: {
                var game = BallutePanel.Create(storyConfig.Difficulty, ModeType.EASY, null);
                comp = game.GetComponent<UIComponent>();
                break;
            }
            default:
            {
                comp = null;
                break;
            }
        }

        curGamePanel_ = comp;
        return comp;
    }
}
