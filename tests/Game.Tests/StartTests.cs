// The start: boot and hub, boot profile sync, account/visitor login with the daily sign-in, logout, the platform
// switch and the hub's unlock rules, played through GameMain as the Player starts it.
using System.IO;
using MiniJson;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootShowsTheHubAndItsButtons()
    {
        using var game = new GameHarness();
        string screen = game.Show();
        // Show lists each button with a "[button]" tag.
        foreach (string button in new[] { "experienceBtn", "dekaronBtn", "pkBtn", "informationBtn", "rankingBtn", "achieveBtn", "settingsBtn", "accountLoginBtn", "visitorsLoginBtn" })
            Assert.Contains(button + " [button]", screen);
    }

    [Fact]
    public void BootSyncReplacesTheFirstRunProfileAndRenamesTheLogs()
    {
        using var game = new GameHarness();
        // The boot sync replaces the first-run profile with the server's: nickname and star sum
        // come from the server record.
        JsonValue saved = game.Saved("userdata");
        string gpId = saved.Get("gpId").GetString();
        Assert.Equal(game.Server.Players[gpId].NickName, saved.Get("nickName").GetString());
        Assert.Equal(5, saved.Get("pkStarSum").GetInt());
        // The transcript log, saved under an empty id suffix before the sync, is renamed to the
        // synced gpId.
        Assert.True(File.Exists(Path.Combine(game.DataDir, "transcriptLog_" + gpId + ".bjs")));
        Assert.False(File.Exists(Path.Combine(game.DataDir, "transcriptLog_.bjs")));
    }

    [Fact]
    public void PendingStoryLogIsKeptOnceThroughTheBootSync()
    {
        // The harness does not boot, so the pending log can be written before the first start.
        using var game = new GameHarness(boot: false);
        File.WriteAllText(Path.Combine(game.DataDir, "transcriptLog_.bjs"), "{\"root\":[{\"type\":\"Mole\",\"evaluate\":\"A\",\"chapter\":1,\"story\":0,\"level\":1}]}");
        game.Boot();
        // After the sync, exactly one entry is left, so the pending log is neither lost nor
        // doubled.
        Assert.Equal(1, TranscriptLogManager.GetInstance().GetLog().GetLength());
    }

    [Fact]
    public void AccountLoginBindsTheQQIdentityThenSignsInForTheDay()
    {
        using var game = new GameHarness();
        game.Tap("accountLoginBtn");
        game.Wait(1f);
        JsonValue saved = game.Saved("userdata");
        // The account login stores the login id and the server renames the player.
        Assert.Equal("qq_10001", saved.Get("loginId").GetString());
        Assert.Equal("QQ玩家", game.Server.Players[saved.Get("gpId").GetString()].NickName);
        Assert.Null(game.Find("accountLoginBtn"));
        // The daily sign-in follows the login and shows +20. The saved coin of 70 includes it.
        Assert.Contains("coinLabel \"+20\"", game.Show());
        Assert.Equal(70, game.Saved("userdata").Get("coin").GetInt());
    }

    [Fact]
    public void VisitorStaysAVisitorAndSignsInOnlyOncePerDay()
    {
        using var game = new GameHarness();
        game.Tap("visitorsLoginBtn");
        // Closing the tip panel goes on with a visitor login.
        game.Tap("TipLoginPanel(Clone)/closeBtn");
        game.Wait(1f);
        Assert.Equal("visitors", game.Saved("userdata").Get("loginType").GetString());
        game.Tap("EveryDaySignInPanel(Clone)/closeBtn");
        // Restarting the same day must not show the sign-in panel again, and the coin stays at 70.
        game.Boot();
        Assert.Null(game.Find("visitorsLoginBtn"));
        Assert.Null(game.Find("EveryDaySignInPanel(Clone)"));
        Assert.Equal(70, game.Saved("userdata").Get("coin").GetInt());
    }

    [Fact]
    public void LogoutRestoresTheCachedGuest()
    {
        using var game = new GameHarness();
        // The guest's gpId is taken before logging in, to compare after logout.
        string guest = game.Saved("userdata").Get("gpId").GetString();
        LoginThenLogout(game);
        JsonValue saved = game.Saved("userdata");
        Assert.Equal(guest, saved.Get("gpId").GetString());
        Assert.Equal("", saved.Get("loginId").GetString());
        Assert.False(PlayerInfo.GetInstance().LoginState); // the guest's syncs send its level data again
        Assert.Null(game.Find("InformationPanel(Clone)"));
        Assert.NotNull(game.Find("accountLoginBtn"));
    }

    [Fact]
    public void AndroidLogoutCallsTheSdksLogout()
    {
        StoreTests.OnAndroid(output =>
        {
            using var game = new GameHarness();
            // PlatformLogout on the Android path must print the SDK's DoLogout call.
            PlayerInfo.GetInstance().PlatformLogout(null);
            game.Wait(1f);
            Assert.Contains("Call(DoLogout, False)", output.ToString());
        });
    }

    [Fact]
    public void LogoutWithoutCacheStartsANewGuest()
    {
        using var game = new GameHarness();
        // A server record already exists under this id, so the new guest must not collide with ids
        // already on the server.
        game.Server.Players["100006"] = new GameServer.Player("100006"); // a record made from a gpId a client sent
        string guest = game.Saved("userdata").Get("gpId").GetString();
        // Without the cached guest file, logout cannot restore the old guest and has to make a new
        // one.
        File.Delete(Path.Combine(game.DataDir, "userdataCache.bjs"));
        string account = LoginThenLogout(game);
        JsonValue saved = game.Saved("userdata");
        Assert.Equal("", saved.Get("loginId").GetString());
        Assert.DoesNotContain(saved.Get("gpId").GetString(), new[] { guest, account });
        // The account's server record keeps its login id and coin after the client logs out.
        Assert.Equal(("qq_10001", 70), (game.Server.Players[account].LoginId, game.Server.Players[account].Coin));
        Assert.Null(game.Find("InformationPanel(Clone)"));
        Assert.NotNull(game.Find("accountLoginBtn"));
    }

    /// <summary>
    /// Logs in with an account, keeps its gpId, then logs out from the information panel and
    /// returns that gpId.
    /// </summary>
    static string LoginThenLogout(GameHarness game)
    {
        game.Tap("accountLoginBtn");
        game.Wait(1f);
        string account = game.Saved("userdata").Get("gpId").GetString();
        game.Tap("informationBtn");
        game.Tap("InformationPanel(Clone)/loginBtn");
        game.Wait(1f);
        return account;
    }

    [Fact]
    public void PlatformSwitchAndTheHubsLocksFollowTheServer()
    {
        using var game = new GameHarness();
        // By default, ads are not switched off.
        Assert.False(PlatformSpecificContr.Instance().AdShowOff);
        // Taps on locked buttons only show the unlock messages checked next.
        game.Tap("pkBtn");
        game.Tap("rankingBtn");
        Assert.Contains("\"到达第二章解锁PK\"", game.Show());
        Assert.Contains("\"到达第一章第10关解锁\"", game.Show());
        GameServer.Player player = game.Me;
        (player.Chapter, player.Story) = (2, 0);
        // Reaching chapter 2 and sharing off only reach the client through the next boot.
        game.Server.ShareOn = false;
        game.Boot();
        game.Tap("pkBtn");
        game.Tap("rankingBtn");
        Assert.DoesNotContain("\"到达第二章解锁PK\"", game.Show());
        Assert.DoesNotContain("\"到达第一章第10关解锁\"", game.Show());
        game.Tap("settingsBtn"); // sharing switched off: no share or CD-key button
        Assert.NotNull(game.Find("GameSettingPanel(Clone)"));
        Assert.DoesNotContain("shareBtn", game.Show());
        Assert.DoesNotContain("keyExchangeBtn", game.Show());
    }
}
