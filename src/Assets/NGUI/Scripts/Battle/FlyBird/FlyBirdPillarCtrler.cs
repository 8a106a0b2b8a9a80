/*
 * Scrolls the column strip left and recycles columns. Init lays out enough columns to cover 888
 * units at the given spacing and fills each one through addAnswerFunc. Update moves the strip and,
 * each time it passes a column's width, moves the oldest column to the far end and refills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyBirdPillarCtrler : MonoBehaviour 
{
    public addAnswerDelegate addAnswerFunc;

	/// <summary>
	/// 3 个pillar
	/// </summary>
	public GameObject[] Objs = new GameObject[3];

	int index_;

	int count_;

	float speed_;

	int space_;

    private bool bStop_ = true;

    void Awake()
    {
    }

	public void Reset()
    {
        for (int i = 0; i < count_; i++)
        {
            GameObject obj = Objs[i];
            obj.GetComponent<FlyBirdPillar>().ClearMark();
        }
	}

	public bool IsHasHittedTag()
	{
		bool b = false;
		for (int i = 0; i < count_; i++)
        {
            GameObject obj = Objs[i];
			b = obj.GetComponent<FlyBirdPillar>().IsHittedTag() || b;
		}

		return b;
	}

	// 需要Init
	public void Init(int space, float speed)
	{
		space_ = space;
		speed_ = speed;
		// With a spacing of 300, three columns sit at x 0, 300 and 600; the rest are hidden.
		count_ = Mathf.CeilToInt(888f / space);

		// 定位位置
		for (int i = 0; i < count_; i++)
		{
			Vector3 pos = Objs[i].transform.localPosition;
			pos.x = i * space;
			Objs[i].transform.localPosition = pos;
			
			UpdateItem(Objs[i]);
		}
		for (int i = count_; i < Objs.Length; i++)
		{
			Objs[i].active = false;
		}
		index_ = count_;
	}

	// 统一setIsStop
	public void SetIsStop(bool value)
	{
		bStop_ = value;
	}

	// 位移
	void Update () 
    {
        if (bStop_)
        {
            return;
        }

		transform.Translate(-Time.deltaTime * speed_, 0, 0);

		Vector3 pos = transform.localPosition;

		// After moving 900 left with a spacing of 300, column 3 % 3 = 0 jumps to x 900 and gets
		// new words.
		if (pos.x < - index_ * space_)
		{
			// 暂时只用3个pillar，不多开（items中的item_4=item_0）
			int currentIndex = index_ % count_;
			Vector3 posCur = Objs[currentIndex].transform.localPosition;
			posCur.x = index_ * space_;
			Objs[currentIndex].transform.localPosition = posCur;

			UpdateItem(Objs[currentIndex]);
			index_++;

		}
	}

    // 属性值设置，与游戏难度有关系，初始化的时候会调用，不能改变竖列的列数
    private void UpdateItem(GameObject obj)
    {
        // 清理之前布局的条目
        obj.GetComponent<FlyBirdPillar>().Clear();

        // 获取一个数组
        List<MoleItemInfo> list = new List<MoleItemInfo>();
        if (addAnswerFunc != null)
        {
            addAnswerFunc(out list);
        }
        // An empty or null list leaves the column cleared but unfilled.
        if (list == null || list.Count == 0)
        {
            return;
        }

        // 更新UI
        obj.GetComponent<FlyBirdPillar>().UpdatePillar(list);
    }

    public delegate void addAnswerDelegate(out List<MoleItemInfo> list);
}
