/*
 * The close button ends the panel through the required UIComponent's End method.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class TestStartPanel : MonoBehaviour
{
	public UIButton closeBtn;
	
	private void Awake(){
		EventDelegate.Add(closeBtn.onClick, OnClose);
	}

	private void OnClose(){
		GetComponent<UIComponent>().End();
	}
}
