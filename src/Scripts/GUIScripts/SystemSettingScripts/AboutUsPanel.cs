/*
 * About panel. Create instantiates it and Init wires the OK button to close the panel, writes the
 * version label, and picks which disclaimer to show.
 */
using UnityEngine;

public class AboutUsPanel : MonoBehaviour
{
	private const string PANEL_PATH = "GUI/AboutUsPanel";
	
	/// <summary>
	/// 版本号.
	/// </summary>
	public UILabel versionLb;
	
	public GameObject dis;//免责申明
	
	public GameObject smsDis;//短信包免责申明
	
	/// <summary>
	/// 回到系统设置.
	/// </summary>
	public UIButton okBtn;
	
	/// <summary>
	/// UIComponent.
	/// </summary>
	private UIComponent component_;
	
	/// <summary>
	/// The version format.
	/// </summary>
	private string VERSION_FORMAT = "v{0}.{1}{2}b{3}";
	
	public static AboutUsPanel Create ()
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (PANEL_PATH));
		AboutUsPanel panel = obj.GetComponent <AboutUsPanel> ();
		panel.Init ();
		
		return panel;
	}
	
	private void Init ()
	{
		component_ = GetComponent<UIComponent>();
		
		EventDelegate.Add (okBtn.onClick,component_.End);
		//显示版本号
		VersionInfo ();
		
		//是否是短信包设置
		SetDisclaimer();
	}
	
	/// <summary>
	/// Versions the info.
	/// </summary>
	private void VersionInfo ()
	{
		Debug.Log("System.DateTime.Now.Ticks is " + System.DateTime.Now.Ticks);
		MiniJson.JsonValue json = HTUtility.LoadJsonConfig("BuildInfo");
		
		// The "ticks" value in the BuildInfo config is read as a DateTime; only its month and day
		// are used.
		System.DateTime aDay = new System.DateTime(json.Get("ticks").GetLong());
		
		// The month and day are written without zero padding. The displayed build number is the
		// stored one plus one, so a buildNum of 41 ends in "b42".
		string versionStr = string.Format(VERSION_FORMAT, "1.3.3", aDay.Month, aDay.Day, json.Get("buildNum").GetInt()+1);
		
		versionLb.text = versionStr;
	}
	
	/// <summary>
	/// Sets the disclaimer.
	/// </summary>
	private void SetDisclaimer()
	{
		// Exactly one of the two disclaimers is active, depending on whether the build is an SMS
		// build.
		bool isSms = BuildSDKType.Instance().IsSMS;
		smsDis.SetActive(isSms);
		dis.SetActive(!isSms);
	}
}
