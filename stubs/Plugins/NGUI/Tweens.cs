// Stand-in for NGUI's tweens (TweenAlpha, TweenPosition, TweenScale).
using UnityEngine;

// Fades the object's widget to `to` over `duration` game seconds, then disables itself.
public class TweenAlpha : MonoBehaviour
{
    float from_, to_, duration_, time_;

    void Update()
    {
        time_ += Time.deltaTime;
        float f = duration_ > 0f ? Mathf.Clamp01(time_ / duration_) : 1f;
        UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
        if (w != null) w.alpha = Mathf.Lerp(from_, to_, f);
        if (f >= 1f) enabled = false;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = NGUITools.Existing<TweenAlpha>(go) ?? go.AddComponent<TweenAlpha>();
        UIWidget w = NGUITools.Existing<UIWidget>(go);
        t.from_ = w != null ? w.alpha : 1f;
        t.to_ = alpha;
        t.duration_ = duration;
        t.time_ = 0f;
        t.enabled = true;
        return t;
    }
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
}

public class TweenScale : MonoBehaviour { }
