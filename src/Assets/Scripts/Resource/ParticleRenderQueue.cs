/*
 * Forces this object's particle renderer to a fixed render queue, 3000 by default, using a
 * per-instance material in play mode and the shared material in the editor, and lets the bRestart
 * flag play or stop the particle system whenever it changes.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ParticleRenderQueue : MonoBehaviour
{
    public bool runOnlyOnce;
    public int renderQueue = 3000; 

    // Use this for initialization
    void Start()
    {
        particleSystem.Stop();
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            if (renderer != null && renderer.material != null)
            {
                renderer.material.hideFlags = HideFlags.DontSave;
                renderer.material.renderQueue = renderQueue;
            }
        }
        else
        {
            if (renderer != null && renderer.sharedMaterial != null)
            {
                renderer.sharedMaterial.renderQueue = renderQueue;
            }
        }
        // Disabling here still lets the restart check below run on this last update.
        if (runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }

        if (bBackupRestart != bRestart)
        {
            bBackupRestart = bRestart;
            if (bRestart)
            {
                particleSystem.Play();
            }
            else
            {
                particleSystem.Stop();
            }
        }
    }

    public bool bRestart;
    bool bBackupRestart;
}
