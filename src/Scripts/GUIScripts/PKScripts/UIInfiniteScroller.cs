using UnityEngine;
using System.Collections.Generic;

// List widget of the rank panels: one clone of `item` per row, filled by onAddItemEventHandler.
public class UIInfiniteScroller : MonoBehaviour
{
	public delegate void OnItemHandler(GameObject item, int index);

	public GameObject item;
	public int total;
	public OnItemHandler onAddItemEventHandler;

	List<GameObject> items_ = new List<GameObject>();

	public void Clear()
	{
		foreach (GameObject o in items_) DestroyImmediate(o);
		items_.Clear();
	}

	public void Reposition()
	{
		Clear();
		for (int i = 0; i < total; i++) {
			GameObject o = NGUITools.AddChild(gameObject, item);
			o.name = "item_" + i;
			o.SetActive(true);
			items_.Add(o);
			if (onAddItemEventHandler != null) onAddItemEventHandler(o, i);
		}
	}
}
