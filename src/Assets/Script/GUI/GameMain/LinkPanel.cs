/*
 * Instantiates the Link/LinkPanel prefab from Resources and returns its LinkPanel script;
 * RequireComponent keeps a UIComponent beside it.
 */
using UnityEngine;

// 连连看面板：只有 LevelManager 所用的 Create
[RequireComponent(typeof(UIComponent))]
public class LinkPanel : MonoBehaviour
{
	private static string GUI_PATH = "Link/LinkPanel";

	public static LinkPanel Create(int difficulty, ModeType mode)
	{
		return ((GameObject)Instantiate(Resources.Load(GUI_PATH))).GetComponent<LinkPanel>();
	}
}
