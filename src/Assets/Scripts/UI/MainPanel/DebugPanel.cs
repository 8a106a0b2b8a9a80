using UnityEngine;

// Debug panel of the hub (MainPanel.OpenDebugPanel, bound to no button).
public class DebugPanel : MonoBehaviour
{
    public static void Create()
    {
        Instantiate(Resources.Load("GUI/DebugPanel"));
    }
}
