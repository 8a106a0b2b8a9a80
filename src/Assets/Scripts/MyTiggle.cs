/*
 * Switches tabs in a toggle group. Clicking a button shows only that button's highlight and
 * content object, and Start selects index 0. toggleBtns, onToggles and toggleObjs are parallel
 * arrays matched by index.
 */
using UnityEngine;

/*
	opening场景的tiggle切换处理
 */
public class MyTiggle : MonoBehaviour {

	private int currentIndex_;

	public UIButton[] toggleBtns;

	public GameObject[] onToggles;

	public GameObject[] toggleObjs;

	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Init() {
		AddBtnsEvent();
		SetCurrentToggle(0);
	}

	private void SetCurrentToggle(int index){
		currentIndex_ = index;

		//设置按钮的样式
		SetToggleBtns(currentIndex_);

		//设置当前的时间节点的事件
		SetToggleObjs(currentIndex_);
	}

	private void AddBtnsEvent(){
		foreach(UIButton btn in toggleBtns){
			if(btn != null){
				EventDelegate.Add(btn.onClick , OnToggleBtn);
			}
		}
	}

	private void OnToggleBtn(){

		//获取当前点击的按钮是哪个按钮
		for(int i = 0 ; i < toggleBtns.Length ; i++){
			// UIButton.current identifies the clicked button; if none of the buttons matches, the
			// previous index is kept.
			if(UIButton.current == toggleBtns[i]){
				currentIndex_ = i;
				break;
			}
		}

		//设置按钮的样式
		SetToggleBtns(currentIndex_);

		//设置当前的时间节点的事件
		SetToggleObjs(currentIndex_);
	}

	private void SetToggleBtns(int index = 0){
		for(int i = 0 ; i < toggleBtns.Length ; i++){
			// onToggles needs at least as many entries as toggleBtns.
			GameObject onObj = onToggles[i];
			if(i == index){
				onObj.SetActive(true);
			}else{
				onObj.SetActive(false);
			}
		}
	}

	private void SetToggleObjs(int index = 0){
		for(int i = 0 ; i < toggleObjs.Length ; i++){
			GameObject obj = toggleObjs[i];
			if(i == index){
				obj.SetActive(true);
			}else{
				obj.SetActive(false);
			}
		}
	}
}
