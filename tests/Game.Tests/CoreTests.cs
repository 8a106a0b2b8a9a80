// Rules of the core classes: story order over "normalLevels", saved settings across a restart, panel close/back.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new CoreTests instance for each fact, so every test boots the game on its own
    /// data folder and server, and Dispose tears both down.
    /// </summary>
    readonly GameHarness game = new GameHarness();

    public void Dispose() { game.Dispose(); }

    [Fact]
    public void StoriesFollowEachOtherAcrossChapters()
    {
        LevelManager levels = LevelManager.GetInstance();
        StoryConfig hot = levels.GetHotStoryConfig();
        Assert.Equal((1, 0, GameType.Mole), (hot.CharpterId, hot.Id, hot.Type));
        StoryConfig lastOfFirst = levels.GetEasyStory(1, 4);
        StoryConfig next = lastOfFirst.GetNextStory();
        Assert.Equal((2, 0), (next.CharpterId, next.Id));
        // Compare returns -1, 1 or 0: the last easy story of chapter 1 sorts before chapter 2's
        // first story, the reverse gives 1, and the same story fetched again compares equal.
        Assert.Equal((-1, 1, 0), (lastOfFirst.Compare(next), next.Compare(lastOfFirst), next.Compare(levels.GetEasyStory(2, 0))));
        Assert.False(lastOfFirst.IsEndStory());
        Assert.True(levels.GetEasyStory(2, 5).IsEndStory());
        Assert.False(hot.IsPassedStory());
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        GameSettingManager.GetInstance().MatchDataMd5Sign = "abc";
        // Boot restores the game's statics and starts GameMain again on the same data folder, so
        // the value can only come back from the saved gameSetting file, which the next assert
        // reads directly.
        game.Boot();
        Assert.Equal("abc", GameSettingManager.GetInstance().MatchDataMd5Sign);
        Assert.Equal("abc", game.Saved("gameSetting").Get("matchDataMd5Sign").GetString());
    }

    [Fact]
    public void EndShowsThePanelBelowAndBackReopensThePreviousRoot()
    {
        ClassicalIdiomStoriesPanel.Create();
        GameSettingPanel.Create();
        game.Wait(0.5f);
        game.Send("GameSettingPanel(Clone)", "End");
        Assert.Null(game.Find("GameSettingPanel(Clone)"));
        Assert.NotNull(game.Find("ClassicalIdiomStoriesPanel(Clone)"));
        // Going back must drop the stories panel as well: after the wait the UI anchor holds
        // exactly one MainPanel and no stories panel.
        RootIDCtrler.GoBackPreviousRoot();
        game.Wait(0.5f);
        var panels = new List<string>();
        foreach (Transform panel in UIManager.GetInstance().anchor) panels.Add(panel.name);
        Assert.DoesNotContain("ClassicalIdiomStoriesPanel(Clone)", panels);
        Assert.Single(panels, name => name == "MainPanel(Clone)");
    }
}
