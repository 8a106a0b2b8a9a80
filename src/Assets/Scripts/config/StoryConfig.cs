// One story (level) of a chapter, from a "normalLevels" entry "<GameType>,<difficulty>"; or a challenge game (mode, type).
public class StoryConfig
{
    private ChapterConfig chapter_;
    private int chapterId_;
    private int id_;
    private int difficulty_;
    private ModeType mode_ = ModeType.EASY;
    private GameType type_ = GameType.None;

    /// <summary>
    /// Enum.Parse or int.Parse throws on a bad name or number, and a value with no comma throws
    /// when parts[1] is read.
    /// </summary>
    public StoryConfig(ChapterConfig chapter, int id, string value)
    {
        string[] parts = value.Split(',');
        chapter_ = chapter;
        chapterId_ = chapter.Id;
        id_ = id;
        type_ = (GameType)System.Enum.Parse(typeof(GameType), parts[0]);
        difficulty_ = int.Parse(parts[1]);
    }

    /// <summary>
    /// Type and difficulty keep their defaults, and chapter_ is whatever LevelManager returns for
    /// the id.
    /// </summary>
    public StoryConfig(int chapterId, int storyId)
    {
        chapterId_ = chapterId;
        id_ = storyId;
        chapter_ = LevelManager.GetInstance().GetCharpterConfig(chapterId);
    }

    /// <summary>
    /// chapter_ stays null here, so GetNextStory and IsEndStory need a story built with a chapter.
    /// </summary>
    public StoryConfig(ModeType mode, GameType type)
    {
        mode_ = mode;
        type_ = type;
    }

    public ChapterConfig ChapterConfig { get { return chapter_; } }
    public int CharpterId { get { return chapterId_; } }
    public int Id { get { return id_; } }
    public int Difficulty { get { return difficulty_; } }
    public ModeType Mode { get { return mode_; } }
    public GameType Type { get { return type_; } }

    // -1 / 0 / 1: this story comes before / is / comes after the other
    public int Compare(StoryConfig other)
    {
        // Chapter decides first; for example, chapter 1 story 5 against chapter 2 story 0 gives
        // -1.
        if (chapterId_ != other.chapterId_)
        {
            return chapterId_ < other.chapterId_ ? -1 : 1;
        }
        return id_.CompareTo(other.id_);
    }

    public StoryConfig GetNextStory()
    {
        // Past the chapter's last story this goes to story 0 of the next chapter, and null means
        // there is no next chapter.
        if (id_ + 1 < chapter_.GetStoryCount())
        {
            return chapter_.GetStory(id_ + 1);
        }
        ChapterConfig next = LevelManager.GetInstance().GetCharpterConfig(chapter_.GetNextChapterId());
        return next == null ? null : next.GetStory(0);
    }

    public bool IsEndStory()
    {
        return GetNextStory() == null;
    }

    public bool IsPassedStory()
    {
        // Passed means the player's saved story is this one or a later one.
        return LevelManager.GetInstance().GetPlayerStoryConfig().Compare(this) >= 0;
    }
}
