/*
 * Keeps the particles under this object drawn at an NGUI depth: a required UITexture showing a
 * helper image is set to that depth, and each update copies the render queue of its draw call onto
 * every child particle material. Awake caches the particle systems and makes sure each has a
 * UIWidget, Start rescales particle sizes for the screen in play mode, and the inspector flags
 * bRestart and bReset replay the effect or reapply the depth.
 */
using UnityEngine;
[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class ParticleRenderDepth : MonoBehaviour
{
    public bool runOnlyOnce = true;
    public bool bReset= true;
    public int depth = 10;

    public bool bRestart;
    bool bBackupRestart;
    static string ADD_HELP_IMG = "Particles/particleHelper";
    int renderQueue;

    ParticleSystem root_;
    ParticleSystem[] all_;
    UIWidget[] widgets_;
    UITexture texture_;
    UIPanel rootPanel_;
    float[] parSizeList_;
    int updateCount_;

	// Use this for initialization
	void Awake ()
    {
        texture_ = gameObject.GetComponent<UITexture>();
        texture_.mainTexture = (Texture2D)Resources.Load(ADD_HELP_IMG, typeof(Texture2D));
        all_ = this.GetComponentsInChildren<ParticleSystem>();
        root_ = this.GetComponentInChildren<ParticleSystem>();
        int count = 0;
        widgets_ = new UIWidget[all_.Length];
        parSizeList_ = new float[all_.Length];
        foreach (ParticleSystem p in all_)
        {
            // Original start sizes are stored before Start rescales them.
            parSizeList_[count] = p.startSize;

            UIWidget widget = p.gameObject.GetComponent<UIWidget>();

            if (widget == null)
            {
                widget = p.gameObject.AddComponent("UIWidget") as UIWidget;
            }

            widgets_[count] = widget;

            ++count;
        }
        rootPanel_ = NGUITools.FindInParents<UIPanel>(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        if (Application.isPlaying)
        {

            foreach (ParticleSystem p in all_)
            {
                // The factor reduces to StdRatio divided by screenRation; if those were 1.5 and
                // 1.2, sizes would grow by 1.25.
                p.startSize = p.startSize * (1f + (AdjustScreen.StdRatio - AdjustScreen.screenRation) / AdjustScreen.screenRation);
            }
        }
        root_.Stop(true);
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // bBackupRestart remembers the last seen bRestart, so Play or Stop fires only when the
        // flag changes; a restart also sets bReset.
        if (bBackupRestart != bRestart)
        {
            bBackupRestart = bRestart;
            if (bRestart)
            {
                bReset = true; 
                root_.Play(true);
            }else
            {
                root_.Stop(true);
            }
        }
        if (bReset)
        {
            // Clearing renderQueue forces it to be read again from the draw call at the new depth,
            // and the update count starts over.
            renderQueue = 0;

            texture_.depth = depth;
            foreach (UIWidget widget in widgets_)
            {
                widget.depth = depth;
            }
            bReset = false;
            updateCount_ = 0;
        }
        ++updateCount_;

        if (texture_ != null && texture_.drawCall)
        {
            renderQueue = texture_.drawCall.finalRenderQueue;
        }
        if (renderQueue == 0)
        {
            if (rootPanel_ == null)
                rootPanel_ = NGUITools.FindInParents<UIPanel>(this.gameObject);
            UIDrawCall d = rootPanel_.FindDrawCall(texture_);
            if (d != null)
            {
                renderQueue = d.finalRenderQueue;
            }
        }
        foreach (ParticleSystem p in all_)
        {
            if (Application.isPlaying)
            {
                if (p.renderer != null && p.renderer.material != null)
                {
                    p.renderer.material.hideFlags = HideFlags.DontSave;
                    p.renderer.material.renderQueue = renderQueue;
                }
            }
            else
            {
                if (p.renderer != null && p.renderer.sharedMaterial != null)
                {
                    p.renderer.sharedMaterial.renderQueue = renderQueue;
                }
            }

        }
        // With runOnlyOnce the component keeps working for five updates after the last reset, then
        // disables itself in play mode.
        if (updateCount_ >= 5 && runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }
    }

    // the materials cloned above (DontSave) go with the effect
    void OnDestroy()
    {
        if (!Application.isPlaying) return;
        foreach (ParticleSystem p in all_)
        {
            if (p != null && p.renderer != null) Destroy(p.renderer.material);
        }
    }
}
