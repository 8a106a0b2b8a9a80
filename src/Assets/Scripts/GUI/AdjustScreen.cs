/*
 * Scales the GameObject it sits on so that a UI built for a fixed design resolution fits the
 * current screen, and publishes the resulting factors in static fields for other code to read.
 * Awake compares the screen's long-to-short ratio with the design ratio and fits by whichever side
 * limits, and Update reruns it when the screen size changes. FixedWidth switches between that fit
 * and one tied to fixedWidth. WorldToUIPosi uses the shared WorldToUI factor to turn world
 * positions into UI positions. The static methods act on the last instance whose Awake ran.
 */
using UnityEngine;

[
	ExecuteInEditMode
]
public class AdjustScreen : MonoBehaviour
{
	public int stdHeight = 960;

	public int stdWidth = 640;

	public int fixedWidth = 720;

	public static float StdLength;

	public static float StdWidth;

	public static float StdRatio;

	public static int length;

	public static int width;

	public static float WorldToUI = 1f;

	public static float screenRation;

	public static float result;

	private int screenPreWidth_;

	private int screenPreHeight_;

	private static AdjustScreen instance_;

	private void Awake()
	{
		AdjustScreen.instance_ = this;
		this.screenPreWidth_ = Screen.width;
		this.screenPreHeight_ = Screen.height;
		// Orientation is ignored: the design size and the screen are each reduced to a long side
		// and a short side, so 960x640 gives StdLength 960, StdWidth 640 and StdRatio 1.5.
		AdjustScreen.StdLength = Mathf.Max(this.stdHeight, this.stdWidth);
		AdjustScreen.StdWidth = Mathf.Min(this.stdHeight, this.stdWidth);
		AdjustScreen.StdRatio = AdjustScreen.StdLength * 1f / AdjustScreen.StdWidth;
		float screenMax = Mathf.Max(Screen.width, Screen.height);
		float screenMin = Mathf.Min(Screen.width, Screen.height);
		AdjustScreen.screenRation = screenMax * 1f / screenMin;
		AdjustScreen.result = 0f;
		// A screen that is longer than the design ratio is fitted by its short side, otherwise by
		// its long side; length and width are the screen size in design units. With the defaults,
		// 1920x1080 has ratio 1.78 > 1.5, so result = 1080/640 = 1.6875, width = 640 and length =
		// round(1920/1.6875) = 1138. A 1024x768 screen has ratio 1.33, so result = 1024/960 ≈
		// 1.067, width = 720 and length = 960.
		if (AdjustScreen.screenRation > AdjustScreen.StdRatio)
		{
			AdjustScreen.result = screenMin / AdjustScreen.StdWidth;
			AdjustScreen.width = Mathf.RoundToInt(AdjustScreen.StdWidth);
			AdjustScreen.length = Mathf.RoundToInt(screenMax * 1f / AdjustScreen.result);
		}
		else
		{
			AdjustScreen.result = screenMax / AdjustScreen.StdLength;
			AdjustScreen.width = Mathf.RoundToInt(screenMin * 1f / AdjustScreen.result);
			AdjustScreen.length = Mathf.RoundToInt(AdjustScreen.StdLength);
		}
		base.transform.localScale = new Vector3(AdjustScreen.result, AdjustScreen.result, AdjustScreen.result);
		// WorldToUI undoes both this object's scale and its parent's x scale, so the object must
		// have a parent.
		AdjustScreen.WorldToUI = 1f / AdjustScreen.result * (1f / base.transform.parent.localScale.x);
		Debug.Log("WorldToNGUIWord " + AdjustScreen.WorldToUI);
		Debug.Log("screenMax " + screenMax + "screenMin " + screenMin);
		Debug.Log(string.Concat(new object[]
		{
			"screenRation",
			AdjustScreen.screenRation,
			"AdjustScreenTwo",
			AdjustScreen.result
		}));
		Debug.Log(string.Concat(new object[]
		{
			"length ",
			AdjustScreen.length,
			"width ",
			AdjustScreen.width
		}));
	}

	public static Vector2 GetFixedWidthParam()
	{
		return new Vector2(AdjustScreen.width * 1f / AdjustScreen.instance_.fixedWidth, AdjustScreen.instance_.fixedWidth * 1f / AdjustScreen.width);
	}

	/// <summary>
	/// true multiplies the current x scale by width/fixedWidth, so two true calls in a row
	/// compound; false restores the Awake fit from result. With width 640 and fixedWidth 720 the
	/// factor is about 0.889.
	/// </summary>
	public static void FixedWidth(bool bFixed)
	{
		if (bFixed)
		{
			Vector3 localScale = AdjustScreen.instance_.transform.localScale;
			Vector2 fixedWidthParam = AdjustScreen.GetFixedWidthParam();
			AdjustScreen.instance_.transform.localScale = new Vector3(localScale.x * fixedWidthParam.x, localScale.x * fixedWidthParam.x, localScale.x * fixedWidthParam.x);
			AdjustScreen.WorldToUI = 1f / (localScale.x * fixedWidthParam.x) * (1f / AdjustScreen.instance_.transform.parent.localScale.x);
			Debug.Log("WorldToNGUIWord " + AdjustScreen.WorldToUI);
		}
		else
		{
			AdjustScreen.instance_.transform.localScale = new Vector3(AdjustScreen.result, AdjustScreen.result, AdjustScreen.result);
			AdjustScreen.WorldToUI = 1f / AdjustScreen.result * (1f / AdjustScreen.instance_.transform.parent.localScale.x);
			Debug.Log("WorldToNGUIWord " + AdjustScreen.WorldToUI);
		}
	}

	public static Vector3 WorldToUIPosi(Vector3 vc)
	{
		return new Vector3(vc.x * AdjustScreen.WorldToUI, vc.y * AdjustScreen.WorldToUI, 0f);
	}

	private void Update()
	{
		// Awake stores the size it adapted to, so it reruns once per change; with
		// ExecuteInEditMode this also runs in the editor.
		if (this.screenPreWidth_ != Screen.width || this.screenPreHeight_ != Screen.height)
		{
			this.Awake();
		}
	}
}
