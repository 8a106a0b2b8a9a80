/*
 * Hides itself when SetIsEnd gets true; SetPos puts it at local height pos.
 */
using UnityEngine;

// 关卡地图上未通过章节的云层：最后一章不显示，位置随玩家章节
public class PassCloudCtrler : MonoBehaviour
{
	public void SetIsEnd(bool isEnd)
	{
		gameObject.SetActive(!isEnd);
	}

	public void SetPos(int pos)
	{
		transform.localPosition = new Vector3(0, pos, 0);
	}
}
