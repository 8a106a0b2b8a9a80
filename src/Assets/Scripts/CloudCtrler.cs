/*
 * Scrolls this object vertically and recycles its child cells, one width apart, so the strip looks
 * endless. Update moves the object by speed*speedFactor per second. When the position passes the
 * next threshold, Update moves the cell at index_ modulo the cell count to the far end and
 * advances index_. SetIsStop freezes the motion.
 */
using UnityEngine;

public class CloudCtrler : MonoBehaviour {

	public GameObject[] objs = new GameObject[2];
	public int width = 512;
	public int offset = 128;

	public float speedFactor = 1.0f;
	public float speed 		= 0.5f;

	private bool 	bStop_ 			= false;
	private float 	speed_;
	private int 	index_ 			= 0;
	private int 	cellLength_ 	= 0;
	private float 	speedBack_		= 0.0f;

	// Use this for initialization
	void Awake () {
		speed_ = 0.5f * speedFactor;
		cellLength_ = objs.Length;
		// The cells start one step apart, centred on zero.
		SetCell(0 , -1132);
		SetCell(1 ,  0);
		SetCell(2 ,  1132);
	}

	private void SetCell(int i , int value) {
		Vector3 vc 		= objs[i].transform.localPosition;
		vc.y			= value;
		objs[i].transform.localPosition	= vc;
	}

	public void SetIsStop(bool value) {
		bStop_ = value;
	}

	// Update is called once per frame
	void Update () {
		if (bStop_) return;
		speed_ = speed * speedFactor;
		transform.Translate(0 , Time.deltaTime * speed_ , 0);		
		// Example: with width 512, offset 128 and index_ 0, once y drops below -640, cell 0 jumps
		// to y = count*512 and index_ becomes 1.
		if (transform.localPosition.y < -(index_ + 1) * width - offset) {		
			Vector3 newPost = objs[index_ % cellLength_].transform.localPosition;

			newPost.y = (index_ + cellLength_) * width;
			objs[index_ % cellLength_].transform.localPosition = newPost;
			index_ ++;
		}	

		if (transform.localPosition.y > (index_ + 1) * width + offset) {		
			Vector3 newPost = objs[index_ % cellLength_].transform.localPosition;

			newPost.y = -(index_ + cellLength_) * width;
			objs[index_ % cellLength_].transform.localPosition = newPost;
			index_ ++;
		}	
	}
}
