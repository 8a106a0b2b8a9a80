/*
 * Fills the UILabel on its own object once, in Awake, with a player field chosen by type. The
 * field is the name, chapter title, PK level, PK level name, crown count or match-up count. The
 * static setters can also fill any label directly.
 */
using UnityEngine;

/*
	用来进行名字等级处理的辅助类
 */
public class NameHelper : MonoBehaviour {

	public NameHelperType type = NameHelperType.Name ;

	// Use this for initialization
	void Awake () {
		UILabel lb = GetComponent<UILabel>();
		switch(type) {
		case NameHelperType.Name :
			SetName(lb);
			break;

		case NameHelperType.Level :
			SetLevel(lb);
			break;
			
		case NameHelperType.PKLevel :
			SetPKLevel(lb);
			break;
		case NameHelperType.PKLevelName :
			SetPKLevelName(lb);
			break;
		case NameHelperType.PKCrownNum :
			SetPKCrownNum(lb);
			break;
		case NameHelperType.MatchUpNum :
			SetMatchUpNum(lb);
			break;
		default :
			break;
		}
	}

	//本地读取
	public static void SetName(UILabel uiLb) {
		uiLb.text = PlayerInfo.GetInstance().Name;
	}

	public static void SetLevel(UILabel uiLb) {

		// The title comes from the config for the player's current chapter id.
		uiLb.text = ExperienceTitleManager.Instance().GetConfigForLevel(PlayerInfo.GetInstance().CurChapterId).Title;
	}
	public static void SetPKLevel(UILabel uiLb) {

		uiLb.text = "" + PlayerInfo.GetInstance().PkLevel;
	}
	public static void SetPKLevelName(UILabel uiLb) {
		uiLb.text = PlayerInfo.GetInstance().PkLevelName;
	}
	public static void SetPKCrownNum(UILabel uiLb) {
		uiLb.text = "" + PlayerInfo.GetInstance().PkCrownNum;
	}

	public static void SetMatchUpNum(UILabel uiLb) {
		// Shows the count over a fixed 10; for example, 3 becomes "3/10".
		uiLb.text = PlayerInfo.GetInstance().MatchUpNum + "/10";
	}

	public enum NameHelperType {
		Name,
		Level,
		PKLevel  ,
		PKLevelName ,
		PKCrownNum,
		MatchUpNum
	}
}
