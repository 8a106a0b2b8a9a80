/*
 * Shows a go animation panel and plays the ready and go sounds. After the length of the wing
 * animation, it calls goFunc_ and ends its UIComponent.
 */
using UnityEngine;
using System.Collections;

public class GoPanel : MonoBehaviour {
	private static string GUI_GO_PATH = "Widgets/GoPanel";
	private UIComponent component_;
	private Animation animation_;
	private UIEventListener.VoidDelegate goFunc_;
	
	public UISprite wingBg;
	
	public static GoPanel Create(UIEventListener.VoidDelegate goFunc) {
		// Instantiate places the panel at the scene root, not under a parent.
		GameObject obj = Instantiate(Resources.Load(GUI_GO_PATH)) as GameObject;
		GoPanel go = obj.GetComponent<GoPanel>();
		go.goFunc_ = goFunc;
		return go;
	}
	// Use this for initialization
	void Awake () {
		component_ = GetComponent<UIComponent>();
		animation_ = wingBg.GetComponent<Animation>();
	}

	void Start () {
		StartCoroutine(PlaySound());
		StartCoroutine(DelayDestroy());
	}
	
	IEnumerator PlaySound () {
		yield return new WaitForSeconds(0.5f);
		// The go sound is started from the callback passed along with ready.
		AudioManager.GetInstance().PlayClipAtCamera("ready", () => {
			AudioManager.GetInstance().PlayClipAtCamera("go", null);
		});
	}
	
	IEnumerator DelayDestroy() {
		yield return new WaitForSeconds(animation_["GoAni"].length);
		// goFunc_ runs before End, so the panel is still alive when the callback runs.
		if(goFunc_ != null) goFunc_(null);
		component_.End();
	}
}
