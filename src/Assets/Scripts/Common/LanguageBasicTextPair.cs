using UnityEngine;

// Shows the text of its key (set in the inspector) on its label.
public class LanguageBasicTextPair : MonoBehaviour
{
    public string key = string.Empty;

    public void Refresh()
    {
        GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(key);
    }
}
