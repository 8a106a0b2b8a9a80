using UnityEngine;

using System.Collections;

class NonCachingLoadExample : MonoBehaviour
{
    public string BundleURL;
    public string AssetName;

    IEnumerator Start()
    {
        using (WWW www = new WWW(BundleURL))
        {
            yield return www;
            if (www.error != null)
            {
                throw new System.Exception("WWW download had an error:" + www.error);
            }
            // Unloading with false keeps the instantiated objects alive while freeing the bundle
            // data.
            AssetBundle bundle = www.assetBundle;
            // An empty AssetName means the bundle's main asset is instantiated.
            if (AssetName == "")
                Instantiate(bundle.mainAsset);
            else
                Instantiate(bundle.Load(AssetName));
            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);
        } // memory is freed from the web stream (www.Dispose() gets called implicitly)
    }
}
