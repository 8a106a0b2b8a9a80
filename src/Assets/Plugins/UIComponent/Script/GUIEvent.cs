using UnityEngine;

// Delegate type of the panel events (UIComponent.AddEventListener).
public class GUIEvent
{
    public delegate void FrameDelegate(GameObject go);
}
