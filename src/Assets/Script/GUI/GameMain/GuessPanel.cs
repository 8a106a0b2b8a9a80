/*
 * Instantiates the Guess/GuessPanel prefab from Resources and returns the GuessPanel script on its
 * root object.
 */
using UnityEngine;

// 看图猜成语面板：只有 LevelManager 所用的 Create
[RequireComponent(typeof(UIComponent))]
public class GuessPanel : MonoBehaviour
{
	private static string GUI_PATH = "Guess/GuessPanel";

	public static GuessPanel Create()
	{
		return ((GameObject)Instantiate(Resources.Load(GUI_PATH))).GetComponent<GuessPanel>();
	}
}
