using UnityEngine;

// Countdown display of the remaining seconds.
public class TimeAction : MonoBehaviour {
	public UILabel lbTime;

	public void Play(int seconds) {
		lbTime.text = Mathf.Max(0, seconds).ToString();
	}
}
