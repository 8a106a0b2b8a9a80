/*
 * Instantiates the loading mask prefab from Resources and closes it by ending its UIComponent,
 * which RequireComponent guarantees is present.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class LoadingMaskLayerCtrler : MonoBehaviour {
    private static string GUI_PATH = "GUI/LoadingMaskLayer";

    public static LoadingMaskLayerCtrler Create() {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<LoadingMaskLayerCtrler>();
    }

    public void Close() {
        gameObject.GetComponent<UIComponent>().End();
    }
}
