/*
 * Runs a tabbed task window in which titles and objs are parallel arrays: the button at index i
 * selects page i. Clicking a title restyles every tab and shows only the matching page. Awake
 * wires the clicks and opens tab 0.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class TaskPanel : MonoBehaviour
{
    public GameObject[] titles;
    //页签
    public GameObject[] objs;
    //当前标签index
    int curIndex_ = 0;
    //ui组件
    UIComponent uicomponent_;


    static string GUI_PATH = "Task/TaskPanel";

    /// <summary>
    /// Instantiates the prefab at Task/TaskPanel from Resources and returns its TaskPanel
    /// component.
    /// </summary>
    public static TaskPanel Create()
    {
        GameObject panel = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        TaskPanel com = panel.GetComponent<TaskPanel>();

        return com;
    }

    void Awake()
    {
        uicomponent_ = GetComponent<UIComponent>();
        foreach (GameObject title in titles)
        {
            UIEventListener.Get(title).onClick = OnClicked;
        }

        ChgIndex(curIndex_);
    }

    public void ChgIndex(int index)
    {
        curIndex_ = index;
        ChgTitle(index);
        ChgObjs(index);
    }

    /// <summary>
    /// Takes the index of the clicked title. A click from an object not in titles falls back to tab
    /// 0.
    /// </summary>
    void OnClicked(GameObject go)
    {
        int index = 0;
        for (int i = 0; i < titles.Length; i++)
        {
            index = go == titles[i] ? i : index;
        }
        ChgIndex(index);
    }

    /// <summary>
    /// The selected tab gets sprite btn_tabe1 and a white label. The others get btn_tabe2 and a
    /// label colored RGB FE DC 91.
    /// </summary>
    void ChgTitle(int index)
    {
        for (int i = 0; i < titles.Length; i++)
        {
            GameObject title = titles[i];
            if (i == index)
            {
                UIButton bt = title.GetComponent<UIButton>();
                bt.SetState(UIButtonColor.State.Normal, true);
                bt.normalSprite = "btn_tabe1";
                bt.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                UIButton bt = title.GetComponent<UIButton>();
                bt.SetState(UIButtonColor.State.Normal, true);
                bt.normalSprite = "btn_tabe2";
                bt.transform.Find("Label").GetComponent<UILabel>().color = new Color(0xfe / 255f, 0xdc / 255f, 0x91 / 255f, 1);
            }
        }
    }

    /// <summary>
    /// Activates only the page at index and hides every other page, so no page is visible when
    /// index is outside objs.
    /// </summary>
    void ChgObjs(int index)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject page = objs[i];
            if (i == index)
            {
                page.SetActive(true);
            }
            else
            {
                page.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Closing is delegated entirely to UIComponent.End.
    /// </summary>
    void OnClose()
    {
        uicomponent_.End();
    }
}
