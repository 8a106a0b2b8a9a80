/*
 * Plays Mole through the harness: Up finds the moles whose animator is in the Null or Null2 state,
 * Slots reads the idiom row, and TapMole waits for a round with an empty slot and at least two
 * moles up, then taps one whose character does or does not complete a known four-character idiom.
 * The tests cover a story level ending in its result panel and grades, the combo fever and its
 * timer, the hard-mode combo coin bonus, scoring and penalties, the add-time offer, a net game
 * without opponent, and MoleRangeConfig's range pick.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MoleTests
{
    static string[] Slots(MolePanel p) { return p.wordsCtrler.wordItems.Select(w => w.GetComponentInChildren<UILabel>().text).ToArray(); }

    // the moles that are up, as the player sees them
    static MoleItem[] Up(MolePanel p)
    {
        return p.GetComponentsInChildren<MoleItem>().Where(m =>
        {
            AnimatorStateInfo s = m.GetAniHelper().GetAnimator().GetCurrentAnimatorStateInfo(0);
            // Null and Null2 are the animator states counted as a mole being up and tappable.
            return s.IsName("Null") || s.IsName("Null2");
        }).ToArray();
    }

    // waits for the next round's moles and taps the one completing the idiom (right) or another one
    static void TapMole(GameHarness h, MolePanel p, bool right)
    {
        var names = DataManager.Instance().GetFourShortDict().Values.Select(c => c.Name).ToList();
        // Polls up to 300 times with 0.03 seconds between, about nine seconds of game time, then
        // throws.
        for (int i = 0; i < 300; i++, h.Wait(0.03f))
        {
            MoleItem[] up = Up(p);
            string[] slots = Slots(p);
            if (up.Length < 2 || !slots.Contains("")) continue;
            // Comparing with right picks a mole that completes an idiom, or one that does not when
            // right is false; the first in child order wins.
            MoleItem hit = up.FirstOrDefault(m => names.Contains(string.Concat(slots.Select(x => x == "" ? m.GetItemInfo().Char : x))) == right);
            if (hit == null) continue;
            h.Tap(hit.name);
            return;
        }
        throw new Exception("no round");
    }

    static int Score(MolePanel p) { return int.Parse(p.lbScore.text); }

    // the first-time talk before a game: tapped through as a player does
    internal static void SkipTalk(GameHarness h)
    {
        h.Wait(0.5f);
        while (h.Find("TalkPanel(Clone)") != null) h.Tap("TalkPanel(Clone)");
    }

    [Fact]
    public void EasyRoundEndsInTranscriptPanel()
    {
        using (var h = new GameHarness())
        {
            h.Tap("experienceBtn");
            h.Tap("Level_1_0");   // the first story level: Mole level 1
            MolePanel p = LevelManager.GetInstance().CurGamePanel.GetComponent<MolePanel>();
            SkipTalk(h);
            for (int i = 0; i < 5; i++) TapMole(h, p, true);
            h.Wait(2);
            Assert.Equal(50, Score(p));   // all 5 idioms of the level, 10 each
            Assert.NotNull(h.Find("TranscriptPanel(Clone)"));
            h.Wait(5);
            // Exactly one result panel line in the scene dump after five more seconds, so the
            // panel is not created twice.
            Assert.Single(h.Show().Split('\n'), l => l.Trim().StartsWith("TranscriptPanel(Clone)"));
            Assert.Equal("A", h.Find("sptGrade").GetComponent<UISprite>().spriteName);   // flawless
            h.Send("TranscriptPanel(Clone)", "OnAgainBtnClicked");
            SkipTalk(h);
            // Played again and left idle past the level's time, nothing is scored and the grade is
            // F.
            h.Wait(62);   // idle until the time is up
            Assert.Equal("F", h.Find("sptGrade").GetComponent<UISprite>().spriteName);
        }
    }

    [Fact]
    public void MissInTheFeverEndsItsGlowAndItsTimer()
    {
        using (var h = new GameHarness())
        {
            MolePanel p = MolePanel.Create(100, ModeType.HARD, null);
            SkipTalk(h);
            h.Wait(2);
            // Five right updates reach both combo levels and start the fever; one miss must turn
            // its glow off.
            for (int i = 0; i < 5; i++) p.bar.UpdateBar(true); // both combo levels: the fever
            h.Wait(0.7f); // the bar is full, its border plays
            p.bar.UpdateBar(false);
            h.Wait(1);
            Assert.False(p.bar.comboFerverPar.gameObject.activeSelf);
            for (int i = 0; i < 2; i++) p.bar.UpdateBar(true);
            // Two right updates after the miss, then ten seconds: the bar must still be at level
            // 1, so the cancelled fever's timer does not act on the new combo.
            h.Wait(10); // the first fever's ten seconds are over
            Assert.Equal(1, p.bar.GetCurLevel());
        }
    }

    [Fact]
    public void HardRoundGivesComboCoinBonus()
    {
        using (var h = new GameHarness())
        {
            MolePanel p = MolePanel.Create(100, ModeType.HARD, null);
            SkipTalk(h);
            int n = MoleManager.GetInstance().GetMoleLevelConfig(100).TotalPhraseCountInLevel;
            for (int i = 0; i < n; i++) TapMole(h, p, true);
            h.Wait(2);
            DekaronTranscriptPanel over = h.Find("DekaronTranscriptPanel(Clone)").GetComponent<DekaronTranscriptPanel>();
            int bonus = (int)typeof(DekaronTranscriptPanel).GetField("comboScore_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(over);
            // The bonus is the ceiling of n / (n + 12) of the score: n 10 and score 200 give
            // ceil(10 / 22 * 200) = ceil(90.9) = 91.
            Assert.Equal((int)Math.Ceiling((double)n / (n + 12) * Score(p)), bonus);
        }
    }

    [Fact]
    public void RightTapScoresAndCountsComboWrongTapCostsTimeAndResetsCombo()
    {
        using (var h = new GameHarness())
        {
            MolePanel p = MolePanel.Create(100, ModeType.HARD, null);
            SkipTalk(h);
            TapMole(h, p, true);
            TapMole(h, p, true);
            Assert.Equal(10 + 10 + 20, Score(p));   // two cell scores, then the first combo level's add
            Assert.Equal("2", h.Find("ComboCount(Clone)").GetComponent<ComboCount>().lbComboCount.text);
            // A wrong tap adds nothing, costs 2 seconds shown as -2s, and resets the combo, so the
            // next right tap shows 1.
            TapMole(h, p, false);
            Assert.Equal(40, Score(p));
            Assert.Equal("-2s", h.Find("ComboShowTimePanel(Clone)").GetComponent<ComboShowTimePanel>().lab.text);
            TapMole(h, p, true);
            Assert.Equal("1", h.Find("ComboCount(Clone)").GetComponent<ComboCount>().lbComboCount.text);
        }
    }

    [Fact]
    public void OutOfTimeOnceOffersAddTimeThenOverPanel()
    {
        using (var h = new GameHarness())
        {
            // Out of time at 62 seconds, the add-time prop is offered once; after taking it, the
            // second end shows no offer and goes to the result panel.
            MolePanel p = MolePanel.Create(2, ModeType.HARD, null);
            SkipTalk(h);
            h.Wait(62);
            h.Tap("PropPanel(Clone)/btn");
            Assert.Null(h.Find("DekaronTranscriptPanel(Clone)"));
            h.Wait(16);
            Assert.Null(h.Find("PropPanel(Clone)"));
            Assert.NotNull(h.Find("DekaronTranscriptPanel(Clone)"));
        }
    }

    [Fact]
    public void NetGameWithoutOpponentEndsInPKCreateOverPanel()
    {
        using (var h = new GameHarness())
        {
            MolePanel p = MolePanel.Create(100, ModeType.NET, null);
            SkipTalk(h);
            // Without an opponent the net game ends in its own over panel within 40 seconds.
            h.Wait(40);
            Assert.NotNull(h.Find("PKCreateOverPanel(Clone)"));
        }
    }

    [Fact]
    public void RangePickIsWeightedWithinTheRangeHoldingTheValue()
    {
        var range = new MoleRangeConfig();
        range.Load(MiniJson.JsonUtility.ToObject("[{\"range\":\"0,5\",\"rangeValue\":[{\"Value\":3,\"Weight\":1}]},{\"range\":\"6,9\",\"rangeValue\":[{\"Value\":4,\"Weight\":1},{\"Value\":5,\"Weight\":0}]}]"));
        // Ranges include both ends: 5 falls in 0–5, 6 in 6–9 where weight 0 means 5 is never
        // picked, and 10 lies in no range, giving -1.
        Assert.Equal(3, range.GetRangeValue(5));
        Assert.Equal(4, range.GetRangeValue(6));
        Assert.Equal(-1, range.GetRangeValue(10));
    }
}
