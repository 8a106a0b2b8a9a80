/*
 * Creates a popup mask under the UI manager's anchor and controls its panel depth and whether its
 * background sprite shows.
 */
using UnityEngine;

/*
	弹出层的遮罩类
 */
public class MaskLayer : MonoBehaviour {

	public UISprite sptMaskBg;
	
	private static string GUI_PATH = "Widgets/MaskLayer";
	
	//实例化
	public static MaskLayer Create() {
		GameObject obj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject , Resources.Load(GUI_PATH) as GameObject);
		MaskLayer maskLayer = obj.GetComponent<MaskLayer>();
		
		return maskLayer;
	}

	public void ResetDepth(int depth) {
		gameObject.GetComponent<UIPanel>().depth = depth;
	}

	public bool IsBgShow {
		get {
			// Any nonzero alpha counts as shown, and the setter only ever writes 1 or 0.
			return sptMaskBg.alpha != 0;

		}

		set {
			if(value) {
				sptMaskBg.alpha = 1;
			}else {
				sptMaskBg.alpha = 0;
			}
		}
	}

	/// <summary>
	/// 设置背景的样式
	/// </summary>
	public void SetBgSpriteName (string name) {
		sptMaskBg.spriteName = name;
	}
	
}
