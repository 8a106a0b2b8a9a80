// Match against the in-process server stand-in.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class MatchTests : IDisposable
{
    /// <summary>
    /// Each fact gets its own booted game and server, disposed after it.
    /// </summary>
    readonly GameHarness h = new GameHarness();
    public void Dispose() { h.Dispose(); }

    // Signed up on the server's ladder (after the three seeded players), then the hub's match button.
    void OpenMatch(bool signedUp = true)
    {
        // Sign-up is made on the server side: the player is marked registered with a nickname and
        // appended to the ladder, which places the player fourth.
        if (signedUp)
        {
            GameServer.Player me = h.Me;
            (me.Registered, me.NickName) = (true, "我");
            h.Server.Ladder.Add(me.GpId);
        }
        h.Tap("matchBtn");
        h.Wait(1);
    }

    // The opponent row of a player, then through the version and idiom-library checks (downloading it) into the game.
    void Challenge(string nick)
    {
        // Finds which of the three opponent rows shows the nickname; First throws if none does.
        string unit = new[] { "unit_0", "unit_1", "unit_2" }.First(u => h.Label("grid/" + u + "/nicknameLb") == nick);
        h.Tap("grid/" + unit + "/playBtn");
        // The dialog is optional: it is accepted when shown, otherwise the game starts directly.
        if (h.Find("DialogBoxPanel(Clone)") != null)
            h.Tap("DialogBoxPanel(Clone)/yesBtn");
        h.Wait(4);
    }

    [Fact]
    public void Hub_RulesThenSignUpShowsOpponents()
    {
        OpenMatch(false);
        Assert.Equal("第一届成语争霸赛", h.Label("MatchPanel(Clone)/titleLb"));
        // The fee label shows the server's fee followed by "/0|"; registering deducts exactly that
        // fee and shows the player fourth, under the three rows.
        Assert.Equal(Server.MATCH_FEE + "/0|", h.Find("matchRulesContr/registrationFeeLb").GetComponent<BJLabel>().text);
        int coin = h.Me.Coin;
        h.Tap("matchRulesContr/registrationBtn");
        h.Wait(1);
        Assert.Equal(coin - Server.MATCH_FEE, PlayerInfo.GetInstance().Coin);
        Assert.Equal("第3名", h.Label("grid/unit_2/rankLb"));
        Assert.Equal("我的排名：4", h.Label("MatchPanel(Clone)/infoBoxContr/matchRankLb"));
    }

    [Fact]
    public void Library_CheckedDownloadedAndSaved()
    {
        OpenMatch();
        Challenge("诗人");
        // The library holds 10 entries both in the saved file and in MatchDataManager, and its MD5
        // sign is kept in the settings.
        Assert.Equal(10, h.Saved("MatchFile/MatchData").GetLength());
        Assert.False(string.IsNullOrEmpty(GameSettingManager.GetInstance().MatchDataMd5Sign));
        Assert.Equal(10, MatchDataManager.Instance().GetMatchDict().Count);
    }

    [Fact]
    public void Challenge_WinSwapsRanksAndLogsOnce()
    {
        OpenMatch();
        Challenge("诗人");
        // Starting a challenge spends one vigor heart: 4 remain, counted with the server's
        // VIGOR_SECONDS refill period.
        Assert.Equal(4, h.Me.Heart("vigor", Server.VIGOR_SECONDS).count);
        h.Wait(2);
        Assert.Contains(new[] { "FlyBird", "Mole", "Ballute" }, t => h.Find(t + "Panel(Clone)") != null);
        // Inside the game neither the back button nor the coin widget is shown; the coin widget is
        // expected back on the hub.
        Assert.Null(h.Find("BtnGoBackWidget") ?? h.Find("CoinBtnWidget(Clone)"));
        // Beating the third-placed bot3 with 500 points: after the panel's twelve seconds the
        // player has swapped into third place on the ladder.
        MatchOverPanel.Create(500, GameType.FlyBird, new MatchOpponentInfo("bot3", "诗人", 100, 3, null));
        h.Wait(12);
        Assert.Equal(("ui_win", "排名上升", "500"), (h.Find("MatchOverPanel(Clone)/signet").GetComponent<UISprite>().spriteName, h.Label("MatchOverPanel(Clone)/rankChgLb"), h.Label("MatchOverPanel(Clone)/lScore")));
        Assert.Equal(3, h.Server.Ladder.IndexOf(h.Me.GpId) + 1);
        // PlayerCommands.Tap is called directly, without the harness's 0.2-second wait, so the
        // opponents view can be checked before the competition info arrives.
        PlayerCommands.Tap("resBtn");
        Assert.Null(h.Find("MatchPanel(Clone)/matchOpponentContr")); // the opponents view waits for the competition info
        h.Wait(1);
        Assert.Equal("我的排名：3", h.Label("MatchPanel(Clone)/infoBoxContr/matchRankLb"));
        Assert.NotNull(h.Find("grid/unit_1"));
        Assert.NotNull(h.Find("logContr/table/unit_0"));
        // Exactly one log row: the win is logged once.
        Assert.Null(h.Find("logContr/table/unit_1"));
        Assert.NotNull(h.Find("CoinBtnWidget(Clone)"));
        h.Tap("BtnGoBackWidget");
        Assert.Null(h.Find("MatchPanel(Clone)"));
    }

    [Fact]
    public void StaleOpponent_RefreshesWithoutDuplicatingLog()
    {
        h.Me.MatchLogs.Add("你挑战书生失败");
        OpenMatch();
        // Reverse(0, 3) flips the three seeded players, so the rows the client shows are out of
        // date; the challenge must refresh them, putting the challenged player on top, while the
        // log keeps only the entry added before.
        h.Server.Ladder.Reverse(0, 3);
        Challenge("诗人");
        Assert.Equal("诗人", h.Label("grid/unit_0/nicknameLb"));
        Assert.Equal(1, h.Find("logContr/table").transform.childCount);
    }

    [Fact]
    public void NoVigor_RefillForCoins()
    {
        OpenMatch();
        // Zero vigor stamped with the current time, so none returns by time; confirming the refill
        // costs VIGOR_COIN and fills the hearts to MAX_HEARTS.
        h.Me.Hearts["vigor"] = (0, Server.Now);
        int coin = h.Me.Coin;
        Challenge("诗人");
        h.Tap("DialogBoxPanel(Clone)/yesBtn");
        Assert.Equal(coin - Server.VIGOR_COIN, PlayerInfo.GetInstance().Coin);
        Assert.Equal(GameServer.Player.MAX_HEARTS, h.Find("MatchPanel(Clone)/heartContr").GetComponent<MatchHeartContr>().StarNum);
    }

    [Fact]
    public void FailedResult_StillShowsTheResult()
    {
        // An opponent the server does not know: the result still shows, with the fail signet, rank
        // unchanged and the player's score.
        MatchOverPanel.Create(50, GameType.FlyBird, new MatchOpponentInfo("nobody", "无名", 80, 1, null));
        h.Wait(8);
        Assert.Equal(("ui_fail", "排名不变", "50"), (h.Find("MatchOverPanel(Clone)/signet").GetComponent<UISprite>().spriteName, h.Label("MatchOverPanel(Clone)/rankChgLb"), h.Label("MatchOverPanel(Clone)/lScore")));
    }

    [Fact]
    public void Games_WithoutAnOpponentStartClean()
    {
        OpenMatch();
        Challenge("诗人"); // the idiom library is there
        // Everything printed while the three games start without an opponent is captured; any
        // NullReferenceException in it fails the test.
        string output = GameHarness.Output(_ =>
        {
            MolePanel.Create(100);
            h.Wait(1);
            BallutePanel.Create(100);
            h.Wait(1);
            FlyBirdPanel.Create(100);
            h.Wait(1);
        });
        Assert.DoesNotContain("NullReferenceException", output);
    }

    [Fact]
    public void OverPanel_ScoreRules()
    {
        PlayerInfo.GetInstance().PkLevel = 11;
        var info = new MatchOpponentInfo("bot1", "书生", 9999, 1, null);
        // Reads the private scoreValue_ field by reflection, so renaming that field breaks this
        // test. PkLevel 11 and a base score of 100 are used throughout.
        int Score(MatchOverPanel p) => (int)typeof(MatchOverPanel).GetField("scoreValue_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p);
        // The score carries a spread, so most cases are checked within a range: Mole with 100 as
        // fourth argument lands in 314 to 326, Ballute in 127 to 133.
        Assert.InRange(Score(MatchOverPanel.Create(100, GameType.Mole, info, 100)), 314, 326);
        Assert.InRange(Score(MatchOverPanel.Create(100, GameType.Ballute, info)), 127, 133);
        // FlyBird with 20 as fourth argument gives exactly 120; with the boolean set it lands in
        // 147 to 152.
        Assert.Equal(120, Score(MatchOverPanel.Create(100, GameType.FlyBird, info, 20)));
        Assert.InRange(Score(MatchOverPanel.Create(100, GameType.FlyBird, info, 0, 0, true)), 147, 152);
    }

    [Fact]
    public void RemainTime_CountsDownToTheEnd()
    {
        // A bare matchTime prefab with the controller added: while the match runs it counts down
        // to the end.
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MainPanel/matchTime"));
        go.AddComponent<MatchRemainTimeContr>();
        h.Wait(1);
        Assert.EndsWith("秒后结束", go.GetComponent<MatchRemainTimeContr>().matchTime.text);
        h.Server.MatchBegin = Server.Now + 3600; // not begun: the match panel's rules view counts down to the start
        OpenMatch(false);
        Assert.EndsWith("秒后开始", h.Label("MatchPanel(Clone)/matchRulesContr"));
        // Before the start there is no registration button.
        Assert.Null(h.Find("matchRulesContr/registrationBtn"));
    }

    [Fact]
    public void Rank_CurrentThenPastOneHandlerPerClick()
    {
        OpenMatch();
        h.Tap("infoBoxContr/rankBtn");
        h.Wait(1);
        Assert.Equal("诗人", h.Label("rankInfinite/item2/name"));
        Assert.Equal("4", h.Label("myInfoContr/ranking"));
        // The same button toggles between the current and the past ranking, and its label changes
        // with it; two taps return to the current title, so each tap runs one handler.
        h.Tap("MatchRankPanel(Clone)/matchedRankBtn");
        Assert.Equal(("热身赛成语争霸赛", "返回本届"), (h.Label("MatchRankPanel(Clone)/titleName"), h.Label("matchedRankLb")));
        h.Tap("MatchRankPanel(Clone)/matchedRankBtn");
        Assert.Equal(("第一届成语争霸赛", "查看往届"), (h.Label("MatchRankPanel(Clone)/titleName"), h.Label("matchedRankLb")));
    }

    [Fact]
    public void Rank_NoCompetitionOneHandlerPerClick()
    {
        h.Server.MatchOn = false;
        OpenMatch(false);
        Assert.NotNull(h.Find("matchRulesContr/NoMatchLb"));
        h.Tap("infoBoxContr/rankBtn");
        Assert.Equal("返回本届", h.Label("matchedRankLb"));
        // With no competition the ranking opens on the past one, and the toggle carries a single
        // onClick delegate.
        Assert.Single(h.Find("MatchRankPanel(Clone)/matchedRankBtn").GetComponent<UIButton>().onClick);
    }

    [Fact]
    public void Award_CoinsClaimedFromRankPanel()
    {
        OpenMatch();
        // Reverse(2, 2) swaps ladder entries 2 and 3, moving the player from fourth to third,
        // which pays an award of 30 coins.
        h.Server.Ladder.Reverse(2, 2);
        h.Tap("infoBoxContr/rankBtn");
        Assert.Equal("领取", h.Label("awardBtnLb"));
        int coin = h.Me.Coin;
        h.Tap("MatchRankPanel(Clone)/awardBtn");
        Assert.Equal(("第3名", "已领取"), (h.Label("MatchAwardsPanel(Clone)/awaRankLb"), h.Label("awardBtnLb")));
        Assert.Equal(coin + 30, PlayerInfo.GetInstance().Coin);
    }

    [Fact]
    public void Award_PrizeFormFromHubHidesTheButton()
    {
        h.Me.Registered = true;
        h.Me.Contact["phone"] = "13800000000";
        // Placed first on the ladder, the player is offered the prize form from the hub; only the
        // name is typed, so the phone saved before must survive the submit.
        h.Server.Ladder.Insert(0, h.Me.GpId);
        OpenMatch(false);
        h.Tap("infoBoxContr/receivedBtn");
        h.Type("MatchAwardsPanel(Clone)/tocNameIp", "张三");
        h.Tap("MatchAwardsPanel(Clone)/submitBtn");
        h.Tap("DialogBoxPanel(Clone)/yesBtn");
        Assert.Equal(("张三", "13800000000"), ((string)h.Me.Contact["name"], (string)h.Me.Contact["phone"])); // the saved phone is kept
        Assert.Null(h.Find("infoBoxContr/receivedBtn"));
    }

    [Fact]
    public void Hearts_OneBackEvery1200Seconds()
    {
        OpenMatch();
        MatchHeartContr hearts = h.Find("MatchPanel(Clone)/heartContr").GetComponent<MatchHeartContr>();
        // Four hearts with 1000 left refill to five within two seconds and the timer stops; three
        // with 1000 come back to four and the next heart's timer starts from a full 1200 seconds,
        // so the label reads 19 and some seconds.
        hearts.SetHeartInfo(4, 1000);
        h.Wait(2);
        Assert.Equal(5, hearts.StarNum); // refilled by time: the next loss starts the timer again
        hearts.SetHeartInfo(3, 1000);
        h.Wait(2);
        Assert.Equal(4, hearts.StarNum);
        Assert.StartsWith("19:", hearts.time.text);
    }
}
