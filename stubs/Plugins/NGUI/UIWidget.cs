// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they only hold their state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public bool autoResizeBoxCollider;
    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Color color { get; set; } = Color.white;
    public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public UIDrawCall drawCall { get { return null; } }
    Material material_;
    public virtual Material material { get { return material_ ?? (material_ = new Material()); } } // a blank placeholder
    public virtual Texture mainTexture { get; set; }
    /// <summary>
    /// Empty here; in NGUI it adjusts the widget to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    // as NGUI does, a widget with no panel above it gets one on its top-most parent
    protected void Awake()
    {
        if (NGUITools.FindInParents<UIPanel>(gameObject) != null) return;
        Transform top = transform;
        while (top.parent != null) top = top.parent;
        top.gameObject.AddComponent<UIPanel>();
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public string text { get; set; } = "";
    public UIFont font { get; set; }
    public int fontSize { get; set; }
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget { }
