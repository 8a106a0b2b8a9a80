using UnityEngine;
using System;
using System.Collections.Generic;

// Root of the GUI: the camera and the anchor that panels hang under, and the open panels in the order they were made.
// A root panel is one whose panel script is named in RootIDEnum; back goes to the root below the current one.
public class UIManager : MonoBehaviour
{
    public Transform anchor;
    public new Camera camera;

    private static UIManager instance_;
    private List<UIComponent> panels_ = new List<UIComponent>();

    public static UIManager GetInstance()
    {
        if (instance_ == null)
        {
            new GameObject("UIManager").AddComponent<UIManager>();
        }
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
        camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.parent = transform;
        anchor = new GameObject("Anchor").transform;
        anchor.parent = camera.transform;
    }

    public void AddPanel(UIComponent panel)
    {
        if (panel.transform.parent == null)
        {
            panel.transform.parent = anchor;
        }
        panels_.Add(panel);
    }

    public void RemovePanel(UIComponent panel)
    {
        panels_.Remove(panel);
        panels_.RemoveAll(p => p == null);
        if (panels_.Count > 0)
        {
            panels_[panels_.Count - 1].DispatchEvent("OnResume");
        }
    }

    // a root panel made again replaces its older copy and what was opened between that one and it;
    // a game (QuizPanel .. BallutePanel) replaces the game it was started from (a result panel's again)
    public void ReplaceRoot(UIComponent panel)
    {
        RootIDEnum id = GetRootId(panel);
        int old = panels_.FindIndex(p => p != null && p != panel && (GetRootId(p) == id || IsGame(id) && IsGame(GetRootId(p))));
        if (id == RootIDEnum.None || old < 0)
        {
            return;
        }
        Close(old, panels_.IndexOf(panel));
    }

    // closes the current root panel, the one below it and all above them; returns that one's id to be made again
    public int GetPreRootIdRemove()
    {
        panels_.RemoveAll(p => p == null);
        bool current = false;
        for (int i = panels_.Count - 1; i >= 0; i--)
        {
            RootIDEnum id = GetRootId(panels_[i]);
            if (id != RootIDEnum.None && current)
            {
                Close(i);
                return (int)id;
            }
            current |= id != RootIDEnum.None;
        }
        return (int)RootIDEnum.None;
    }

    public void ClearRootIdList()
    {
        Close(0);
    }

    private void Close(int index)
    {
        Close(index, panels_.Count);
    }

    private void Close(int index, int end)
    {
        for (int i = index; i < end; i++)
        {
            if (panels_[i] != null)
            {
                Destroy(panels_[i].gameObject);
            }
        }
        panels_.RemoveRange(index, end - index);
    }

    private static bool IsGame(RootIDEnum id)
    {
        return id >= RootIDEnum.QuizPanel && id <= RootIDEnum.BallutePanel;
    }

    private static RootIDEnum GetRootId(UIComponent panel)
    {
        foreach (MonoBehaviour script in panel.gameObject.GetComponents<MonoBehaviour>())
        {
            if (script is IdiomRiddlesPanelContr) return RootIDEnum.QuizPanel;   // the Quiz/QuizPanel prefab's script
            if (Enum.IsDefined(typeof(RootIDEnum), script.GetType().Name))
            {
                return (RootIDEnum)Enum.Parse(typeof(RootIDEnum), script.GetType().Name);
            }
        }
        return RootIDEnum.None;
    }
}
