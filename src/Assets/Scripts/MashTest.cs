/*
 * Every second, raises the shader value _Progress on tt's material by 0.1, wrapping to 0 once it
 * passes 1. It also logs the timer and progress every frame.
 */
using UnityEngine;

public class MashTest : MonoBehaviour {

	public UITexture tt;

	private float timer_ = 0;
 
	private float progress_ = 0;

	// Update is called once per frame
	void Update () {

		timer_ += Time.deltaTime;

		Debug.Log(timer_ + "         " + progress_);

		if (timer_ >= 1) {
			timer_ = 0;
			progress_ += 0.1f;
			progress_ = progress_ > 1 ? 0 : progress_;
			tt.material.SetFloat("_Progress" , progress_);
		}
	}
}
