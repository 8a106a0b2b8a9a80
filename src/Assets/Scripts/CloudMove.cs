/*
 * Drifts a cloud sprite horizontally across the screen at a fixed height. Once the cloud passes
 * the opposite edge, it wraps back to its starting edge. Awake scales the sprite, computes the two
 * edge points and picks a random start; Update moves and wraps it.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	public float heightRatio;
	public bool	bPlusX;
	public float speed;
	public float size;

	private Vector3 	orginVc_;
	private Vector3     targetVc_;
	private float 		zOrder_;
	private float 		height_;
	//移动因子
	private float 		moveFactor_ = 0.1f;

	void Awake () {		
		// Maps heightRatio 0..1 to -length/2..length/2. For example, length 1000 with ratio 0.3
		// gives -200.
		height_ = AdjustScreen.length * heightRatio - AdjustScreen.length / 2;
		zOrder_ = transform.localPosition.z;
		//初始位置		
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.width = (int)(size * sprite.width);
		sprite.height = (int)(size * sprite.height);
		// Uses the scaled width so the cloud is fully off screen before it wraps.
		float ex = sprite.width;
		if(bPlusX) {
			//靠近左边
			targetVc_ = new Vector3(AdjustScreen.width / 2 + ex , height_ , zOrder_);
			orginVc_   = new Vector3(-AdjustScreen.width / 2 - ex , height_ , zOrder_);
		}else { 
			//靠近右边
			orginVc_ = new Vector3(AdjustScreen.width / 2 + ex , height_ , zOrder_);
			targetVc_ = new Vector3( -AdjustScreen.width / 2 - ex, height_ , zOrder_);
		}

		float ox = Random.Range(-AdjustScreen.width / 2 - ex , AdjustScreen.width / 2 + ex);
		transform.localPosition = new Vector3(ox , height_ , zOrder_);

		// Higher clouds move slower: ratio 0.3 keeps 70% of the speed.
		speed = speed * (1.00f - heightRatio);
	}
	
	// Update is called once per frame
	void Update () {

		if (bPlusX) {		
			// moveFactor_ scales the speed down tenfold.
			transform.Translate(Time.deltaTime * moveFactor_ * speed , 0 , 0);
			if (transform.localPosition.x > targetVc_.x) {
				transform.localPosition = orginVc_;
			}
		} else {		
			transform.Translate(- Time.deltaTime * moveFactor_ * speed , 0 , 0);
			if (transform.localPosition.x < targetVc_.x) {
				transform.localPosition = orginVc_;
			}
		}
	}
}
