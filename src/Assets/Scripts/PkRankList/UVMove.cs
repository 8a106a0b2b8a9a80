/*
 * Scrolls a UITexture's material by setting its texture offset to elapsed time times vc, wrapped
 * per axis; vc of (0.5, 0) at 3 s gives an offset of (0.5, 0).
 */
using UnityEngine;

// 用vc的X、Y控制UV流动方向
public class UVMove : MonoBehaviour {
    public Vector2 vc;

    private UITexture uiTex_;
    private Material mat_;
    private float time_ = 0;
    private Vector2 vc_;

    void Awake() {
        uiTex_ = this.GetComponent<UITexture>();
        mat_ = uiTex_.material;
    }
    void Start() {
    }

    void Update() {
        if (uiTex_ != null && uiTex_.drawCall) {
            mat_ = uiTex_.drawCall.dynamicMaterial;
        }
        time_ += Time.deltaTime;
        // Negative speeds give remainders in (-1, 0], which tile the same way.
        vc_ = new Vector2((time_ * vc.x) % 1, (time_ * vc.y) % 1);
        if (mat_ != null) {
            mat_.mainTextureOffset = vc_;

        }
    }

}
