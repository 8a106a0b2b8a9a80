/*
 * One scrolling column of word blocks. UpdatePillar clones the hidden prefab block into a table,
 * one block per word, splitting the scaled column height evenly. Clear destroys the blocks and
 * drops the hit mark; ClearMark clears only marked columns. A hit on a block makes the blocks
 * above it blink and fall.
 */
using UnityEngine;
using System.Collections.Generic;

// 需要动态设置item的大小
public class FlyBirdPillar : MonoBehaviour 
{
    public UITable uiTable;
    public GameObject preItem;

    public int TotalHeight = 680;
	private GameObject blankObj_ = null;

    private bool bHitTag_;

    // 游戏适配
    public void Awake()
    {
        // Scales the column to the screen; a length of 1280 turns 680 into 907.
        TotalHeight = Mathf.RoundToInt(TotalHeight * (AdjustScreen.length / 960f));
    }

    // 更新UI,根据参数list的内容进行一次重排，
    public void UpdatePillar(List<MoleItemInfo> list)
    {
        // Integer division: 907 over 3 words gives 302 per block. The list must not be empty, and
        // the controller skips empty lists.
        int itemHeight = TotalHeight / list.Count;
        // The prefab is switched on so the clones start active, then it is hidden again.
        preItem.active = true;
        int i = 0;
        foreach (MoleItemInfo info in list)
        {
            GameObject obj = NGUITools.AddChild(uiTable.gameObject, preItem);
            FlyBirdPillarItem item = obj.GetComponent<FlyBirdPillarItem>();
            item.Init(info, itemHeight);
            item.PillarLayer = i;
            obj.name = "0" + obj.name + i;
            i++;
        }

        preItem.active = false;
        uiTable.repositionNow = true;
    }

    // 清空UI
    public void Clear()
    {
        preItem.active = false;
        FlyBirdPillarItem[] objs = GetComponentsInChildren<FlyBirdPillarItem>();
        foreach (FlyBirdPillarItem ss in objs)
        {
            Destroy(ss.gameObject);
        }
        bHitTag_ = false;
    }

    public void ClearMark()
    {
        if (bHitTag_)
        {
            Clear();
        }
    }

    public void MarkHittedTag()
    {
        bHitTag_ = true;
    }

	public bool IsHittedTag()
	{
		// 屏幕临界
		Vector3 pos = UIManager.GetInstance().camera.WorldToScreenPoint(transform.position);
		// Sticky: once the column's screen x has moved left of the right screen edge, it stays
		// marked until Clear.
		bHitTag_ = bHitTag_ || ((pos.x < Screen.width));
		return bHitTag_;
	}

	// 获取min层以上的items
	public List<FlyBirdPillarItem> GetUpperLayers(int layer)
	{
		List<FlyBirdPillarItem> result = new List<FlyBirdPillarItem>();
		FlyBirdPillarItem[] its = GetComponentsInChildren<FlyBirdPillarItem>();

		foreach (FlyBirdPillarItem item in its)
		{
			if (item.PillarLayer > layer)
			{
				result.Add(item);
			}
		}

		return result;
	}

	/// <summary>
	/// Only blocks with a layer number greater than the hit block's blink and drop.
	/// </summary>
	public void PlayDownAni(int layer)
	{
		List<FlyBirdPillarItem> result = GetUpperLayers(layer);
		foreach (FlyBirdPillarItem item in result)
		{
			item.PlayBlink();
		}
	}

	// 增加空项目
	public void AddBlankBlock()
	{
		// Adds a block with empty data and a fixed height of 200.
		MoleItemInfo info = new MoleItemInfo();
        blankObj_ = NGUITools.AddChild(uiTable.gameObject, preItem);
        blankObj_.active = true;
        blankObj_.GetComponent<FlyBirdPillarItem>().Init(info, 200);
        blankObj_.name = "1" + blankObj_.name;
	}

	// 清空空项目的碰撞盒
	public void ClearBlankBlockCollider()
	{
		// Does nothing until a blank block exists; otherwise it turns off the collider on its
		// "pillarSpt" sprite.
		if (!blankObj_)
		{
			return;
		}
        GameObject childObj = blankObj_.GetComponentInChildren<UISprite>().gameObject;
        if (childObj && childObj.name == "pillarSpt" && childObj.collider2D)
		{
			childObj.collider2D.enabled = false;
		}
	}

}
