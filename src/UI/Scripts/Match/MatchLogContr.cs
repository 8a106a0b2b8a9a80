/*
 * Rebuilds a scrolling list of text log rows from a JSON array each time Load is called, and shows
 * a placeholder when there are none.
 */
using UnityEngine;
using MiniJson;

public class MatchLogContr : MonoBehaviour
{
    public UIScrollView scrollView;

    /*
     * 当前数量比较少
     */
    public UITable table;

    public GameObject logUnitObj;
    public GameObject noLogObj;

    private JsonValue logJson_;
    private System.Collections.Generic.List<GameObject> logObjs_ = new System.Collections.Generic.List<GameObject>();

    public void Load(JsonValue json)
    {
        logJson_ = json;
        Init();
    }

    private void Init()
    {
        // Rows from an earlier Load are destroyed first so that repeated loads don't stack.
        foreach (GameObject o in logObjs_) DestroyImmediate(o);
        logObjs_.Clear();
        //添加数据
        if (logJson_ == null || logJson_.IsNull() || logJson_.GetLength() <= 0)
        {
            noLogObj.SetActive(true);
            return;
        }
        else
        {
            noLogObj.SetActive(false);
        }

        for (int i = 0; i < logJson_.GetLength(); i++)
        {
            // Each row clones logUnitObj under the table, and its UILabel shows the array element
            // as a string.
            GameObject obj = NGUITools.AddChild(table.gameObject, logUnitObj);
            obj.name = "unit_" + i;
            logObjs_.Add(obj);

            //设置文字
            UILabel lb = obj.GetComponent<UILabel>();
            lb.text = logJson_.Get(i).GetString();

            obj.SetActive(true);
        }

        //更新列表
        table.Reposition();
        // Runs after all rows are added and laid out, returning the scroll view to its start.
        scrollView.ResetPosition();
    }
}
