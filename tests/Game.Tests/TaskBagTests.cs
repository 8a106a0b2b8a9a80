// Tasks and achievements, the task panel, the bag and the prop panel, played through GameMain.
using System;
using System.IO;
using MiniJson;
using Xunit;

public class TaskBagTests
{
    /// <summary>
    /// Writes a raw task log file into the data directory before the game boots. root and dayTask
    /// are comma-separated JSON objects placed inside the arrays as given, so an empty string gives
    /// an empty array.
    /// </summary>
    static void WriteTaskLog(GameHarness game, int dayNum, string root, string dayTask)
    {
        File.WriteAllText(Path.Combine(game.DataDir, "taskLog_.bjs"), "{\"dayNum\":" + dayNum + ",\"root\":[" + root + "],\"dayTask\":[" + dayTask + "]}");
    }

    /// <summary>
    /// Linear search by "id" that returns the first match, or null. Callers read fields straight
    /// off the result, so a missing entry makes the test throw rather than fail an assert.
    /// </summary>
    static JsonValue Entry(JsonValue list, int id)
    {
        for (int i = 0; i < list.GetLength(); i++)
            if (list.Get(i).Get("id").GetInt() == id) return list.Get(i);
        return null;
    }

    /// <summary>
    /// Saved logs are named per player with this id, e.g. "taskLog_" + id and "bagLog_" + id.
    /// </summary>
    static string GpId(GameHarness game) { return game.Saved("userdata").Get("gpId").GetString(); }

    [Fact]
    public void PlayedMinuteReachesAStarThatIsAnnouncedSavedAndBadged()
    {
        // boot: false leaves time to write the log file, so the game reads it when it boots.
        using var game = new GameHarness(boot: false);
        // Today's day number keeps the daily list from being reset; task 1 starts one short of its
        // first star at 59.
        WriteTaskLog(game, DateTime.Now.DayOfYear, "{\"id\":1,\"value\":59}", "");
        game.Boot();
        game.Wait(58.5f);
        Assert.Contains("达成成就：在线时长 1星", game.Show());
        JsonValue log = game.Saved("taskLog_" + GpId(game));
        // After 58.5 s of play the total reaches 60 and the star is announced. The daily entry for
        // the same task, absent in the file, now counts 1.
        Assert.Equal(60, Entry(log.Get("root"), 1).Get("value").GetInt());
        Assert.Equal(1, Entry(log.Get("dayTask"), 1).Get("value").GetInt());
        game.Tap("achieveBtn");
        game.Send("TaskPanel(Clone)", "OnClose");
        // Closing the task panel refreshes the badge on the main screen to show one task reached.
        Assert.Contains("uiTaskedNum \"1\"", game.Show());
    }

    [Fact]
    public void ANewDayZeroesTheDailyTasksAndKeepsTheTotals()
    {
        using var game = new GameHarness(boot: false);
        // Any day other than today works; on day 1 the test uses day 2, because day 0 does not
        // exist.
        int yesterday = DateTime.Now.DayOfYear == 1 ? 2 : DateTime.Now.DayOfYear - 1;
        WriteTaskLog(game, yesterday, "{\"id\":4,\"value\":5,\"coinStar\":1}", "{\"id\":4,\"value\":3,\"coinStar\":1}");
        game.Boot();
        JsonValue log = game.Saved("taskLog_" + GpId(game));
        // A different stored dayNum is replaced with today, and the daily value and coinStar of
        // task 4 go back to 0. The root totals, 5 and 1, survive.
        Assert.Equal(DateTime.Now.DayOfYear, log.Get("dayNum").GetInt());
        Assert.Equal(0, Entry(log.Get("dayTask"), 4).Get("value").GetInt());
        Assert.Equal(0, Entry(log.Get("dayTask"), 4).Get("coinStar").GetInt());
        Assert.Equal(5, Entry(log.Get("root"), 4).Get("value").GetInt());
        Assert.Equal(1, Entry(log.Get("root"), 4).Get("coinStar").GetInt());
    }

    [Fact]
    public void TheServersNewerTaskLogIsMergedAtTheStart()
    {
        using var game = new GameHarness();
        GameServer.Player me = game.Me;
        me.TaskLog = System.Text.Json.Nodes.JsonNode.Parse("{\"dayNum\":" + DateTime.Now.DayOfYear + ",\"root\":[{\"id\":4,\"value\":7,\"coinStar\":2}]}");
        // Stamping the server log with the server's current time makes it the newer copy. Booting
        // then writes its task 4 values, 7 and 2, into the saved log.
        me.TaskTime = GameServer.Server.Now;
        game.Boot();
        JsonValue mole = Entry(game.Saved("taskLog_" + GpId(game)).Get("root"), 4);
        Assert.Equal((7, 2), (mole.Get("value").GetInt(), mole.Get("coinStar").GetInt()));
    }

