// Exam (4 slots, hearts, pass number) and Quiz (idiom riddles) as story levels.
using UnityEngine;
using Xunit;

public class ExamQuizTests
{
    static GameHarness StartLevel(int story)
    {
        var h = new GameHarness();
        // Progress is set to one below the level number before Level_1_<story> is tapped; talk
        // panels are tapped away before the four-second wait for the game.
        StoryTests.SetProgress(h, 1, story - 1);
        h.Tap("experienceBtn");
        h.Tap("Level_1_" + story);
        while (h.Find("TalkPanel(Clone)") != null) h.Tap("TalkPanel(Clone)");
        h.Wait(4f);
        return h;
    }

    // taps the first candidate button that is showing the character
    static void TapChar(GameHarness h, string ch)
    {
        // Candidates are st_0 to st_23; disabled buttons are skipped, so a character that appears
        // twice is taken from a still enabled button.
        for (int i = 0; i < 24; i++)
        {
            GameObject go = h.Find("st_" + i);
            if (go != null && go.GetComponent<UIButton>().isEnabled && go.GetComponent<SelectBtn>().GetLabelText() == ch)
            {
                h.Tap("st_" + i);
                return;
            }
        }
        Assert.Fail("no candidate " + ch);
    }

    static void Answer(GameHarness h, string answer)
    {
        foreach (char c in answer) TapChar(h, c.ToString());
        // The pause belongs to each answer, so callers can assert right after Answer returns.
        h.Wait(1.5f);
    }

    [Fact]
    public void ExamAllRightPassesAndSavesProgress()
    {
        using var h = StartLevel(4);
        foreach (string answer in new[] { "一心一意", "光阴似箭", "守株待兔" }) Answer(h, answer);
        Assert.Equal("考试通过", h.Label("resultLabel"));
        // StartLevel(4) saved progress 3; passing the exam moves it to 4.
        Assert.Equal(4, h.Saved("userdata").Get("story").GetInt());
        h.Tap("okBtn");
        Assert.Equal("level_btn_on", h.Find("Level_2_0").GetComponent<UIButton>().normalSprite);
        h.Boot(); // the server's profile sync keeps the pass (20009 carried it)
        Assert.Equal((4, 4), (h.Saved("userdata").Get("story").GetInt(), h.Me.Story));
    }

    [Fact]
    public void ExamWrongAnswersCostHeartsAndFail()
    {
        using var h = StartLevel(4);
        Answer(h, "天地人和");
        // The heart at index 4 goes out after the first wrong answer; with two of three answers
        // wrong the exam fails and progress stays at 3.
        Assert.False(h.Find("heartsContr").GetComponent<HeartsContr>().hearts[4].activeSelf);
        Answer(h, "光阴似箭");
        Answer(h, "春夏秋冬");
        Assert.Equal("考试未通过", h.Label("resultLabel"));
        Assert.Equal(3, h.Saved("userdata").Get("story").GetInt());
    }

    [Fact]
    public void SlotFillsAndUnfills()
    {
        using var h = StartLevel(4);
        TapChar(h, "心");
        Assert.Equal("心", h.Find("sted_0").GetComponent<SelectBtn>().GetLabelText());
        h.Tap("sted_0");
        h.Wait(0.5f);
        // Tapping a filled slot empties it and removes sted_0, and the character can then be
        // chosen again.
        Assert.Null(h.Find("sted_0"));
        TapChar(h, "心");
        Assert.Equal("心", h.Find("sted_0").GetComponent<SelectBtn>().GetLabelText());
    }

    [Fact]
    public void QuizHintCostsCoinsAndRightAnswerPassesTheStory()
    {
        using var h = StartLevel(3);
        Assert.Equal("千里之行，始于足下（猜一成语）", h.Label("riddlesLabel"));
        int coin = PlayerInfo.GetInstance().Coin;
        h.Tap("hintBtn");
        h.Tap("yesBtn");
        // The hint costs 30 coins after confirming; the right answer then adds 20 and grade A.
        Assert.Equal(coin - 30, PlayerInfo.GetInstance().Coin);
        // After the hint, three taps complete the answer.
        Answer(h, "踏实地");
        Assert.Null(h.Find("riddlesLabel"));
        Assert.Equal("A", h.Find("sptGrade").GetComponent<UISprite>().spriteName);
        Assert.Equal(coin - 30 + 20, PlayerInfo.GetInstance().Coin);
        Assert.Equal(3, h.Saved("userdata").Get("story").GetInt());
    }

    [Fact]
    public void QuizTimesOut()
    {
        using var h = StartLevel(3);
        Answer(h, "天地人和");
        Assert.Equal("错误次数：1", h.Label("wrongLabel"));
        // One wrong answer shows on the counter; idling 60 seconds ends the quiz without a pass,
        // so saved progress stays at 2.
        h.Wait(60f);
        Assert.Null(h.Find("riddlesLabel"));
        Assert.Equal(2, h.Saved("userdata").Get("story").GetInt());
    }
}
