// Idiom school calendar (today free, the days of last December bought in January, each with its own story) and sharing a story through the QQ SDK.
using System;
using System.IO;
using System.Linq;
using MiniJson;
using Xunit;

public class StoriesTests
{
    const string Panel = "ClassicalIdiomStoriesPanel(Clone)";

    static int StoryOf(GameHarness game, DateTime day)
    {
        // Month keys join the year and month without padding, so month 3 gives the year followed
        // by "3". Days are stored 0-based, so day d is at index d - 1.
        return game.Saved("PhraseStoryLog_" + PlayerInfo.GetInstance().GpId).Get("data").Get(day.Year + "" + day.Month).Get(day.Day - 1).GetInt();
    }

    static string Name(int id)
    {
        // Story ids are 1-based, while the config list is 0-based.
        return HTUtility.LoadJsonConfig("PhraseStory").Get("root").Get(id - 1).Get("name").GetString();
    }

    static void OpenToday(GameHarness game)
    {
        game.Tap("invitationBtn");
        Assert.Contains("centerLb \"学习\"", game.Show());
        game.Tap(Panel + "/centerBtn");
    }

    [Fact]
    public void TodayOpensFreeAndItsStoryIsShownSavedAndUploaded()
    {
        using var game = new GameHarness();
        OpenToday(game);
        int id = StoryOf(game, DateTime.Now);
        Assert.Contains("titleLb \"" + Name(id) + "\"", game.Show());
        DateTime now = DateTime.Now;
        // The server's copy of the story log holds the same id for today.
        Assert.Equal(id, (int)game.Me.StoryLog["data"][now.Year + "" + now.Month][now.Day - 1]);
        game.Tap("BtnGoBackWidget");
        Assert.Null(game.Find(Panel));
    }

    [Fact]
    public void WhenEveryStoryWasShownTheyAreShownAgain()
    {
        using var game = new GameHarness();
        DateTime now = DateTime.Now;
        int stories = HTUtility.LoadJsonConfig("PhraseStory").Get("root").GetLength();
        // Every day of this month is -1 and every story id is in "used", so no unseen story is
        // left.
        game.Me.StoryLog = System.Text.Json.Nodes.JsonNode.Parse("{\"data\":{\"" + now.Year + now.Month + "\":[" + string.Join(",", Enumerable.Repeat(-1, DateTime.DaysInMonth(now.Year, now.Month)))
            + "]},\"used\":[" + string.Join(",", Enumerable.Range(1, stories)) + "],\"createTime\":\"" + now.Year + "_" + now.Month + "\",\"time\":" + GameServer.Server.Now + "}");
        game.Me.StoryTime = GameServer.Server.Now;
        OpenToday(game);
        // A story is still shown, which means used stories are offered again.
        Assert.Contains("titleLb \"" + Name(StoryOf(game, now)) + "\"", game.Show());
    }

    [Fact]
    public void InJanuaryADayOfLastDecemberIsBoughtWithSchoolCoins()
    {
        using var game = new GameHarness();
        game.Tap("invitationBtn");
        // Moves to December of the current year by adding the months left.
        DateTime december = DateTime.Now.AddMonths(12 - DateTime.Now.Month);
        // Shifts only the server's story clock to 15 January of the next year at noon, so last
        // December becomes the previous month.
        game.Server.StoryClockShift = new DateTime(december.Year + 1, 1, 15, 12, 0, 0) - DateTime.Now;
        game.Me.Coin = 400;
        game.Boot();
        game.Tap("invitationBtn");
        game.Tap(Panel + "/lBtn");
        Assert.Contains("monthLb \"12月\"", game.Show());
        int coin = PlayerInfo.GetInstance().Coin;
        game.Tap(Panel + "/centerBtn");
        int id = StoryOf(game, new DateTime(december.Year, 12, 1));
        Assert.Contains("titleLb \"" + Name(id) + "\"", game.Show());
        // Opening a past day costs 10 coins.
        Assert.Equal(coin - 10, PlayerInfo.GetInstance().Coin);
        for (int day = 2; day <= 31; day++) // every day of the month gets a story not shown before
        {
            // Grid items start at the weekday of 1 December. If that day is a Sunday (0), day 2 is
            // Item_1.
            game.Tap(Panel + "/centerGrid/Item_" + ((int)new DateTime(december.Year, 12, 1).DayOfWeek + day - 1) + "/itemBtn");
            game.Tap(Panel + "/centerBtn");
        }
        // All 31 days hold a positive story id, and all are different.
        Assert.Equal(31, Enumerable.Range(1, 31).Select(day => StoryOf(game, new DateTime(december.Year, 12, day))).Where(id => id > 0).Distinct().Count());
    }

    [Fact]
    public void AnOpenedStoryIsSharedToQQWithItsText()
    {
        using var game = new GameHarness();
        OpenToday(game);
        // Console output and GAME_QUIET are saved, the console is captured and GAME_QUIET is
        // cleared so the share logs are printed. The finally block puts both back for the other
        // tests.
        TextWriter console = Console.Out;
        string quiet = Environment.GetEnvironmentVariable("GAME_QUIET");
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("GAME_QUIET", null);
        try
        {
            // With the story open, another tap on centerBtn leads to the share panel.
            game.Tap(Panel + "/centerBtn");
            game.Tap("SharePanel(Clone)/qqFriend");
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("GAME_QUIET", quiet);
        }
        Assert.Contains("[ShareManager]{\"summary\":\"来听成语故事吧！\",\"targetUrl\":\"\",\"isImage\":false}", log.ToString());
        Assert.Contains("[SDK Callback]{\"command\":\"QQShareContent\",\"sc\":\"Success\"", log.ToString());
    }
}
