/*
 * Reposition adds only the rows from the current row count up to total, calling the handler once
 * per new row. Raising total and repositioning therefore adds just the new rows, while lowering it
 * removes none. Clear destroys every row, so the next Reposition starts again at index 0.
 */
using UnityEngine;
using System.Collections.Generic;

// Scrolling list: makes one row per index from its row template and lets the owner fill it.
public class UIInfiniteScroller : MonoBehaviour
{
    public delegate void OnItemHandler(GameObject itemObj, int index);
    public OnItemHandler onAddItemEventHandler;
    public int total;
    public GameObject itemTemplate;

    private List<GameObject> items_ = new List<GameObject>();

    void Awake()
    {
        // Hides the template so that only its clones are shown.
        itemTemplate.SetActive(false);
    }

    public void Reposition()
    {
        for (int i = items_.Count; i < total; i++)
        {
            GameObject item = NGUITools.AddChild(gameObject, itemTemplate);
            item.name = "item" + i;
            item.SetActive(true);
            items_.Add(item);
            // Called without a null check, so the handler must be set before any rows are added.
            onAddItemEventHandler(item, i);
        }
    }

    public void Clear()
    {
        foreach (GameObject item in items_)
        {
            Destroy(item);
        }
        items_.Clear();
    }
}
