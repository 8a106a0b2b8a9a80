/*
 * Awake registers the panel with UIManager before Start asks the manager to close an older copy of
 * the same root. That order means the panel is already in the list it is compared against.
 */
using UnityEngine;
using System.Collections.Generic;

// Panel base: sits on a panel's root object, puts the panel under UIManager's anchor, closes it (End), pauses it
// (Suspend) and fires its events: "NextFrame" on the frame after it is made, "OnResume" when the panel above it ends.
public class UIComponent : MonoBehaviour
{
    public delegate void SuspendDelegate(bool value);
    public SuspendDelegate SuspendFunc;

    /// <summary>
    /// Handlers are stored by event name and then by key. Adding with a key that is already used
    /// replaces that handler rather than adding a second one.
    /// </summary>
    private Dictionary<string, Dictionary<string, GUIEvent.FrameDelegate>> listeners_ = new Dictionary<string, Dictionary<string, GUIEvent.FrameDelegate>>();
    private List<Collider> offColliders_ = new List<Collider>();

    protected void Awake()
    {
        UIManager.GetInstance().AddPanel(this);
    }

    protected void Start()
    {
        UIManager.GetInstance().ReplaceRoot(this);
        DispatchEvent("NextFrame");
    }

    public void AddEventListener(string eventName, GUIEvent.FrameDelegate func, string key)
    {
        if (!listeners_.ContainsKey(eventName))
        {
            listeners_[eventName] = new Dictionary<string, GUIEvent.FrameDelegate>();
        }
        listeners_[eventName][key] = func;
    }

    public void DispatchEvent(string eventName)
    {
        if (listeners_.ContainsKey(eventName))
        {
            // Iterates over a copy, so a handler may add or replace listeners during dispatch
            // without breaking the loop.
            foreach (GUIEvent.FrameDelegate func in new List<GUIEvent.FrameDelegate>(listeners_[eventName].Values))
            {
                func(gameObject);
            }
        }
    }

    public void End()
    {
        // Destroy takes effect at the end of the frame, so RemovePanel still sees this panel and
        // then fires OnResume on the panel now on top.
        Destroy(gameObject);
        UIManager.GetInstance().RemovePanel(this);
    }

    public void Suspend(bool value)
    {
        if (SuspendFunc != null)
        {
            SuspendFunc(value);
        }
    }

    /// <summary>
    /// Only colliders that were on are turned off and remembered, so EnableTouch restores exactly
    /// those and leaves ones that were already off alone. A second call in a row records nothing
    /// new.
    /// </summary>
    public void DisableTouch()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            if (c.enabled)
            {
                c.enabled = false;
                offColliders_.Add(c);
            }
        }
    }

    public void EnableTouch()
    {
        foreach (Collider c in offColliders_)
        {
            c.enabled = true;
        }
        offColliders_.Clear();
    }

    public UIPanel GetPanel()
    {
        return GetComponent<UIPanel>();
    }
}
