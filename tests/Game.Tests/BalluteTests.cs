/*
 * Drives the balloon idiom game through GameHarness. Each test creates a BallutePanel, skips the
 * opening talk with MoleTests.SkipTalk, then waits and taps objects by name and checks labels,
 * fields or panels that appear. Balls reads the balloons whose info is set and whose Type is not
 * 1. TapFour waits for a batch of at least four such balloons and taps them in the order of the
 * dictionary word they spell, or in reverse. Score reads the score label, taking empty text as
 * zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BalluteTests
{
    static BalluteItem[] Balls(BallutePanel p) { return p.GetComponentsInChildren<BalluteItem>().Where(b => b.GetInfo() != null && b.GetInfo().Type != 1).ToArray(); }

    // waits for a batch of balloons, then taps four: the idiom they spell (right) or the batch in another order
    static void TapFour(GameHarness h, BallutePanel p, bool right)
    {
        // The candidates are the Name of every entry in the four-short dictionary; the batch's
        // word is picked from these below.
        var names = DataManager.Instance().GetFourShortDict().Values.Select(c => c.Name).ToList();
        // Polls up to 300 times at 0.03 s, about 9 s of waiting, for at least four balloons, then
        // waits 0.6 s more before their characters are read.
        for (int i = 0; i < 300 && Balls(p).Length < 4; i++) h.Wait(0.03f);
        h.Wait(0.6f);
        string chars = string.Concat(Balls(p).Select(b => b.GetInfo().Char));
        // Matches by sorted characters, so the order of the balloons does not matter: balloons
        // reading c, a, b match a name "abc". First throws if no name matches.
        string word = names.First(n => n.OrderBy(c => c).SequenceEqual(chars.OrderBy(c => c)));
        if (!right) word = new string(word.Reverse().ToArray());
        // Taps the objects named "ballute" followed by each character, in the order of word.
        foreach (char c in word) h.Tap("ballute" + c);
    }

    /// <summary>
    /// An empty score label counts as 0; any other text must parse as an integer.
    /// </summary>
    static int Score(BallutePanel p) { return p.lbScore.text == "" ? 0 : int.Parse(p.lbScore.text); }

    [Fact]
    public void EasyRightFourScoresTheBalloonsAndTheIdiomThenTimeOutEndsTheGame()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(1, ModeType.EASY, null);
            MoleTests.SkipTalk(h);
            TapFour(h, p, true);
            // Four balloons worth 5 to 10 each plus 20 for the idiom give a score from 40 to 60.
            Assert.InRange(Score(p), 4 * 5 + 20, 4 * 10 + 20);
            // Waiting 60 s lets the easy round run out of time, after which the transcript panel
            // must exist.
            h.Wait(60);
            Assert.NotNull(h.Find("TranscriptPanel(Clone)"));
        }
    }

    [Fact]
    public void ABalloonTappedAsTheNextBatchAppearsStaysSelected()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(1, ModeType.EASY, null);
            MoleTests.SkipTalk(h);
            TapFour(h, p, true); // the screen is empty until the next batch
            // Once the batch is cleared, polls up to 9 s for the next balloons, then taps the
            // first one as it appears.
            for (int i = 0; i < 300 && Balls(p).Length == 0; i++) h.Wait(0.03f);
            h.Tap(Balls(p)[0].name);
            h.Wait(0.6f);
            // Info in the first word slot shows the tap was kept across the change of batch.
            Assert.NotNull(p.wordItems[0].GetComponent<BalluteWordItem>().GetInfo());
        }
    }

    [Fact]
    public void HardRightFourCountsComboWrongFourCostsTime()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(100, ModeType.HARD, null);
            MoleTests.SkipTalk(h);
            TapFour(h, p, true);
            // One right idiom in hard mode shows a combo count of 1.
            Assert.Equal("1", h.Find("ComboCount(Clone)").GetComponent<ComboCount>().lbComboCount.text);
            TapFour(h, p, false);
            // A wrong order shows a two-second penalty, and the next line checks through
            // reflection that the private comboCount_ field went back to 0.
            Assert.Equal("-2s", h.Find("ComboShowTimePanel(Clone)").GetComponent<ComboShowTimePanel>().lab.text);
            Assert.Equal(0, (int)typeof(BallutePanel).GetField("comboCount_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p));
        }
    }

    [Fact]
    public void GameEndsWhenTheLastBalloonHasFlownAway()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(1, ModeType.EASY, null);
            MoleTests.SkipTalk(h);
            // No balloon is tapped; after 14 s the transcript panel is expected, as the balloons
            // have flown away.
            h.Wait(14);
            Assert.NotNull(h.Find("TranscriptPanel(Clone)"));
        }
    }

    [Fact]
    public void HardOutOfTimeOffersAddTimeOnceThenOverPanel()
    {
        using (var h = new GameHarness())
        {
            BallutePanel.Create(100, ModeType.HARD, null);
            MoleTests.SkipTalk(h);
            // 31 s runs out the hard timer; closing the offered PropPanel rather than adding time
            // must lead to DekaronTranscriptPanel.
            h.Wait(31);
            h.Tap("PropPanel(Clone)/closeBtn");
            Assert.NotNull(h.Find("DekaronTranscriptPanel(Clone)"));
        }
    }

    [Fact]
    public void FrozenBuffClearsTheBalloonsForScoreAndEndsAfterItsTime()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(100, ModeType.HARD, null);
            MoleTests.SkipTalk(h);
            // Polls up to 900 times at 0.03 s, about 27 s, for the Frozen buff to appear.
            for (int i = 0; i < 900 && h.Find("Buff_Frozen") == null; i++) h.Wait(0.03f);
            BalluteItem[] before = Balls(p);
            h.Tap("Buff_Frozen");
            // Relies on the overloaded == of Object, under which a destroyed balloon equals null.
            Assert.All(before, b => Assert.True(b == null));
            // After 3.5 s the buff object must be gone.
            h.Wait(3.5f);
            Assert.Null(h.Find("Buff_Frozen"));
        }
    }

    [Fact]
    public void CrazyBuffMakesEachBalloonScoreOnATap()
    {
        using (var h = new GameHarness())
        {
            BallutePanel p = BallutePanel.Create(2, ModeType.EASY, null);
            MoleTests.SkipTalk(h);
            for (int i = 0; i < 900 && h.Find("Buff_Crazy") == null; i++) h.Wait(0.03f);
            h.Tap("Buff_Crazy");
            for (int i = 0; i < 300 && Balls(p).Length == 0; i++) h.Wait(0.03f);
            BalluteItem ball = Balls(p)[0];
            // Takes the score and the balloon's worth before the tap; the balloon's own label must
            // already show that worth.
            int score = Score(p), worth = ball.GetInfo().Score;
            Assert.Equal(worth.ToString(), ball.lbScore.text);
            h.Tap(ball.name);
            // The tap adds exactly the balloon's worth, and the first word slot stays empty, so
            // under this buff a balloon scores instead of filling a slot.
            Assert.Equal(score + worth, Score(p));
            Assert.Null(p.wordItems[0].GetComponent<BalluteWordItem>().GetInfo());
        }
    }
}
