/*
 * Scrolls a UITexture's material vertically by raising its texture offset by speed units per
 * second, starting from offset. Setting bStop freezes the scroll.
 */
using UnityEngine;

public class CloudMaterialMove : MonoBehaviour {

	public float	speed = 0.5f;
	public float    offset = 0.5f;
	public bool     bStop = false;

	private UITexture 		texture_ 	= null;
	private Material 		mat_ 		= null;

	private float			y			= 0.0f;

	// Use this for initialization
	void Awake () {
		y 			= offset;
		texture_ 	= GetComponent<UITexture>();
		mat_ 		= texture_.material;
	}	


	// Update is called once per frame
	void Update () {
		if (bStop) return;
		// Uses the draw call's dynamic material when one exists, and otherwise keeps the material
		// cached in Awake.
		if (texture_ != null && texture_.drawCall) {
			mat_ = texture_.drawCall.dynamicMaterial;
		}

		y += Time.deltaTime * speed;		

		if (mat_ != null) {
			mat_.mainTextureOffset		= new Vector2(0 , y);		
		}
	}
}
