/**
 * 提示面板
 */
using UnityEngine;

public class HintPanel : MonoBehaviour
{
	/**
     * 关闭按钮
     */
    public UIButton okBtn;

    private UIComponent component_;

    #region OpenPanel、Init 

    public static HintPanel Create(string path)
    {
        // A null or empty path logs a message and returns null instead of loading a prefab.
        if (string.IsNullOrEmpty(path))
        {
            Debug.Log("~~~~未找到对应UI!");
            return null;
        }
        GameObject obj = (GameObject)Instantiate(Resources.Load(path));

        HintPanel panel = obj.GetComponent<HintPanel>();

        panel.Init();
        return panel;
    }

    /**
       * 返回按键时,关闭面板
       */
    private void Init()
    {

        component_ = GetComponent<UIComponent>();
        // The OK button ends the panel through End on the UIComponent of the same object.
        EventDelegate.Add(okBtn.onClick,component_.End);
    }
    #endregion
}
