// Stand-in for the phone's screen and touches (NGUI's UICamera): the typed commands of the text player and the tests.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class PlayerCommands
{
    public static string Run(string line)
    {
        string[] w = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length > 0 ? w[0] : "")
            {
                case "tap": if (w.Length < 2) break; Tap(w[1]); return "";
                case "send":
                    if (w.Length < 3) break;
                    string[] m = w[2].Split(new[] { ' ' }, 2);
                    Send(w[1], m[0], m.Length > 1 ? m[1] : null);
                    return "";
                case "type": if (w.Length < 2) break; Type(w[1], w.Length > 2 ? w[2] : ""); return "";
                case "wait": if (w.Length < 2) break; Engine.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return "";
                case "show": return Show();
                case "quit": return "";
            }
            return "commands: tap PATH | send PATH Method [arg] | type PATH text | wait SECONDS | show | quit";
        }
        catch (Exception e) { return "error: " + e.Message; }
    }

    // a touch hits what is drawn on top: of the matching active objects, the last in tree order (the newest panel)
    public static GameObject Find(string path)
    {
        GameObject found = null;
        foreach (GameObject root in Engine.Roots) Find(root, "", path, ref found);
        return found;
    }

    static void Find(GameObject go, string parentPath, string path, ref GameObject found)
    {
        if (go == null || !go.activeSelf) return;
        string full = parentPath + go.name;
        if (full == path || full.EndsWith("/" + path)) found = go;
        foreach (Transform child in go.transform) Find(child.gameObject, full + "/", path, ref found);
    }

    static GameObject Get(string path)
    {
        GameObject go = Find(path);
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    public static void Tap(string path)
    {
        GameObject go = Get(path);
        UIButton button = NGUITools.Existing<UIButton>(go);
        if (button != null && !button.isEnabled) return;
        if (button != null)
        {
            UIButton.current = button;
            try { EventDelegate.Execute(button.onClick); } finally { UIButton.current = null; }
        }
        UIEventListener listener = NGUITools.Existing<UIEventListener>(go);
        if (listener != null && listener.onPress != null) { listener.onPress(go, true); listener.onPress(go, false); }
        if (listener != null && listener.onClick != null) listener.onClick(go);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
    }

    public static void Send(string path, string method, string arg = null)
    {
        GameObject go = Get(path);
        if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
        Engine.Frame();
    }

    public static void Type(string path, string text)
    {
        UIInput input = NGUITools.Existing<UIInput>(Get(path));
        if (input == null) throw new ArgumentException(path + " has no UIInput");
        input.value = text;
        Engine.Frame();
    }

    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots) Show(root, 0, sb);
        return sb.ToString();
    }

    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        if (go == null || !go.activeSelf) return;
        sb.Append(' ', depth * 2).Append(go.name);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is UILabel) sb.Append(" \"").Append((((UILabel)c).text ?? "").Replace("\n", "\\n")).Append('"');
            else if (c is UISprite && !string.IsNullOrEmpty(((UISprite)c).spriteName)) sb.Append(" sprite:").Append(((UISprite)c).spriteName);
            else if (c is UITexture && ((UITexture)c).mainTexture != null) sb.Append(" texture:").Append(((UITexture)c).mainTexture.name);
            else if (c is UIButton) sb.Append(((UIButton)c).isEnabled ? " [button]" : " [disabled]");
            else if (c is UIInput) sb.Append(" [input \"").Append(((UIInput)c).value).Append("\"]");
        }
        sb.Append('\n');
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
    }
}
