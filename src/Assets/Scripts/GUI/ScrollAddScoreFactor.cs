/*
 * Pages a UI panel horizontally between a fixed row of items by moving a SpringPanel target one
 * itemSize per index.
 */
using UnityEngine;

public class ScrollAddScoreFactor : MonoBehaviour
{
	public UIPanel panel;

	public int itemSize;

	public int strength;

	public GameObject[] itemArr;

	private SpringPanel springPanel_;

	private int pageIndex_;

	private int itemNum_;

	public void LastItem()
	{
		this.GoToItemForIndex(this.pageIndex_ - 1);
	}

	public void NextItem()
	{
		this.GoToItemForIndex(this.pageIndex_ + 1);
	}

	public void GoToItemForIndex(int index)
	{
		this.itemNum_ = this.itemArr.Length;
		// Out-of-range indexes are logged and ignored, so NextItem past the last item and LastItem
		// before the first do nothing.
		if (index < 0 || index >= this.itemNum_)
		{
			Debug.Log("跳转失败，超出元素索引位置！");
			return;
		}
		this.pageIndex_ = index;
		GameObject item = this.itemArr[this.pageIndex_];
		if (item != null)
		{
			item.SetActive(true);
		}
		// The SpringPanel is fetched or added once and keeps the strength set at that moment.
		if (this.springPanel_ == null)
		{
			this.springPanel_ = this.panel.GetComponent<SpringPanel>();
			if (this.springPanel_ == null)
			{
				this.springPanel_ = this.panel.gameObject.AddComponent<SpringPanel>();
			}
			this.springPanel_.strength = this.strength;
		}
		Vector3 target = this.springPanel_.target;
		// Index 2 with itemSize 200 sets target x to -400; y and z are kept.
		this.springPanel_.target = new Vector3(-(float)this.pageIndex_ * this.itemSize, target.y, target.z);
		this.springPanel_.enabled = true;
	}
}
