/*
 * Keeps a fixed list of equipment names and returns one at random. The component stores itself as
 * the static instance in Awake, so GetInstance returns null until then.
 */
using UnityEngine;

public class MoleFactory : MonoBehaviour{
	
	public string[] moleEquipmentName = new string[]{"bianbian",
													 "blueglasses",
													 "chuangketie",
													 "guan",
													 "hudiejie",
													 "jiandan",
													 "jiguan",
													 "sangenmao", 
													 "wangfengyanjing"};

	
	public MoleFactory (){
	}
	
	private static MoleFactory instance_ = null;

	public static MoleFactory GetInstance()
	{
		return instance_;
	}
	
	void Awake()
	{
		instance_ = this;
	}

	public string GetRandomEquipmentType()
	{
		// The int overload of Random.Range excludes the max, so index is 0 to Length-1. An empty
		// array would make the indexing throw.
		int index = UnityEngine.Random.Range(0,moleEquipmentName.Length);
		return moleEquipmentName[index];
	}
	
}
