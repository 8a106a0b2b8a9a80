// PK: players against one in-process server stand-in.
using System;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class PkTests : IDisposable
{
    /// <summary>
    /// A fresh harness per test, disposed after it.
    /// </summary>
    readonly GameHarness h = new GameHarness();
    public void Dispose() { h.Dispose(); }

    // Another player: own data folder, so own gpId, same server.
    internal static string NewPlayer(GameHarness h)
    {
        // The folder name comes from the current player count, so each new player gets a separate
        // folder.
        string dir = Path.Combine(h.DataDir, "p" + h.Server.Players.Count);
        Directory.CreateDirectory(dir);
        // The next boot reads this folder, finds no profile and becomes a new player. The variable
        // stays set until a test points it back.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        h.Boot();
        return PlayerInfo.GetInstance().GpId;
    }

    // PK opens from chapter 2 on (MainPanel.IntoPK); the server's progress reaches the client on boot.
    internal static void OpenPk(GameHarness h, int tab = 1)
    {
        (h.Me.Chapter, h.Me.Story) = (2, 0);
        // Boot is needed so the chapter set on the server reaches the client before the PK button
        // is tapped.
        h.Boot();
        // The tab is a static value and must be set before the panel opens.
        PKPanel.ACTIVE_TAB_NUM = tab;
        h.Tap("pkBtn");
        // Lets the hub's data requests finish.
        h.Wait(1);
    }

    Room RoomOf(string gpId, int score, int isShow = 1)
    {
        // Ids follow the server's room count. With three rooms already listed the new id is "pt" +
        // (100 + 3) = "pt103". The room is added straight to the server's list.
        var room = new Room { PtId = "pt" + (100 + h.Server.Rooms.Count), Owner = gpId, GameType = "Mole", Score = score, IsShow = isShow };
        h.Server.Rooms.Add(room);
        return room;
    }

    [Fact]
    public void Hub_OpensAfterGateWithOpponents()
    {
        OpenPk(h);
        Assert.Equal(PlayerInfo.GetInstance().Name, h.Label("PKPanel(Clone)/nickname"));
        Assert.Equal("+30", h.Label("challengeView/addCoinNum"));
        Assert.Equal("书生", h.Label("opponent0/nickname"));
    }

    [Fact]
    public void WeekAward_ShownThenPaid()
    {
        string me = PlayerInfo.GetInstance().GpId;
        // A win over bot1, with FinishAt set 604800 before Server.Now. On opening the hub, the
        // award panel reads it as last week's first place.
        h.Server.Logs.Add(new PkLog { GpId = me, BeGpId = "bot1", IsWin = 1, FinishAt = Server.Now - 604800 });
        OpenPk(h);
        Assert.Equal("恭喜获得上周周榜第1名", h.Label("PKWeekAwardPanel(Clone)/contentLb"));
        int coin = h.Me.Coin;
        h.Tap("PKWeekAwardPanel(Clone)/sureBtn");
        // Confirming the award adds 50 coins and closes the panel.
        Assert.Equal(coin + 50, PlayerInfo.GetInstance().Coin);
        Assert.Null(h.Find("PKWeekAwardPanel(Clone)"));
    }

    [Fact]
    public void FindOpponents_RefreshHidesRoomsGone()
    {
        OpenPk(h);
        Assert.NotNull(h.Find("opponent2/nickname"));
        // Every room whose owner is not bot1 is removed. After a refresh, only one opponent is
        // left and the refresh button is disabled.
        h.Server.Rooms.RemoveAll(r => r.Owner != "bot1");
        h.Tap("challengeView/recBtn");
        Assert.Equal("书生", h.Label("opponent0/nickname"));
        Assert.Null(h.Find("opponent1"));
        Assert.False(h.Find("challengeView/recBtn").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void Create_PaysSpinsPlaysAndSavesRoom()
    {
        OpenPk(h, 2);
        int coin = h.Me.Coin;
        h.Tap("createView/creBtn");
        // The creation fee is taken as soon as the button is tapped, before any game starts.
        Assert.Equal(coin - Server.COIN_CREATE, PlayerInfo.GetInstance().Coin);
        // Waits for the random pick panel to finish and one of the three games to open.
        h.Wait(4);
        Assert.Null(h.Find("RanLookPanel(Clone)"));
        // The game is picked at random, so the test finds whichever of the three panels was
        // opened.
        GameType type = new[] { GameType.FlyBird, GameType.Mole, GameType.Ballute }.First(t => h.Find(t + "Panel(Clone)") != null);
        Assert.Null(h.Find("BtnGoBackWidget") ?? h.Find("CoinBtnWidget(Clone)"));
        // Ends the game as if the player scored 120.
        PKCreateOverPanel.Create(120, type);
        h.Wait(1);
        Room room = h.Server.Rooms.Single(r => r.Owner == PlayerInfo.GetInstance().GpId);
        // The saved room has the game type and score but IsShow 0, meaning it is not yet
        // published.
        Assert.Equal((type.ToString(), 120, 0), (room.GameType, room.Score, room.IsShow));
        h.Tap("resBtn");
        Assert.Equal("" + PlayerInfo.GetInstance().Coin, h.Label("CoinBtnWidget(Clone)/num"));
        h.Tap("BtnGoBackWidget");
        Assert.Null(h.Find("PKPanel(Clone)"));
    }

    [Fact]
    public void MyPks_PublishThenWaitingDoesNotSettle()
    {
        Room room = RoomOf(PlayerInfo.GetInstance().GpId, 70, 0);
        OpenPk(h, 2);
        Assert.Equal("70", h.Label("createView/grid/unit_0/score"));
        // Publishing sets IsShow to 1 and MatchUpNum to 1.
        h.Tap("createView/grid/unit_0/lBtn");
        Assert.Equal((1, 1), (room.IsShow, PlayerInfo.GetInstance().MatchUpNum));
        Assert.Equal("等待中", h.Label("createView/grid/unit_0/rBtn/label"));
        // While waiting, the right button has no click handlers, so the room cannot be settled
        // yet.
        Assert.Empty(h.Find("createView/grid/unit_0/rBtn").GetComponent<UIButton>().onClick);
    }

    [Fact]
    public void TwoPlayers_BFindsAndPlaysARoom_BothSeeRecord_ASettles()
    {
        string a = PlayerInfo.GetInstance().GpId;
        (h.Server.Players[a].NickName, h.Server.Players[a].Chapter, h.Server.Players[a].Story) = ("甲", 2, 0);
        // Player A's room, with score 50 and listed (the default isShow of 1).
        RoomOf(a, 50);
        // From here on the client is a second player, B, in its own folder.
        NewPlayer(h);
        OpenPk(h);
        int coin = h.Me.Coin;
        Assert.Equal("甲", h.Label("opponent0/nickname"));
        h.Tap("opponent0/playBtn");
        Assert.Equal(coin - Server.COIN_THREAT, PlayerInfo.GetInstance().Coin);
        h.Wait(1);
        Assert.NotNull(h.Find("MolePanel(Clone)"));
        var opp = new OpponentInfo(h.Server.Rooms.Single(r => r.Owner == a).PtId, 50, a, "甲", 19, 0, 5, "平民", null);
        // B scores 30 against A's 50. That is a loss: the fail stamp shows, along with a star
        // change of -1 and a coin change of +0.
        PKChallengeOverPanel.Create(30, GameType.Mole, opp);
        h.Wait(4);
        Assert.Equal(("ui_fail", "-1", "+0"), (h.Find("PKChallengeOverPanel(Clone)/signet").GetComponent<UISprite>().spriteName,
            h.Label("PKChallengeOverPanel(Clone)/star"), h.Label("PKChallengeOverPanel(Clone)/coin")));
        h.Tap("PKPanel(Clone)/tab3");
        Assert.Equal(("甲", "30", "50"), (h.Label("recordView/grid/unit_0/rNickname"), h.Label("recordView/grid/unit_0/lScore"), h.Label("recordView/grid/unit_0/rScore")));

        // Points the data folder back at A's, so the next boot plays as A again.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", h.DataDir);
        OpenPk(h, 3);
        Assert.Equal("防守", h.Label("recordView/grid/unit_0/activePK"));
        h.Tap("PKPanel(Clone)/tab2");
        // A settles the room: star and crown each become 1, and the room leaves A's list.
        h.Tap("createView/grid/unit_0/rBtn");
        Assert.Equal((1, 1), (PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkCrownNum));
        Assert.Null(h.Find("createView/grid/unit_0"));
    }

    [Fact]
    public void Revenge_ShowsServerPriceAndReplaysAttacker()
    {
        string me = PlayerInfo.GetInstance().GpId;
        // A lost record against bot2 with id 900, for which the record view offers revenge at the
        // server's price.
        h.Server.Logs.Add(new PkLog { LogId = 900, GpId = me, BeGpId = "bot2", GameType = "Ballute", Score = 10, BeScore = 40, IsWin = 0, Location = 1 });
        OpenPk(h, 3);
        Assert.Equal("金币" + Server.REVENGE_COIN, h.Label("recordView/grid/unit_0/revengeBuyCoin"));
        int coin = h.Me.Coin;
        h.Tap("recordView/grid/unit_0/revengeBtn");
        Assert.Equal(coin - Server.REVENGE_COIN, PlayerInfo.GetInstance().Coin);
        h.Wait(4);
        Assert.NotNull(h.Find("BallutePanel(Clone)"));
        Room room = h.Server.Rooms.Single(r => r.Revenge);
        // The extra 25 leads to a win. The server logs BeScore 55, which is the 30 score plus the
        // 25.
        PKChallengeOverPanel.Create(30, GameType.Ballute, new OpponentInfo(room.PtId, 40, "bot2", "墨客", 19, 0, 5, "平民", null), 25);
        h.Wait(1);
        Assert.Equal("ui_win", h.Find("PKChallengeOverPanel(Clone)/signet").GetComponent<UISprite>().spriteName);
        Assert.Equal(55, h.Server.Logs.Last().BeScore);
        // The original log 900 is marked as revenged.
        Assert.Equal(1, h.Server.Logs.Single(l => l.LogId == 900).IsRevenge);
    }

    [Fact]
    public void NoCoins_AdTopUpTo50()
    {
        // With no coins, creating fails and a dialog appears. Accepting it tops the player up to
        // 50.
        h.Me.Coin = 0;
        OpenPk(h, 2);
        h.Tap("createView/creBtn");
        h.Tap("DialogBoxPanel(Clone)/yesBtn");
        Assert.Equal(50, PlayerInfo.GetInstance().Coin);
    }

    [Fact]
    public void Help_ShowsData()
    {
        OpenPk(h);
        h.Send("PKPanel(Clone)", "OnHelp");
        Assert.Equal("段位说明", h.Label("PKHelpPanel(Clone)/depictTitle"));
        Assert.Equal(3, h.Find("PKHelpPanel(Clone)/parentGridObj").transform.childCount);
    }

    [Fact]
    public void RankList_TotalAndWeek()
    {
        // Two crowns put bot1 ahead of the player in the total list.
        h.Server.Players["bot1"].CrownNum = 2;
        OpenPk(h);
        // Holds the server's private lock_ so it cannot answer while both taps are queued. The
        // switch to the week tab then happens before any list arrives, and the week list must
        // still be the one shown.
        lock (typeof(Server).GetField("lock_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(h.Server))
        {
            PlayerCommands.Send("PKPanel(Clone)", "OnPKRankList");
            PlayerCommands.Send("PKRankListPanel(Clone)", "OnRightBtnClick"); // the week tab before the lists arrive
        }
        h.Wait(1);
        Assert.NotNull(h.Find("PKRankListPanel(Clone)/weekInfinite"));
        Assert.Null(h.Find("PKRankListPanel(Clone)/totalInfinite"));
        h.Send("PKRankListPanel(Clone)", "OnLeftBtnClick");
        Assert.Equal(("书生", "2"), (h.Label("totalInfinite/item0/nameLb"), h.Label("totalInfinite/item0/prestige")));
        // The player ranks second, behind bot1.
        Assert.Equal("2", h.Label("myInfoTotal/ranking"));
    }

    [Fact]
    public void LevelColour_LastBandHoldingTheLevel()
    {
        Assert.Equal("PK_level_bg1", PKLevelColorManager.Instance().GetConfigByLevel(5).SpriteName);
        Assert.Equal("PK_level_bg2", PKLevelColorManager.Instance().GetConfigByLevel(6).SpriteName);
        // Level 99 also maps to the first band's sprite.
        Assert.Equal("PK_level_bg1", PKLevelColorManager.Instance().GetConfigByLevel(99).SpriteName);
    }
}
