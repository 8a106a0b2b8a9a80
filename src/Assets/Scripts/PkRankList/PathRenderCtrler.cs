/*
 * Animates a shader property on a UITexture: each frame "_Ctrler" ramps from 0 toward 1 over one
 * second and then wraps, e.g. 0.9 plus 0.2 gives 0.1.
 */
using UnityEngine;

// 控制特效
public class PathRenderCtrler : MonoBehaviour {

    private UITexture uiTex_;
    private Material mat_;
    private float alpha_;

    void Awake() {
        uiTex_ = this.GetComponent<UITexture>();
        mat_ = uiTex_.material;
    }
    void Start() {
    }

    void Update() {
        if (uiTex_ != null && uiTex_.drawCall) {
            // Prefers the draw call's dynamic material, the one actually rendered.
            mat_ = uiTex_.drawCall.dynamicMaterial;
        }
        alpha_ += Time.deltaTime;
        alpha_ %= 1;
        mat_.SetFloat("_Ctrler", alpha_);
    }
}
