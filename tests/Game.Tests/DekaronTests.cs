// Dekaron: hearts per game type, a challenge game, its result panel (20006) and the per-mode high score.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DekaronTests
{
    // the row DekaronPanel makes for a game type ("A_Quiz", "B_Link", ...)
    static string Row(GameType type)
    {
        // The row letter is the type's index in the enum order with None and ImageGuess removed,
        // counted from 'A', so adding or reordering GameType members shifts every row name after
        // the change.
        var types = Enum.GetValues(typeof(GameType)).Cast<GameType>().Where(t => t != GameType.None && t != GameType.ImageGuess).ToList();
        return (char)('A' + types.IndexOf(type)) + "_" + type;
    }

    static int Hearts(string row)
    {
        // Counts the heart sprites showing the star icon instead of reading a counter, so the
        // number matches what is drawn.
        return PlayerCommands.Find(row).GetComponent<DekaronsOnceGroup>().physicalContr.startsArr.Count(s => s.spriteName == DekaronPhysicalContr.XING_ICON);
    }

    [Fact]
    public void ChallengeGameSpendsAHeartAndItsResultPaysAndKeepsTheRecord()
    {
        using var h = new GameHarness();
        StoryTests.SetProgress(h, 2, 0);
        h.Tap("dekaronBtn");
        h.Wait(1f);
        Assert.Null(h.Find("F_Exam")); // Exam is a story mode only: no challenge row
        string mole = Row(GameType.Mole);
        Assert.Equal(5, Hearts(mole));
        h.Tap(mole + "/playBtn");
        h.Wait(1.5f);
        Assert.Equal(4, Hearts(mole));
        Assert.Equal(ModeType.HARD, LevelManager.GetInstance().CurStoryConfig.Mode);
        Assert.NotNull(LevelManager.GetInstance().CurGamePanel.GetComponent<MolePanel>());
        int coin = PlayerInfo.GetInstance().Coin;
        // The two numbers passed add up to the 320 kept as record, and the result pays 3 coins.
        DekaronTranscriptPanel.Create(300, 20, GameType.Mole);
        h.Wait(3f);
        Assert.Equal(coin + 3, PlayerInfo.GetInstance().Coin);
        Assert.Equal("历史最高：320", h.Label("theHighest"));
        Assert.Equal(320, h.Saved("userdata").Get("highest").Get("Mole").GetInt());
        Assert.True(h.Find("againBtn").activeSelf);
    }

    [Fact]
    public void AHeartBackByTimeThenASpentOneStartsTheTimerAgain()
    {
        using var h = new GameHarness();
        StoryTests.SetProgress(h, 2, 0);
        h.Tap("dekaronBtn");
        h.Wait(1f);
        DekaronPhysicalContr hearts = PlayerCommands.Find(Row(GameType.Mole)).GetComponent<DekaronsOnceGroup>().physicalContr;
        // Four hearts with 1000 on the timer refill to five within two seconds. Read as
        // milliseconds, 600000 is ten minutes, so two seconds after the second call the label
        // starts with 9:5.
        hearts.SetPhysicalInfo(4, 1000);
        h.Wait(2);
        Assert.Equal(5, hearts.StarNum);
        hearts.SetPhysicalInfo(4, 600000);
        h.Wait(2);
        Assert.StartsWith("9:5", hearts.time.text);
    }

    [Fact]
    public void HighScoreOnlyRises()
    {
        using var h = new GameHarness();
        DekaronTranscriptPanel.Create(100, 0, GameType.Ballute);
        h.Wait(3f);
        // A lower second score must not replace the first: both the stored record and the label
        // stay at 100.
        DekaronTranscriptPanel.Create(50, 0, GameType.Ballute);
        h.Wait(3f);
        Assert.Equal(100, PlayerInfo.GetInstance().GetDekaronHighest(GameType.Ballute));
        Assert.Equal("历史最高：100", h.Label("theHighest"));
    }

    [Fact]
    public void NoHeartsLeftOffersARefillThatKeepsOnePanel()
    {
        using var h = new GameHarness();
        StoryTests.SetProgress(h, 2, 0);
        // Zero hearts stamped with the server's current time, so none comes back by time during
        // the test; the 100 coins cover the refill, which costs 20 as the later 80 shows.
        h.Me.Hearts["FlyBird"] = (0, GameServer.Server.Now);
        h.Me.Coin = 100;
        PowerDataManager.GetInstance().SendPhysical(() => DekaronPanel.Create(true), null);
        h.Wait(1f);
        string fly = Row(GameType.FlyBird);
        Assert.Equal(0, Hearts(fly));
        h.Tap(fly + "/playBtn");
        h.Wait(1f);
        Assert.Equal("无可用生命数,是否补满?", h.Find("contents").GetComponent<BJLabel>().text);
        h.Tap("yesBtn");
        h.Wait(1f);
        Assert.Equal(GameServer.Player.MAX_HEARTS, Hearts(fly));
        Assert.Equal(80, h.Me.Coin);
        Assert.Null(h.Find("contents"));
        // The refill has to update the existing hub, not open a second DekaronPanel anywhere among
        // the roots.
        Assert.Single(Engine.Roots.SelectMany(r => r.GetComponentsInChildren<DekaronPanel>()));
    }
}
