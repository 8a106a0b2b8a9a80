// Stand-in for NGUI's input widgets (UIButtonColor, UIButton, UIToggle, UIEventListener, EventDelegate, UIInput,
// UISlider, UIPlaySound). Touches come from PlayerCommands.Tap.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    System.Delegate target_;
    Callback call_;

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, callback); }

    public static EventDelegate Add(List<EventDelegate> list, UIEventListener.VoidDelegate callback)
    {
        return Add(list, callback, () => callback(null));
    }

    static EventDelegate Add(List<EventDelegate> list, System.Delegate target, Callback call)
    {
        EventDelegate d = list.Find(e => Equals(e.target_, target));
        if (d == null) list.Add(d = new EventDelegate { target_ = target, call_ = call });
        return d;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback) { return Remove(list, (System.Delegate)callback); }
    public static bool Remove(List<EventDelegate> list, UIEventListener.VoidDelegate callback) { return Remove(list, (System.Delegate)callback); }

    static bool Remove(List<EventDelegate> list, System.Delegate target)
    {
        return list != null && list.RemoveAll(e => Equals(e.target_, target)) > 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.call_();
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    protected State state_ = State.Normal;
    bool enabled_ = true;

    public bool isEnabled
    {
        get { return enabled_; }
        set { enabled_ = value; SetState(value ? State.Normal : State.Disabled, true); }
    }

    /// <summary>
    /// Only records the state here; NGUI's UIButtonColor also tweens the widget's colour to match
    /// the state, which this stub never does.
    /// </summary>
    public virtual void SetState(State state, bool instant) { state_ = state; }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string normalSprite_;

    public string normalSprite
    {
        get { return normalSprite_; }
        set
        {
            normalSprite_ = value;
            if (state_ != State.Normal) return;
            UISprite s = NGUITools.Existing<UISprite>(gameObject);
            if (s != null) s.spriteName = value;
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal && normalSprite_ != null) normalSprite = normalSprite_;
    }
}

public class UIToggle : MonoBehaviour
{
    public bool startsActive;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.Existing<UIEventListener>(go) ?? go.AddComponent<UIEventListener>();
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    string value_ = "";
    /// <summary>
    /// Setting value only copies it to the label here; NGUI's UIInput also runs its onChange
    /// delegates.
    /// </summary>
    public string value { get { return value_; } set { value_ = value; if (label != null) label.text = value; } }
    public string defaultText { get; set; }
}

public class UISlider : MonoBehaviour
{
    /// <summary>
    /// A plain stored value here; NGUI's slider also redraws its thumb and foreground and runs
    /// onChange.
    /// </summary>
    public float sliderValue { get; set; }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    void OnClick() { NGUITools.PlaySound(audioClip, volume); }
}
