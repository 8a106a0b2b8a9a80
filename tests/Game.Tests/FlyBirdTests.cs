/*
 * Plays FlyBird as a player would: Next finds the nearest column not yet passed, and Fly taps the
 * bird upward whenever it sits below the block whose character completes one of the four-character
 * idioms from DataManager. Fly stops when its condition holds or after 3000 steps, each either a
 * tap or a 0.03-second wait. The tests use it to reach a story level's result panel, to score one
 * pass in an easy game, and check that hard mode offers one revive and then ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlyBirdTests
{
    // the first column still ahead of the bird
    static FlyBirdPillar Next(FlyBirdPanel p)
    {
        Transform pillars = p.pillarCtrler.transform;
        // A column's x is the pillar container's x plus its own; columns at or right of the bird
        // count as ahead, the nearest is returned, or null when none is left.
        return p.pillarCtrler.GetComponentsInChildren<FlyBirdPillar>()
            .Where(c => pillars.localPosition.x + c.transform.localPosition.x >= p.birdFlyCtrler.transform.localPosition.x)
            .OrderBy(c => c.transform.localPosition.x).FirstOrDefault();
    }

    // flies as a player: taps whenever the bird is below the block that completes the idiom shown
    static void Fly(GameHarness h, FlyBirdPanel p, System.Func<bool> until)
    {
        var names = DataManager.Instance().GetFourShortDict().Values.Select(c => c.Name).ToList();
        for (int i = 0; i < 3000 && !until(); i++)
        {
            string[] slots = p.wordsCtrler.wordItems.Select(w => w.GetComponentInChildren<UILabel>().text).ToArray();
            FlyBirdPillar next = Next(p);
            List<FlyBirdPillarItem> items = next == null ? new List<FlyBirdPillarItem>() : next.GetUpperLayers(-1);
            // Each block's character is put into the empty slot in turn; the block whose filled
            // row is a known idiom name is the right one.
            FlyBirdPillarItem right = items.FirstOrDefault(m => names.Contains(string.Concat(slots.Select(x => x == "" ? m.Char : x))));
            // The target is the column's top half minus the centre of the block's layer, less 40:
            // TotalHeight 400 with 4 blocks and layer 1 gives 200 - 1.5 * 100 - 40 = 10; with no
            // right block it is 0.
            float target = right == null ? 0 : next.TotalHeight / 2f - (right.PillarLayer + 0.5f) * next.TotalHeight / items.Count - 40;
            if (p.birdFlyCtrler.transform.localPosition.y < target) h.Tap("birdFlyCtrler");
            else h.Wait(0.03f);
        }
    }

    [Fact]
    public void EasyFlightThroughTheRightBlocksEndsInTranscriptPanel()
    {
        using (var h = new GameHarness())
        {
            StoryTests.SetProgress(h, 1, 0);
            h.Tap("experienceBtn");
            h.Tap("Level_1_1"); // the story's FlyBird level, so its result panel is the level's
            FlyBirdPanel p = LevelManager.GetInstance().CurGamePanel.GetComponent<FlyBirdPanel>();
            MoleTests.SkipTalk(h);
            Fly(h, p, () => h.Find("TranscriptPanel(Clone)") != null);
            Assert.NotNull(h.Find("TranscriptPanel(Clone)"));
            Assert.Equal("得分：" + p.lbScore.text, h.Label("TranscriptPanel(Clone)/rightNum")); // the last pass is in the result
            // At least 3 left on the clock shows the flight reached the result with time to spare.
            Assert.True(int.Parse(p.lbRemainTime.text) >= 3);
        }
    }

    [Fact]
    public void ScoreOfAPassFollowsTheBlockCountOfThePassedColumn()
    {
        using (var h = new GameHarness())
        {
            FlyBirdPanel p = FlyBirdPanel.Create(1, ModeType.EASY, null);
            MoleTests.SkipTalk(h);
            h.Wait(0.5f);
            int blocks = Next(p).GetUpperLayers(-1).Count;
            Fly(h, p, () => p.lbRemainTime.text == "1");
            // One pass scores 50 per block of the passed column: 2, 3 or 4 blocks give 100, 150 or
            // 200, read when the clock shows 1.
            Assert.Equal(new Dictionary<int, string> { { 2, "100" }, { 3, "150" }, { 4, "200" } }[blocks], p.lbScore.text);
        }
    }

    [Fact]
    public void HardFirstDeathOffersReviveSecondEndsTheGame()
    {
        using (var h = new GameHarness())
        {
            FlyBirdPanel p = FlyBirdPanel.Create(100, ModeType.HARD, null);
            MoleTests.SkipTalk(h);
            h.Wait(3);
            // Taking the revive puts the bird back at its start position; the second crash shows
            // no revive panel and opens the challenge result.
            h.Tap("PropPanel(Clone)/btn");
            Assert.Equal(p.birdFlyCtrler.startPosi, p.birdFlyCtrler.transform.localPosition);
            Assert.Null(h.Find("DekaronTranscriptPanel(Clone)"));
            h.Wait(4);
            h.Tap("birdFlyCtrler");
            h.Wait(3);
            Assert.Null(h.Find("PropPanel(Clone)"));
            Assert.NotNull(h.Find("DekaronTranscriptPanel(Clone)"));
        }
    }
}
