using UnityEngine;

// Scrolls a repeating background strip to the left at the game speed.
public class FlyBirdRoadCtrler : MonoBehaviour {
	public float loopLength = 640f;
	private float speed_;
	private bool bStop_ = true;

	public void Init(float speed) {
		speed_ = speed;
	}

	public void SetIsStop(bool value) {
		bStop_ = value;
	}

	void Update() {
		if (bStop_) {
			return;
		}
		Vector3 pos = transform.localPosition;
		pos.x -= Time.deltaTime * speed_;
		if (pos.x < -loopLength) {
			pos.x += loopLength;
		}
		transform.localPosition = pos;
	}
}
