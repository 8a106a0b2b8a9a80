/*
 * Caches the material of this object's UITexture, and every frame, in edit mode too, copies
 * bRestart into a private field.
 */
using UnityEngine;
using System.Collections;


/*
 * 功能描述：
 * logo场景动画的控制类
 */
[ExecuteInEditMode]
public class LogoFlashCtrler : MonoBehaviour {

	public bool	bRestart = false;

	private bool bBackupRestart_ = false;

	private UITexture 		texture_ 	= null;
	private Material 		material_ 	= null;
	// Use this for initialization
	void Awake () {
		texture_ = gameObject.GetComponent<UITexture>();
		material_ = texture_.material;

	}	

	void Update () {
		if (bBackupRestart_ != bRestart) {
			bBackupRestart_ = bRestart;
		}
	}	

	IEnumerator Reset() {

		yield return 1;

		material_.SetFloat("_BRestart" , 0);
	}
}
