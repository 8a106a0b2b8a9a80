using UnityEngine;

public class TestLoadImage : MonoBehaviour
{
	public string AssetName;

	public void LoadImage(AssetBundle bundle)
	{
		// The 4x4 size is only a placeholder. LoadImage resizes the texture to the decoded image.
		Texture2D tex = new Texture2D(4, 4);
		// The asset must be a TextAsset holding encoded image bytes.
		tex.LoadImage((bundle.Load(AssetName) as TextAsset).bytes);
		renderer.material.mainTexture = tex;
		Debug.Log("tex height is " + tex.height);
		// Unload the AssetBundles compressed contents to conserve memory
		bundle.Unload(false);
	}
}
