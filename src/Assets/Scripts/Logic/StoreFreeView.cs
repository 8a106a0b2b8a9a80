using MiniJson;
using UnityEngine;

// The store's free coin draw: its item shows the draw button, or the cooldown the server sent.
public class StoreFreeView : MonoBehaviour
{
    public StoreFreeItem item;

    void Awake()
    {
        // Set in Awake so the item has its parent before Start's SetInfo and any server reply.
        item.parContr = this;
    }

    void Start()
    {
        item.SetInfo("cover");
    }

    public void SetItemInfo(JsonValue times)
    {
        // remainTimes is the cooldown in seconds that SetTime formats.
        item.SecondTime = times.GetInt();
    }
}
