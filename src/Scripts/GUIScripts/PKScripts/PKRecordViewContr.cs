/*
 * Rebuilds the PK history list from a reply JSON. Init reads the record array and the revenge
 * cost. SetUnits removes the previous rows, clones the template unit under the grid once per
 * record, and passes each clone its record and the shared cost. Finally it lays out the grid and
 * resets the scroll position.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// PK记录 视图控制器.
/// </summary>
public class PKRecordViewContr : MonoBehaviour {
	private const string UNIT_NAME = "unit_";
	
	public UIScrollView scrollView;
	
	public UIGrid grid;
	
	public PKRecordUnitContr contentsUnit;
	
	private int revengeCoin_;
	
	private List<GameObject> unitsObjList = new List<GameObject>();//放置unit的list
	
	/// <summary>
	/// 初始化.
	/// </summary>
	/// <param name='json'>
	/// Json.
	/// </param>
	public void Init(MiniJson.JsonValue json) {
		
		MiniJson.JsonValue ptLogJson = json.Get("ptLogList");
		this.revengeCoin_ = json.Get("revengeCoin").GetInt();
		this.SetUnits(ptLogJson);
	}
	
	public void SetUnits(MiniJson.JsonValue json) {
		
		// DestroyImmediate, rather than Destroy, removes old rows within this call, so
		// grid.Reposition below doesn't lay out rows that are about to disappear.
		foreach(GameObject unitObj in unitsObjList) {
			GameObject.DestroyImmediate(unitObj);
		}
		unitsObjList.Clear();
		
		for(int i = 0;i<json.GetLength() ;i++) {
			GameObject unitObj = NGUITools.AddChild(grid.gameObject, contentsUnit.gameObject);
			// Clones are named unit_0, unit_1 and so on, in record order.
			unitObj.name = UNIT_NAME + i;
			unitsObjList.Add(unitObj);
			PKRecordUnitContr unitContr = unitObj.GetComponent<PKRecordUnitContr>();
			unitObj.SetActive(true);
            
			unitContr.SetInfo(json.Get(i),this.revengeCoin_);
		}
		grid.Reposition();
		grid.ConstrainWithinPanel();
		
		scrollView.ResetPosition();
	}
	
}
