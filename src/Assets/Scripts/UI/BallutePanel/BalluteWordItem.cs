/*
 * Holds one chosen character of BallutePanel, shows it on its label and returns it to the panel
 * when tapped.
 */
using UnityEngine;
using System.Collections;

// One of the 4 answer slots; a tap on the last filled slot gives it back.
public class BalluteWordItem : MonoBehaviour {
	public UILabel lbWord;
	private BalluteItemInfo info_;

	public void Init(BalluteItemInfo info) {
		info_ = info;
		lbWord.text = info.Char;
	}

	public BalluteItemInfo GetInfo() {
		return info_;
	}

	public void Clear() {
		info_ = null;
		lbWord.text = string.Empty;
	}

	public void PlayTwinkle() {
		StartCoroutine(Twinkle());
	}

	IEnumerator Twinkle() {
		for (int i = 0; i < 4; i++) {
			// Hides the label on steps 0 and 2 and shows it on steps 1 and 3, so it blinks twice
			// and ends visible after 0.4 s.
			lbWord.gameObject.SetActive(i % 2 == 1);
			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnClick() {
		BallutePanel panel = NGUITools.FindInParents<BallutePanel>(gameObject);
		int index = System.Array.IndexOf(panel.wordItems, gameObject);
		if (info_ == null || (index < 3 && panel.wordItems[index + 1].GetComponent<BalluteWordItem>().GetInfo() != null)) {
			return;
		}
		panel.UnSelectWord(this);
		Clear();
	}
}
