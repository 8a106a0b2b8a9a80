/*
 * Builds the exam result panel and settles at creation which story OK leads to. A pass logs a
 * transcript entry and advances the level manager at once, before OK is pressed; a fail keeps the
 * current story.
 */
using UnityEngine;

// 考试结束面板：显示通过与否，通过即记下进度；确定回到关卡地图
[RequireComponent(typeof(UIComponent))]
public class ExamOverPanelContr : MonoBehaviour
{
	private const string PANEL_PATH = "Exam/ExamOverPanel";

	public UILabel resultLabel;
	public UIButton okBtn;

	private StoryConfig next_;

	public static void Create(bool passed)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		ExamOverPanelContr contr = obj.GetComponent<ExamOverPanelContr>();
		contr.resultLabel.text = passed ? "考试通过" : "考试未通过";
		StoryConfig cur = LevelManager.GetInstance().CurStoryConfig;
		if (passed) TranscriptLogManager.GetInstance().LoadLog(GameType.Exam, string.Empty, cur.CharpterId, cur.Id, cur.Difficulty);
		contr.next_ = passed ? LevelManager.GetInstance().PassStoryAndGetNext() : cur;
		EventDelegate.Add(contr.okBtn.onClick, contr.OnOkBtn);
	}

	void OnOkBtn()
	{
		LevelManager.GetInstance().CreateChapterPanelWithAni(next_);
	}
}
