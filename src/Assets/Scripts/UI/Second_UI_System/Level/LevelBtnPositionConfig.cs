//每个进度控件的位置配置
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class LevelBtnPositionConfig : MonoBehaviour{


	//存储策划要设置的每个控件的矢量坐标数据，按章节依次存储，每个数组都是该章节每个NormalStoryConfig的位置坐标
	private Dictionary<string,List<string>> positionsListDic_=new Dictionary<string,List<string>>();

	/// <summary>
	/// Copies every key of the JSON object into a list of its string elements. For example,
	/// {"1":["10,20","30,40"]} gives key "1" with two entries.
	/// </summary>
	public void Init(JsonValue json)
	{
		//给实体类赋值
		//获取多个NormalConfig节点
		int keysLength=json.GetLength();
		int childLength;
		string[] keys=json.GetKeys();
		for(int i=0;i<keysLength;++i)
		{
			JsonValue childObj=json.Get(keys[i]);
			List<string> temList=new List<string>();
			childLength=childObj.GetLength();
			for(int j=0;j<childLength;++j)
			{
				string temPos=childObj.Get(j).GetString();
				temList.Add(temPos);
			}
			// Dictionary.Add throws on a key already present, for example when Init runs twice on
			// the same data.
			positionsListDic_.Add(keys[i],temList);
		}
	}

	public Dictionary<string,List<string>> PositionsListDic
	{
		get{
			return positionsListDic_;
		}
	}
}
