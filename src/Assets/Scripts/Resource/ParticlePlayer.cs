/*
 * Plays a particle or animation effect loaded from Resources under an NGUI parent. PlayAtQueue
 * forces a given render queue, while PlayAtDepth adds a helper UITexture at the given depth so the
 * particles can copy the render queue of the draw call NGUI builds for it; effects without a
 * particle system fall back to an Animation and set their panel's depth instead. Each Update
 * pushes that queue onto every particle material and destroys the object after autoDestroyTime
 * seconds of unstopped play. Stop, Play and Clear act on both the particle and animation paths.
 */
using UnityEngine;
using System.Collections;

public class ParticlePlayer : MonoBehaviour
{
    /// <summary>
    /// Setting this true makes Update skip its work, pausing the auto-destroy timer and render
    /// queue copying while the particles themselves keep playing.
    /// </summary>
    public bool IsStop { get { return bStop_;} set { bStop_ = value; } }
    public bool runOnlyOnce;
    public int renderQueue;
    public float autoDestroyTime = 5;
    static string GUI_PATH = "Particles/{0}/Effect/{1}";
    static string ADD_HELP_IMG = "Particles/particleHelper";
    ParticleSystem root_;
    ParticleSystem[] all_;
    UITexture texture_;
    UIPanel rootPanel_;
    bool bPlayed;
    int recordRenderQueue;
    Animation aniPlay_;
    bool bStop_;
    float time_;

    public static ParticlePlayer PlayAtQueue(GameObject parent, string name, int renderQueue)
    {
        // The name fills both placeholders, so "manpin" loads "Particles/manpin/Effect/manpin".
        string path = string.Format(GUI_PATH, name, name);
        GameObject par = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        ParticlePlayer ctr = par.GetComponent<ParticlePlayer>();
        if (ctr == null)
            ctr = par.AddComponent("ParticlePlayer") as ParticlePlayer;
        ctr.renderQueue = renderQueue;
        ctr.Init();
        return ctr;
    }
    public static ParticlePlayer PlayAtDepth(GameObject parent, string name, int depth)
    {
        string path = string.Format(GUI_PATH, name, name);
        GameObject par = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        ParticlePlayer ctr = par.GetComponent<ParticlePlayer>();
        if (ctr == null)
        {   
            GameObject childTarget;

            // When the prefab root has no ParticleSystem but a child does, the component goes on
            // that child, so Init(depth) finds a ParticleSystem on its own object and takes the
            // particle path.
            if(par.GetComponent<ParticleSystem>() == null && par.GetComponentInChildren<ParticleSystem>() != null)
                childTarget =  par.GetComponentInChildren<ParticleSystem>().gameObject;
            else
                childTarget = par;

            ctr = childTarget.AddComponent("ParticlePlayer") as ParticlePlayer;
        }
        ctr.Init(depth);

        return ctr;
    }
    public void Stop()
    {
        bStop_ = true;

        if (aniPlay_ != null)
        {
            aniPlay_.Stop();
            // Stop and Clear hide the animation's children; Play reactivates them before
            // restarting the clip.
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.active = false;
            }
        }

        if (root_ == null)
            return;
        foreach (ParticleSystem p in all_)
        {
            p.Stop();
        }
    }
    public void Clear()
    {
        bStop_ = true;

        if (aniPlay_ != null)
        {
            aniPlay_.Stop();
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.active = false;
            }
        }

        // With no particle system, as in animation mode, Clear returns here, so only particle
        // effects are destroyed.
        if (root_ == null)
            return;
        foreach (ParticleSystem p in all_)
        {
            p.Clear();
        }
        Destroy();
    }
    public void Play()
    {
        bStop_ = false;

        if (aniPlay_ != null)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.active = true;
            }
            aniPlay_.Play();
            // After one full clip length, LoopAni switches to the first looping animation state it
            // finds.
            StartCoroutine(LoopAni(aniPlay_.clip.length));
        }

        if (root_ == null)
            return;
        foreach (ParticleSystem p in all_)
        {
            p.Play();
        }
    }

    System.Collections.IEnumerator LoopAni(float dt)
    {
        yield return new WaitForSeconds(dt);
        string name = string.Empty;
        foreach (AnimationState ani in aniPlay_.animation)
        {
            if (ani.wrapMode == WrapMode.Loop)
            {
                name = ani.name;
                break;
            }
        }

        if(!string.IsNullOrEmpty(name))
        {
            aniPlay_.Play(name);
        }
    }

    public void SetLocalPosition(Vector3 lc)
    { 
        this.transform.localPosition = lc;
    }
    void Init(int depth)
    {
        if (this.GetComponent<ParticleSystem>() != null)
        {
            // The helper texture gives NGUI something to draw at this depth; Update later reads
            // the render queue of its draw call.
            this.texture_ = this.gameObject.AddComponent("UITexture") as UITexture;
            this.texture_.mainTexture = (Texture2D)Resources.Load(ADD_HELP_IMG, typeof(Texture2D));
            this.texture_.depth = depth;

            all_ = this.GetComponentsInChildren<ParticleSystem>();
            this.rootPanel_ = NGUITools.FindInParents<UIPanel>(this.gameObject);
            foreach (ParticleSystem p in all_)
            {
                UIWidget widget = p.gameObject.AddComponent("UIWidget") as UIWidget; 
            }
            root_ = this.GetComponentInChildren<ParticleSystem>();
            // Stop(true) halts the root and its children so nothing emits until Start calls Play.
            root_.Stop(true);
        }
        else
        {
            aniPlay_ = this.GetComponentInChildren<Animation>();
            if (aniPlay_ != null)
            {
                // Animation effects are layered by setting the depth of the nearest parent UIPanel
                // instead.
                this.GetComponentInParent<UIPanel>().depth = depth;
            }
        }
    }
    void Init()
    {
        all_ = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in all_)
        {
            UIWidget widget = p.gameObject.AddComponent("UIWidget") as UIWidget;
        }
        root_ = this.GetComponentInChildren<ParticleSystem>();
        // Init expects at least one ParticleSystem under the object; root_ is the first one found.
        root_.Stop(true);
    }
    void Start()
    {
        // Update runs once before Play so the render queue is on the materials before the first
        // particles emit.
        Update();
        Play();
    }
    void Destroy()
    {
        GameObject.DestroyImmediate(this.gameObject);
    }
    void Update()
    {
        if (bStop_)
            return;
        time_ += Time.deltaTime;
        // time_ grows only while not stopped, so autoDestroyTime counts playing seconds; with 5,
        // the object is destroyed on the first frame after five seconds of play.
        if (time_ > autoDestroyTime)
        {
            Destroy();
            return;
        }
        if (root_ == null)
            return;
        if (texture_ != null && texture_.drawCall)
        {
            renderQueue = texture_.drawCall.finalRenderQueue;
        }
        // If the texture has no draw call yet, the queue is looked up through the parent panel; a
        // nonzero queue from PlayAtQueue skips this.
        if (renderQueue == 0)
        {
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
                // In play mode .material gives each renderer its own material instance, marked
                // DontSave; in the editor the shared material is changed directly.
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
        if (runOnlyOnce && Application.isPlaying)
        {
            // Once disabled, Update stops running, so the auto-destroy timer no longer advances
            // either.
            this.enabled = false; 
        }
    }
}
