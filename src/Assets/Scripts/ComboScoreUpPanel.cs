/*
 * Reveals a masked panel step by step. Each new section moves the clip offset toward maxOffset,
 * and the panel destroys itself when complete.
 */
using UnityEngine;

public class ComboScoreUpPanel : MonoBehaviour {

	const string UI_PATH = "Widgets/ComboScoreUpPanel";

	public UIPanel maskPanel;

	public Vector2 maxOffset;

	private int maxSectionNum_;

	private int curSectionNum_;

	public static ComboScoreUpPanel Create(GameObject parent , int maxSectionNum) {

		GameObject obj = NGUITools.AddChild(parent , Resources.Load(UI_PATH) as GameObject);
		ComboScoreUpPanel sp = obj.GetComponent<ComboScoreUpPanel>();
		sp.maxSectionNum_ = maxSectionNum;

		return sp;
	}


	public void UpState(int sectionNum) {
		// curSectionNum_ starts at 0, so a first call of UpState(0) does nothing.
		if(sectionNum == curSectionNum_) {
			return;
		}
		curSectionNum_ = sectionNum;

		// Example: with max 4, section 2 gives ratio 0.5, which is half of maxOffset; section 4
		// ends the panel.
		float ratio = curSectionNum_ / (float)maxSectionNum_;
		maskPanel.clipOffset = ratio * maxOffset;

		if(ratio >= 1) {
			End();
		}
	}

	public void End() {
		Destroy(gameObject);
	}

}
