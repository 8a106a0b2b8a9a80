/*
 * Each frame keeps a UIPanel's vertical clip offset at or below restrictY, moving the panel's
 * transform by the opposite amount.
 */
using UnityEngine;

public class ScrollPanelRestrict : MonoBehaviour {
	
	public UIPanel rollView;
	public float restrictY;
	Transform rollTrans_;
	
	void Awake ()
    {
        rollView.SetRect(0, 0, AdjustScreen.width, AdjustScreen.length);
		rollTrans_ = rollView.transform;
	}
	
	// Update is called once per frame
	void Update () {
		float tempY = rollView.clipOffset.y - restrictY;
		// For example, restrictY 100 and an offset of 130 give 30, which snaps the offset to 100.
		if(tempY > 0){
			GoY(restrictY);
		}
	}
	
	public void GoY(float vy){
		rollView.clipOffset = new Vector2(0, vy);
		rollTrans_.localPosition = new Vector3(0, -vy, 0);
	}
}
