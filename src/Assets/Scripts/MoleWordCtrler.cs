/*
 * Shows the current phrase as a row of word slots with one blank slot for the answer, marks that
 * blank with a sprite and colors the whole row on a hit or miss. Init must run before SetWord or
 * ClearIndexWord, because Init records the blank slot in needIndex_.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoleWordCtrler : MonoBehaviour {

    public GameObject[] wordItems = new GameObject[4];
    static string Highlight_Sprite = "gezi";
    static string Highlight_Reset = "gezi";
    public Color errorColor;
    public Color rightColor;
    public Animation animation;
    public float speedAni = 2f;
    Color backColor_;

    int needIndex_ = -1;

    void Awake()
    {
        // Caches the label's starting color so Init can restore it after a right or wrong result.
        backColor_ = wordItems[0].GetComponentInChildren<UILabel>().color;
        for (int i = 0; i < wordItems.Length; i++)
        {
            var item = wordItems[i].GetComponentInChildren<Animation>();
            // Slots without an Animation are skipped; the others play their default clip at
            // speedAni.
            if (item)
            {
                item[item.clip.name].speed = speedAni;
            }
        }
    }

    public void Init(List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // An empty entry marks the answer position; if several entries are blank, the last one
            // is kept.
            if (string.IsNullOrEmpty(list[i]))
            {
                needIndex_ = i;
            }
            wordItems[i].GetComponentInChildren<UILabel>().text = list[i];
            wordItems[i].GetComponentInChildren<UILabel>().color = backColor_;
            wordItems[i].GetComponentInChildren<UISprite>().spriteName = Highlight_Reset;
        }
        wordItems[needIndex_].GetComponentInChildren<UISprite>().spriteName = Highlight_Sprite;
    }

    public float PlayFlyBirdWordAni()
    {
        for (int i = 0; i < wordItems.Length; i++)
        {
            wordItems[i].GetComponentInChildren<Animation>().Play();
        }
        // Reads the clip from the first slot's own Animation rather than its children, and returns
        // its length in seconds.
        return wordItems[0].GetComponent<Animation>()["FlyBirdWordAni"].length;
    }

    public void PlayDoorAni()
    {
        for (int i = 0; i < wordItems.Length; i++)
        {
            wordItems[i].GetComponentInChildren<Animation>().Play();
        }
    }

    public void SetWord(string strWord, bool bRight)
    {
        // Writes the clicked character into the blank slot, then colors every slot rightColor or
        // errorColor.
        wordItems[needIndex_].GetComponentInChildren<UILabel>().text = strWord;
        if (bRight)
        {
            for (int i = 0; i < wordItems.Length; i++)
            {
                wordItems[i].GetComponentInChildren<UILabel>().color = rightColor;
            }
        }
        else
        {
            for (int i = 0; i < wordItems.Length; i++)
            {
                wordItems[i].GetComponentInChildren<UILabel>().color = errorColor;
            }
        }
    }

    public void SetIndex(int index)
    {
        needIndex_ = index;
    }

    public void ClearIndexWord()
    {
        wordItems[needIndex_].GetComponentInChildren<UILabel>().text = string.Empty;
    }
}
