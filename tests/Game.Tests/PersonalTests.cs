// Personal centre (signature), settings (volumes, about, feedback), head pictures and the hub's rank lists.
using System;
using System.IO;
using Xunit;

public class PersonalTests
{
    /// <summary>
    /// The panel instance that game.Send calls methods on by name.
    /// </summary>
    const string Settings = "GameSettingPanel(Clone)";

    [Fact]
    public void NewSignatureIsShownSavedAndSynced()
    {
        // Each test builds and disposes its own harness through using, instead of sharing one as a
        // class field.
        using var game = new GameHarness();
        game.Tap("informationBtn");
        Assert.Contains("headName \"" + PlayerInfo.GetInstance().Name + "\"", game.Show());
        Assert.Contains("designationLabel \"书童\"", game.Show());
        game.Tap("InformationPanel(Clone)/setSignatureBtn");
        game.Type("ChangeSignaturePanel(Clone)/input", "一心一意");
        game.Tap("ChangeSignaturePanel(Clone)/yesBtn");
        // Gives the signature sync time to reach the server before the checks.
        game.Wait(1f);
        // The new signature must show in three places: the label, the saved userdata and the
        // server's player record.
        Assert.Contains("signatureLabel \"一心一意\"", game.Show());
        Assert.Equal("一心一意", game.Saved("userdata").Get("signature").GetString());
        Assert.Equal("一心一意", game.Me.Signature);
    }

    [Fact]
    public void VolumesAndMuteAreKeptAcrossAStart()
    {
        using var game = new GameHarness();
        game.Tap("settingsBtn");
        // The method is called by name, with the slider value passed as a string.
        game.Send(Settings, "OnSliderMusic", "0.3");
        game.Send(Settings, "OnAudioClicked");
        game.Send(Settings, "OnCloseClicked");
        // Boot starts the game again, so the values read afterwards come from what was saved and
        // not from memory.
        game.Boot();
        Assert.Equal(0.3f, AudioManager.GetInstance().MusicVolume, 3);
        // Muting leaves the audio volume at 1 and only clears IsAudioEnabled.
        Assert.Equal(1f, AudioManager.GetInstance().AudioVolume, 3);
        Assert.False(AudioManager.GetInstance().IsAudioEnabled);
    }

    [Fact]
    public void SettingsOpenAboutUsAndFeedback()
    {
        using var game = new GameHarness();
        game.Tap("settingsBtn");
        game.Send(Settings, "AboutUsBtnClick");
        // Only the start of the version label is matched, so the rest of the version string may
        // vary.
        Assert.Contains("versionLb \"v1.3.3.", game.Show());
        game.Tap("AboutUsPanel(Clone)/okBtn");
        game.Send(Settings, "OnFeedbackClicked");
        Assert.Null(game.Find("AboutUsPanel(Clone)"));
        Assert.NotNull(game.Find("FeedbackPanel(Clone)"));
        game.Send("FeedbackPanel(Clone)", "End");
        Assert.Null(game.Find("FeedbackPanel(Clone)"));
    }

    [Fact]
    public void DownloadedHeadPictureReplacesTheTitleHead()
    {
        using var game = new GameHarness();
        // A 32×48 PNG is written to the data folder, and HeadUrl points at it as a file URI, so
        // the download reads a local file.
        string file = Path.Combine(game.DataDir, "head.png");
        File.WriteAllBytes(file, WidgetTests.Png(32, 48));
        PlayerInfo.GetInstance().HeadUrl = new Uri(file).AbsoluteUri;
        PlayerInfo.GetInstance().DownHeadPic();
        game.Wait(0.5f);
        game.Tap("informationBtn");
        // A texture height of 48 shows the downloaded picture is in use. The absence of headSprite
        // shows the default head was replaced.
        Assert.Equal(48, game.Find("InformationPanel(Clone)/headTexture").GetComponent<UITexture>().mainTexture.height);
        Assert.Null(game.Find("InformationPanel(Clone)/headSprite"));
    }

    [Fact]
    public void RankingButtonShowsThePlayersRow()
    {
        using var game = new GameHarness();
        GameServer.Player me = game.Me;
        (me.Chapter, me.Story, me.PkWins) = (2, 0, 7); // 7 wins in all, 1 this week
        // A single win log for the player gives the weekly count of 1, next to the 7 in all.
        game.Server.Logs.Add(new GameServer.PkLog { GpId = me.GpId, IsWin = 1 });
        // Booting again lets the client receive the changed chapter, story and win data from the
        // server.
        game.Boot();
        game.Tap("rankingBtn");
        game.Wait(1f);
        Assert.Contains("nameLb \"" + me.NickName + "\"", game.Show());
        Assert.NotNull(game.Find("PKRankListsPanel(Clone)/tableTotal/1"));
        game.Send("PKRankListsPanel(Clone)", "OnRightBtnClick");
        // Both the week table row and the player's own week info show 1, not the total of 7.
        Assert.Equal("本周胜场：1", game.Label("tableWeek/1/winTotal"));
        Assert.Equal("本周胜场：1", game.Label("myInfoWeek/winTotal"));
    }
}
