/*
 * Shows a combo count label under a parent. Create reuses one shared instance while it exists,
 * sets its text and returns it. Start plays the animation, destroys the object when ComboAni ends,
 * and re-centres the mount one frame later.
 */
using UnityEngine;
using System.Collections;

public class ComboCount : MonoBehaviour {
	
	private static string GUI_CURSCORE_PATH = "Widgets/ComboCount";
	private static GameObject comboObj_ = null;
	private Holoville.HOTween.Tweener aniTweener_ = null;

	public UILabel lbComboCount = null;

	public GameObject mountObj;
	public GameObject helperObj;

	public float durTime = 1.5f;

	public static ComboCount Create(GameObject parent, string valueTxt) {

		// Once the shared object is destroyed, Unity's null comparison returns true, so a fresh
		// object is created.
		if(comboObj_ == null) {
			comboObj_ = NGUITools.AddChild(parent , Resources.Load(GUI_CURSCORE_PATH) as GameObject);
		}
		
		ComboCount ret = comboObj_.GetComponent<ComboCount>();
		ret.lbComboCount.text = valueTxt;

		// Throws FormatException if valueTxt is not an integer.
		int val = int.Parse(valueTxt);

			while(val > 5) {
				val -= 5;
			}
		
		return ret;
	}

	public void SetLocalPosition(Vector3 vc) {

		this.transform.localPosition = vc;
	}
	
	void Start () {
		StartCoroutine(DelayCalculate());
		this.animation.Play();
		Destroy(gameObject, this.animation["ComboAni"].length);
	}
	
	//延迟计算位置
	IEnumerator DelayCalculate() {
		// Waits one frame so the label's new size is known before it is measured.
		yield return 1;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(helperObj.transform , mountObj.transform);
		// Moves the mount left by half the width and up by half the height, which centres the
		// content.
		mountObj.transform.localPosition = new Vector3( - bounds.size.x / 2.0f , bounds.size.y / 2.0f , 0);
	}
	
	private void PlayHotweenScale(GameObject obj) {
		Vector3 sc = new Vector3(1.3f , 1.3f , 1.3f);
		
		aniTweener_ = Holoville.HOTween.HOTween.To(obj.transform, durTime, (
			new Holoville.HOTween.TweenParms()).Prop("localScale", sc).
			Prop("alpha", 0).OnComplete(ScaleCompleteCallBack, obj) );
	}
	
	private void ScaleCompleteCallBack(Holoville.HOTween.TweenEvent e)
	{
		GameObject obj = ((object[]) e.parms)[0] as GameObject;
		if(null != obj) {
			Destroy(obj);
			if(aniTweener_ != null) {
				aniTweener_.Pause();
				aniTweener_.Kill();
			}
		}
	}
}
