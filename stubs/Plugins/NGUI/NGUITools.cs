// Stand-in for NGUI's NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
    static AudioSource sound_;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = Existing<T>(t.gameObject);
            if (c != null) return c;
        }
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null) return null;
        // NGUI plays through an AudioSource on the scene's AudioListener and skips near-silent
        // volumes; this stub plays any non-null clip on one object of its own, at any volume.
        if (sound_ == null) sound_ = new GameObject("NGUI Sound").AddComponent<AudioSource>();
        sound_.PlayOneShot(clip, volume);
        return sound_;
    }

    // The component T the object already has (GetComponent would add a missing one to a prefab-made object).
    internal static T Existing<T>(GameObject go) where T : Component
    {
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    // Bounds of the content's active widgets (centred rects of width x height) in relativeTo's space.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3((i % 2 - 0.5f) * w.width, (i / 2 - 0.5f) * w.height, 0f);
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (any) b.Encapsulate(p); else { b = new Bounds(p, Vector3.zero); any = true; }
            }
        return b;
    }
}
