/*
 * Plays the game-type pick animation. Create only instantiates the prefab. ScrollAtTarget springs
 * the scroll panel to targetArr[index] and plays a sound. When the spring finishes, ShowTarget
 * sets the title, tints contents[index] and plays the fade animation, and Holding waits 1.5
 * seconds before calling the caller's callback. An index at or above targetArr.Length does
 * nothing, so that callback never fires.
 */
using UnityEngine;
using System.Collections;

public class RanLookPanel : MonoBehaviour {
	public UIPanel scrollPanel;
	
	public UIGrid grid;
	
	public UILabel title;
	
	public UnityEngine.Animation widgetAnim;
	
	/// <summary>
	/// 显示 随机到的 游戏类型.
	/// </summary>
	public PKRanLookUnit[] contents;
	
	/// <summary>
	/// 目标回调.
	/// </summary>
	private SpringPanel.OnFinished onFinished_;
	
	/// <summary>
	/// 随机到目标.
	/// </summary>
	private int index_;
	
	/// <summary>
	/// 滚动到目标.
	/// </summary>
	public Vector3[] targetArr = new Vector3[3];
	
	
	#region UIPrefab的加载、销毁
	private static string GUI_PATH = "PK/RanLookPanel";
	
	public static RanLookPanel Create() {
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load(GUI_PATH));
		RanLookPanel panel = obj.GetComponent<RanLookPanel>();
		
		return panel;
	}
	#endregion
	
	/// <summary>
	/// Scrolls at target.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	/// <param name='onFinished'>
	/// On finished.
	/// </param>
	public void ScrollAtTarget(int index, SpringPanel.OnFinished onFinished) {
		
		this.index_ = index;
		
		// Only the upper bound is checked, so a negative index throws. contents needs at least as
		// many entries as targetArr for ShowTarget's lookup.
		if(this.index_ < targetArr.Length) {
			Vector3 target = targetArr[index_];
			
			// The third argument is the spring strength. ShowTarget is attached as its finish
			// handler.
			SpringPanel panel = SpringPanel.Begin(scrollPanel.cachedGameObject, target, 2);
			
            
			onFinished_ = onFinished;
			panel.onFinished = ShowTarget;
			AudioManager.GetInstance().PlayClipAtCamera("findoponent");
		}
	}
	
	private void ShowTarget() {
		title.text = "选中游戏类型";
		PKRanLookUnit content = contents[index_];
		widgetAnim.gameObject.SetActive(true);
		widgetAnim.Play("WidgetAlphaTo");
		
		Color TitleColor = new Color(248f/255f,200f/255f,227f/255f,1);
		content.contentLabel.color = TitleColor;
		
		// Started by name, so it only works while the coroutine method is still named Holding.
		StartCoroutine("Holding");
	}
	
	IEnumerator Holding() {
		yield return new WaitForSeconds(1.5f);
		
		if(onFinished_ != null) {
			onFinished_();
		}
	}
	
}

public struct LastRanTypeInfo {
	public string typeStr;
	public int typeNum;
	
	public LastRanTypeInfo(string typeStr, int typeNum) {
		this.typeStr = typeStr;
		this.typeNum = typeNum;
	}
}
