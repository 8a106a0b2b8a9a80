// Stand-in for NGUI's layout and scrolling parts (UIPanel, UIDrawCall, UIScrollView, SpringPanel, UIDragScrollView,
// UIGrid, UITable, UIAnchor, UISpriteAnimation, UIFont): they hold their settings; nothing is drawn or laid out.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, AlphaClip, SoftClip }
    public int finalRenderQueue { get; set; }
    public Material dynamicMaterial { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public int depth { get; set; }
    public GameObject cachedGameObject { get { return gameObject; } }
    public Vector2 clipOffset { get; set; }
    public Vector4 clipRange { get; set; }
    public UIDrawCall.Clipping clipping { get; set; }
    public void SetRect(float x, float y, float width, float height) { }
    /// <summary>
    /// Always null here; NGUI returns the draw call that renders the widget.
    /// </summary>
    public UIDrawCall FindDrawCall(UIWidget w) { return null; }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public delegate void OnDragNotification();
    public Movement movement;
    public bool disableDragIfFits;
    public OnDragNotification onDragFinished;
    /// <summary>
    /// Always zero here; NGUI's scroll view reports its current drag momentum.
    /// </summary>
    public Vector3 currentMomentum { get { return Vector3.zero; } }
    public void ResetPosition() { }
}

// Moves its object's localPosition to target with NGUI's spring, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Pow(1f - 0.001f * strength, Mathf.Round(Time.deltaTime * 1000f)));
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
        transform.localPosition = after;
        UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
        if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
        if (!enabled && onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.Existing<SpringPanel>(go) ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIGrid : MonoBehaviour
{
    public void Reposition() { }
    public void ConstrainWithinPanel() { }
}

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;
    public void Reposition() { }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond { get; set; } = 30;
    public string namePrefix { get; set; } = "";
    public bool loop { get; set; } = true;
    public void Reset() { }
}

public class UIFont : MonoBehaviour { }
