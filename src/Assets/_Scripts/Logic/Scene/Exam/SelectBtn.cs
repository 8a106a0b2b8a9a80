/*
 * Wraps one text button of the exam panel and sets its label, icon and sprite. Toggling the
 * collider also sets the UIButton's enabled state to match. A click picks a handler from the
 * object's name prefix and sends it up through the ancestors.
 */
using UnityEngine;

// 文字按钮；备选框(st_)/选中框(sted_)被点时通知上层面板
public class SelectBtn : MonoBehaviour
{
	public UILabel label;
	public UISprite iconSpr;

	public bool GameObjectIsActive
	{
		get { return gameObject.activeSelf; }
	}

	public string GetLabelText()
	{
		return label.text;
	}

	public void SetLabelText(string text)
	{
		label.text = text;
	}

	public void SetLabelActive(bool active)
	{
		label.gameObject.SetActive(active);
	}

	public void SetColliderActive(bool active)
	{
		GetComponent<Collider>().enabled = active;
		RefreshMe();
	}

	public void SetGameObjectActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetIconSprite(GameType type)
	{
		iconSpr.spriteName = "icon_" + type;
	}

	public void SetSprite(string spriteName)
	{
		GetComponent<UISprite>().spriteName = spriteName;
	}

	public void RefreshMe()
	{
		GetComponent<UIButton>().isEnabled = GetComponent<Collider>().enabled;
	}

	void OnClick()
	{
		string handler = name.StartsWith(ExamPanel.STEDBTN_NAME) ? "OnSelectedBtnClickHandler" : name.StartsWith(ExamPanel.STBTN_NAME) ? "OnSelectBtnClickHandler" : null;
		// Every parent up to the root gets the message, and a name that matches neither prefix
		// sends nothing.
		for (Transform t = transform.parent; t != null && handler != null; t = t.parent)
		{
			t.SendMessage(handler, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
