/*
 * Pops up a time label such as "+5s" or "-3s" under a parent. It then starts the label's position
 * and scale tweens, using positions from the parent's TweenTimeHelper.
 */
using UnityEngine;

public class ComboShowTimePanel : MonoBehaviour {

	static string UI_PATH = "Widgets/ComboShowTimePanel";

	public UILabel lab;

	private int timeVal_ = 12;

	private GameObject parent_;

	private Color32 addColor_ = new Color32(0x3d , 0xbc , 0x00 , 0xff);
	private Color32 subColor_ = new Color32(0xfc , 0x5b , 0x5b , 0xff);

	public static ComboShowTimePanel Create(GameObject parent, int timeVal) {
		GameObject obj = NGUITools.AddChild(parent , Resources.Load(UI_PATH) as GameObject);
		ComboShowTimePanel sp = obj.GetComponent<ComboShowTimePanel>();
		// These fields are set after AddChild, so the default 12 is replaced before SetLabStyle
		// runs. parent_ must be set first because SetBeginPos reads it.
		sp.timeVal_ = timeVal;
		sp.parent_ = parent;

		sp.SetLabStyle();
		return sp;
	}

	private void SetLabStyle() {

		if(timeVal_ > 0) {
			lab.text = "+" + timeVal_ + "s";
			lab.color = addColor_;
		}else if(timeVal_ < 0) {
			// Negative values carry their own minus sign. Zero hides the label, but the tweens
			// still start.
			lab.text = timeVal_ + "s";
			lab.color = subColor_;
		}else {

			lab.gameObject.SetActive(false);
		}


		SetBeginPos();
	}

	private void SetBeginPos() {

		TweenPosition tp		= lab.GetComponent<TweenPosition>();

		TweenScale    scale     = lab.GetComponent<TweenScale>();

		TweenTimeHelper tth		= parent_.GetComponent<TweenTimeHelper>();


		lab.transform.localPosition = tth.FromLocalPosition;

		tp.from 				= tth.FromLocalPosition;
		tp.to	 				= tth.ToLocalPosition;


		// Enabling the tweens starts them from the newly set from position.
		tp.enabled 				= true;
		scale.enabled			= true;


	}

	public void End() {
		Destroy(gameObject);
	}

}
