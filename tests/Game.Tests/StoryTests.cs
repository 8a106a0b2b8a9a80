// Story levels: chapter map, level choice, result panel grading, coins and saved progress.
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Writes the same chapter and story index into the saved local PlayerInfo and into the
    /// harness's server-side player h.Me, so both copies of the progress agree before a test opens
    /// the map or passes a story.
    /// </summary>
    internal static void SetProgress(GameHarness h, int chapter, int story)
    {
        PlayerInfo p = PlayerInfo.GetInstance();
        (p.CurChapterId, p.CurLevelIndex) = (chapter, story);
        p.Save();
        (h.Me.Chapter, h.Me.Story) = (chapter, story);
    }

    [Fact]
    public void MapShowsProgressAndTappedLevelOpensItsGame()
    {
        using var h = new GameHarness();
        // Progress (1, 2) records story index 2 of chapter 1 as the furthest one reached.
        SetProgress(h, 1, 2);
        h.Tap("experienceBtn");
        // The button after the recorded story, index 3 here, carries the "on" sprite as the next
        // level. Later buttons such as index 4 are disabled, and earlier ones stay playable.
        Assert.Equal("level_btn_on", h.Find("Level_1_3").GetComponent<UIButton>().normalSprite);
        Assert.False(h.Find("Level_1_4").GetComponent<UIButton>().isEnabled);
        Assert.True(h.Find("Level_1_0").GetComponent<UIButton>().isEnabled);
        h.Tap("Level_1_3");
        // Assert.IsType also fails when GetComponent returns null, so this checks that level 1_3
        // opened a panel carrying IdiomRiddlesPanelContr.
        Assert.IsType<IdiomRiddlesPanelContr>(LevelManager.GetInstance().CurGamePanel.GetComponent<IdiomRiddlesPanelContr>());
        Assert.Equal(GameType.Quiz, LevelManager.GetInstance().CurStoryConfig.Type);
        h.Tap("BtnGoBackWidget");   // back from the Quiz goes to the map, as from the other games
        Assert.NotNull(h.Find("Level_1_3"));
    }

    [Fact]
    public void FinishedLevelIsGradedPaidOnceLoggedAndSaved()
    {
        using var h = new GameHarness();
        h.Tap("experienceBtn");
        // No progress is set here, so the map comes from the harness's starting data, in which
        // Level_1_0 can be tapped.
        h.Tap("Level_1_0");
        int coin = PlayerInfo.GetInstance().Coin;
        // A Mole score of 30 falls in the B range. GradingRanges shows that range ends at 49, and
        // this grade pays 20 coins.
        TranscriptPanel.Create(30, GameType.Mole);
        h.Wait(1f);
        Assert.Equal("B", h.Find("sptGrade").GetComponent<UISprite>().spriteName);
        // The reward is already written to the saved userdata once the panel has had a second, not
        // only held in memory.
        Assert.Equal(coin + 20, h.Saved("userdata").Get("coin").GetInt());
        // Finishing story 0 leaves the saved story and the server copy at 0, because passing a
        // story not beyond the recorded one does not move the progress.
        Assert.Equal(0, h.Saved("userdata").Get("story").GetInt());
        Assert.Equal(0, h.Me.Story);
        Assert.Equal(0, TranscriptLogManager.GetInstance().GetLog().GetLength());
        h.Send("TranscriptPanel(Clone)", "OnAgainBtnClicked");
        // After the again button the current story config has Id 1, not the Id 0 that was just
        // played.
        Assert.Equal(1, LevelManager.GetInstance().CurStoryConfig.Id);
        Assert.Null(h.Find("TranscriptPanel(Clone)"));   // the FlyBird game replaced the Mole game and its result
        Assert.Null(h.Find("MolePanel(Clone)"));
        // Starts story (1, 0) directly, without going through the map, to finish it a second time.
        LevelManager.GetInstance().PlayGame(LevelManager.GetInstance().GetEasyStory(1, 0));
        TranscriptPanel.Create(50, GameType.Mole);
        h.Wait(1f);
        // The better score of 50 grades A, yet the coins stay at the first reward: a finished
        // level pays only once.
        Assert.Equal(coin + 20, PlayerInfo.GetInstance().Coin);
        h.Find("TranscriptPanel(Clone)").SendMessage("OnNextBtnClicked");
        h.Wait(1f);
        // The next button leads back to the map, where the story after 1_0 is shown as the next
        // level.
        Assert.Equal("level_btn_on", h.Find("Level_1_1").GetComponent<UIButton>().normalSprite);
    }

    [Fact]
    public void PassStoryAndGetNextBranches()
    {
        using var h = new GameHarness();
        LevelManager lm = LevelManager.GetInstance();
        // Passing (1, 0) returns (1, 1) but keeps the saved story at 0, as in the test above.
        StoryConfig next = lm.PassStoryAndGetNext(lm.GetEasyStory(1, 0));
        Assert.Equal((1, 1), (next.CharpterId, next.Id));
        Assert.Equal(0, h.Saved("userdata").Get("story").GetInt());
        SetProgress(h, 1, 3);
        // With progress at (1, 3), passing the earlier story (1, 1) still returns its successor
        // while leaving CurLevelIndex at 3.
        next = lm.PassStoryAndGetNext(lm.GetEasyStory(1, 1));
        Assert.Equal((1, 2), (next.CharpterId, next.Id));
        Assert.Equal(3, PlayerInfo.GetInstance().CurLevelIndex);
        // Story 4 ends chapter 1, so the next story is the first of chapter 2, while the saved
        // progress records the story passed, (1, 4).
        next = lm.PassStoryAndGetNext(lm.GetEasyStory(1, 4));
        Assert.Equal((2, 0), (next.CharpterId, next.Id));
        Assert.Equal((1, 4), (PlayerInfo.GetInstance().CurChapterId, PlayerInfo.GetInstance().CurLevelIndex));
        // (2, 5) has no successor, so null comes back; the progress is still raised to (2, 5).
        Assert.Null(lm.PassStoryAndGetNext(lm.GetEasyStory(2, 5)));
        Assert.Equal((2, 5), (PlayerInfo.GetInstance().CurChapterId, PlayerInfo.GetInstance().CurLevelIndex));
    }

    [Fact]
    public void MapAfterChapterEndAndAfterTheVeryLastStory()
    {
        using var h = new GameHarness();
        // With the last story of chapter 1 recorded, the map highlights the first level of chapter
        // 2.
        SetProgress(h, 1, 4);
        h.Tap("experienceBtn");
        Assert.Equal("level_btn_on", h.Find("Level_2_0").GetComponent<UIButton>().normalSprite);
        SetProgress(h, 2, 5);
        // Rebuilds the chapter map with its animation; the two-second wait lets that finish before
        // the buttons are checked.
        LevelManager.GetInstance().CreateChapterPanelWithAni(null);
        h.Wait(2f);
        // After the very last story the last button stays enabled, so it can be replayed.
        Assert.True(h.Find("Level_2_5").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void GradingRanges()
    {
        using var h = new GameHarness();
        TranscriptContrastConfig mole = TranscriptManager.GetInstance().GetConfig(GameType.Mole);
        // Lower bounds are inclusive: 19 still pays no coins while 20 already grades C, and 50 is
        // the first A.
        Assert.Equal("F", mole.GetRangeValue(0).Evaluate);
        Assert.Equal(0, mole.GetRangeValue(19).RewardCoin);
        Assert.Equal("C", mole.GetRangeValue(20).Evaluate);
        Assert.Equal("B", mole.GetRangeValue(49).Evaluate);
        Assert.Equal("A", mole.GetRangeValue(50).Evaluate);   // flawless level 1: 5 idioms x 10
        TranscriptContrastConfig bird = TranscriptManager.GetInstance().GetConfig(GameType.FlyBird), ballute = TranscriptManager.GetInstance().GetConfig(GameType.Ballute);
        Assert.Equal(("F", "A"), (bird.GetRangeValue(0).Evaluate, bird.GetRangeValue(500).Evaluate));   // flawless: 5 passes x 100 at least
        Assert.Equal(("F", "A"), (ballute.GetRangeValue(0).Evaluate, ballute.GetRangeValue(120).Evaluate));   // flawless level 1: 3 x (4 balloons x 5 + 20) at least
        // For the Quiz a score of 1 is enough for A.
        Assert.Equal("A", TranscriptManager.GetInstance().GetConfig(GameType.Quiz).GetRangeValue(1).Evaluate);
    }
}
