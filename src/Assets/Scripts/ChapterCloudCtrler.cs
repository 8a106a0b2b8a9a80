using UnityEngine;

public class ChapterCloudCtrler : MonoBehaviour {

	public float factor;

	public UIScrollView scrollview;

	public CloudMaterialMove right;
	public CloudMaterialMove left;

	// Use this for initialization
	void Awake () {
		// Replaces any drag-finished handler that was already on the scroll view.
		scrollview.onDragFinished = OnDragFinish;
	}

	private void OnDragFinish() {
	
		// Update sets both speeds again on the next frame from the current momentum.
		right.speed = 0;
		left.speed = 0;
	}

	// Update is called once per frame
	void Update () {


		Vector3 velocity = scrollview.currentMomentum;

		right.speed = factor * velocity.y;
		left.speed = factor * velocity.y;
	
	}
}
