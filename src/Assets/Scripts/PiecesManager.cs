/*
 * Loads the GameConfigPieces JSON config in Awake, keeps its named sections in fields, and
 * overwrites the static coin and exam arrays with int arrays read from the link, root and exam
 * sections. The array initializers are only defaults, used until that happens. GetExamPassNum and
 * GetExamGross then index the exam arrays by a 1-based chapter.
 */
using UnityEngine;
using MiniJson;

public class PiecesManager : MonoBehaviour {
	
	private static PiecesManager instance_ = null;
	private static string CONFIG_PATH = "GameConfigPieces";
	
	private JsonValue root_Json;
	private JsonValue gui_Json_;
	private JsonValue ballute_Json_;
	private JsonValue mole_Json_;
	private JsonValue flyBird_Json_;
	private JsonValue link_Json_;
	private JsonValue exam_Json_;
	
	public static int[] linkPromptCostCoinArray = {30, 90};
	
	public static int[] signInCoinArray = {20, 30, 50, 80, 120, 170, 250};
	
	public static int[] examPassNumArray = {6, 6};
	public static int[] examGrossArray = {10, 10};
	
	/// <summary>
	/// Order matters: InitConfig fills the section fields that Load and LoadExam read, so calling
	/// those first would dereference null sections.
	/// </summary>
	void Awake() {
		instance_ = this;
		InitConfig();
		Load();
		LoadExam();
	}
	
	public static PiecesManager GetInstance(){
		return instance_;
	}
	
	public void InitConfig(){
		Debug.Log("[PiecesManager] Load ------------------------------------");
		JsonValue jsonValue = HTUtility.LoadJsonConfig(CONFIG_PATH);
		root_Json = jsonValue.Get("root");
		gui_Json_ = jsonValue.Get("gui");
		ballute_Json_ = jsonValue.Get("ballute");
		mole_Json_ = jsonValue.Get("mole");
		flyBird_Json_ = jsonValue.Get("flyBird");
		link_Json_ = jsonValue.Get("link");
		exam_Json_ = jsonValue.Get("exam");
	}
	
	public void Load(){
		
		MyMathf.ParseJsonIntArray(out linkPromptCostCoinArray, link_Json_.Get("linkPromptCostCoinArray"));
		
		MyMathf.ParseJsonIntArray(out signInCoinArray, root_Json.Get("signInCoins"));
	}
	
	public void LoadExam(){
		MyMathf.ParseJsonIntArray(out examPassNumArray, exam_Json_.Get("pass"));
		MyMathf.ParseJsonIntArray(out examGrossArray, exam_Json_.Get("gross"));
	}
	
	/// <summary>
	/// Gets the exam pass number.获得通过数
	/// </summary>
	/// <returns>
	/// The exam pass number.
	/// </returns>
	/// <param name='chapter'>
	/// Chapter.
	/// </param>
	public static int GetExamPassNum(int chapter){
		// chapter is 1-based and must run from 1 to the array length: chapter 1 reads index 0, and
		// with the two-entry defaults chapter 3 is out of range.
		return examPassNumArray[chapter-1];
	}
	
	/// <summary>
	/// Gets the exam gross.得到总题数
	/// </summary>
	/// <returns>
	/// The exam gross.
	/// </returns>
	/// <param name='chapter'>
	/// Chapter.
	/// </param>
	public static int GetExamGross(int chapter){
		return examGrossArray[chapter-1];
	}
}
