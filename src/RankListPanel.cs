/*
 * Shows one game type's rank list. Create builds the panel and keeps the type; SetLeagueList must
 * be called afterwards to fill it, cloning a hidden template row per entry and filling the
 * player's own row only when the manager has a rank for that type.
 */
using UnityEngine;

// Dekaron rank list of one game type: RankDataManager's list keyed by the type's name, and the player's own row.
[RequireComponent(typeof(UIComponent))]
public class RankListPanel : MonoBehaviour
{
	private const string PANEL_PATH = "GUI/RankListPanel";

	public UITable table;
	public GameObject info;
	public PKRanklistInfoContr myInfo;
	public UIButton closeBtn;

	private GameType gameType_;

	public static RankListPanel Create(GameType type)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		RankListPanel panel = obj.GetComponent<RankListPanel>();
		panel.gameType_ = type;
		EventDelegate.Add(panel.closeBtn.onClick, panel.GetComponent<UIComponent>().End);
		return panel;
	}

	public void SetLeagueList()
	{
		// The template is hidden so it never shows as a row itself; SetInfo activates each clone
		// and myInfo.
		info.SetActive(false);
		foreach (RankDataConfig item in RankDataManager.Instance().GetRankListForKey(gameType_.ToString()))
		{
			GameObject obj = NGUITools.AddChild(table.gameObject, info);
			obj.name = item.Rank.ToString();
			SetInfo(obj.GetComponent<PKRanklistInfoContr>(), item);
		}
		RankDataConfig mine = RankDataManager.Instance().GetPlayerRankForKey(gameType_.ToString());
		if (mine != null)
		{
			SetInfo(myInfo, mine);
		}
		table.Reposition();
	}

	private void SetInfo(PKRanklistInfoContr infoContr, RankDataConfig item)
	{
		infoContr.gameObject.SetActive(true);
		infoContr.Ranking = item.Rank.ToString();
		infoContr.Name = item.NickName;
		infoContr.WinTotal = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_score.ToString()) + item.RankBy;
		// Chapter arrives as a string and is parsed to pick the head sprite; a non-numeric value
		// throws FormatException.
		infoContr.HeadSprite = ExperienceTitleManager.Instance().GetConfigForId(int.Parse(item.Chapter)).Head;
	}
}
