/*
 * Shows the first num heart objects and hides the rest.
 */
using UnityEngine;

// 考试剩余红心
public class HeartsContr : MonoBehaviour
{
	public GameObject[] hearts;

	public void SetHeartsNum(int num)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].SetActive(i < num);
		}
	}
}