    [Fact]
    public void TaskPanelTabsSwitchTheirPages()
    {
        using var game = new GameHarness();
        game.Tap("achieveBtn");
        // Only the page of the selected tab can be found. Tapping the second title swaps page 0
        // for page 1.
        Assert.NotNull(game.Find("TaskPanel(Clone)/objs0"));
        Assert.Null(game.Find("TaskPanel(Clone)/objs1"));
        game.Tap("TaskPanel(Clone)/titles1");
        Assert.Null(game.Find("TaskPanel(Clone)/objs0"));
        Assert.NotNull(game.Find("TaskPanel(Clone)/objs1"));
    }

    [Fact]
    public void ServerBagOperationsAssignDecreaseAndOnlyShow()
    {
        using var game = new GameHarness();
        // Operations apply in order to the saved bag: Assign sets id 1 to 5 and Dec takes 2 off,
        // leaving 3. Show does not change the count, so id 2 keeps 1 rather than 9.
        NetUtility.ProgressCurrency(JsonUtility.ToObject("{\"bag\":[{\"id\":1,\"ope\":\"Assign\",\"num\":5},{\"id\":1,\"ope\":\"Dec\",\"num\":2},{\"id\":2,\"ope\":\"Show\",\"num\":9}]}"));
        JsonValue bag = game.Saved("bagLog_" + GpId(game)).Get("root");
        Assert.Equal(3, Entry(bag, 1).Get("num").GetInt());
        Assert.Equal(1, Entry(bag, 2).Get("num").GetInt());
    }

    [Fact]
    public void AnAddTimePropNoLongerOwnedIsBoughtWithCoins()
    {
        using var game = new GameHarness();
        int used = 0;
        // The first panel uses the one AddTime prop owned. The second panel, with none left,
        // offers the 20-coin purchase instead.
        PropPanel.Create(5, BagType.AddTime, go => used++, null, 1);
        game.Wait(0.5f);
        game.Tap("PropPanel(Clone)/btn");
        PropPanel.Create(5, BagType.AddTime, go => used++, null, 1);
        game.Wait(0.5f);
        Assert.Contains("lbBtn \"20金币购买\"", game.Show());
        game.Tap("PropPanel(Clone)/btn");
        game.Wait(0.5f);
        // Both taps ran the use callback, and the purchase left 30 coins in PlayerInfo and in the
        // coin widget's label.
        Assert.Equal(2, used);
        Assert.Equal(30, PlayerInfo.GetInstance().Coin);
        Assert.Equal("30", game.Label("CoinBtnWidget(Clone)/num"));
        Assert.Null(game.Find("PropPanel(Clone)"));
    }

    [Fact]
    public void PropPanelWithARemainTimeClosesItself()
    {
        using var game = new GameHarness();
        int closed = 0;
        // With the last argument set to 2, the panel closes by itself. After 2.5 s the close
        // callback has run once, and the panel is gone.
        PropPanel.Create(5, BagType.Revive, null, go => closed++, 3, 2);
        game.Wait(2.5f);
        Assert.Equal(1, closed);
        Assert.Null(game.Find("PropPanel(Clone)"));
    }

    [Fact]
    public void AChallengeGameTalksTheFirstTimeAndCountsItsFirstPlays()
    {
        using var game = new GameHarness();
        // Progress is set to chapter 2 before the challenge screen is opened.
        StoryTests.SetProgress(game, 2, 0);
        game.Tap("dekaronBtn");
        game.Wait(1f);
        Assert.Contains("content \"欢迎来到挑战！\"", game.Show());
        Assert.Contains("达成成就：初次挑战 1星", game.Show());
        // Two taps get through the talk, and its panel is then removed.
        game.Tap("TalkPanel(Clone)");
        game.Tap("TalkPanel(Clone)");
        Assert.Null(game.Find("TalkPanel(Clone)"));
        game.Tap("D_Mole/playBtn");
        game.Wait(1.5f);
        Assert.Contains("content \"地鼠举着字出来了！\"", game.Show());
        JsonValue log = game.Saved("taskLog_" + GpId(game)).Get("root");
        // The first challenge and the first Mole play each count 1 in the saved totals.
        foreach (TaskType type in new[] { TaskType.OnceDekaron, TaskType.OnceMole })
            Assert.Equal(1, Entry(log, (int)type).Get("value").GetInt());
    }
}
