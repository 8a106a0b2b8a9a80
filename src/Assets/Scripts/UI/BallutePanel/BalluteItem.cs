/*
 * Init must run first: it finds the parent BallutePanel that the position and speed methods read,
 * and sets the sprite from the buff's own name or from the factory's list. Each frame the local
 * position moves by the rigidbody2D velocity, which SetItemVelocity sets from the panel's current
 * up power.
 */
using UnityEngine;

// A rising balloon showing one character (or a buff); a tap calls Clickfunc.
public class BalluteItem : MonoBehaviour {
	public delegate void ClickDelegate(GameObject go);

	public ClickDelegate Clickfunc;
	public UISprite sptBallute;
	public UILabel lbWord;
	public UILabel lbScore;
	public GameObject mountObj;

	private BalluteItemInfo info_;
	private BallutePanel panel_;
	private float rollFactor_;
	private float factor_;

	public void Init(BalluteItemInfo info) {
		info_ = info;
		panel_ = NGUITools.FindInParents<BallutePanel>(gameObject);
		lbWord.text = info.Char;
		// Buff balloons keep their name; the others are named after their character.
		if (info.Type != 1) name = "ballute" + info.Char;
		sptBallute.spriteName = info.Type == 1 ? info.SpecifyModelName : BalluteFactory.GetInstance().balluteNames[info.ModelType];
		mountObj.SetActive(info.Type == 1);
		lbScore.gameObject.SetActive(false);
		rollFactor_ = Random.Range(40f, 80f);
		factor_ = Random.Range(-1f, 1f) * panel_.GetPhysicsConfig().alterFactor;
	}

	public BalluteItemInfo GetInfo() {
		return info_;
	}

	// just below the bottom edge; index: one of 4 columns, bRandom: anywhere along the bottom
	public void RePosi(int index = 0, bool bRandom = true) {
		Bounds border = panel_.border;
		// With bRandom false, index 0 to 3 places the balloon at a column centre: index 1 on a
		// 400-wide border starting at -200 gives -200 + 1.5 * 100 = -50.
		float x = bRandom ? Random.Range(border.min.x, border.max.x) : border.min.x + (index + 0.5f) * border.size.x / 4;
		transform.localPosition = new Vector3(x, border.min.y - sptBallute.height, 0);
		SetItemVelocity(1);
	}

	public void SetItemVelocity(float factor) {
		rigidbody2D.velocity = new Vector2(0, panel_.GetCurUpPower() * factor);
	}

	public Vector2 GetVelocity() {
		return rigidbody2D.velocity;
	}

	public float GetRollFactor() {
		return rollFactor_;
	}

	public float GetFactor() {
		return factor_;
	}

	public void ShowScore(bool show, float k) {
		// Scales the stored score and truncates: 15 with k 1.5 becomes 22, and repeated calls
		// compound.
		info_.Score = (int)(info_.Score * k);
		lbScore.text = info_.Score.ToString();
		lbScore.gameObject.SetActive(show);
	}

	public void SetMountObjActive(bool active) {
		mountObj.SetActive(active);
	}

	void Update() {
		transform.localPosition += (Vector3)(rigidbody2D.velocity * Time.deltaTime);
	}

	void OnClick() {
		if (Clickfunc != null) Clickfunc(gameObject);
	}
}
