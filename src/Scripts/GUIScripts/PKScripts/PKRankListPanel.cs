/*
 * Shows the PK leaderboard as either a total or a weekly ranking, each in its own infinite
 * scroller with a separate row for the player's own standing. Create instantiates the prefab, sets
 * the mode to Total and runs Init. Init wires each scroller's per-row callback and asks
 * RankDataManager for data: on success SetPKRanklistItem sizes both lists, fills both own-rank
 * rows and shows the active list, and on failure FailSend returns to the previous root. As
 * scrollers fill recycled rows, each list keeps a gpId-to-row map so a head texture that arrives
 * later lands on the row still showing that player. Downloaded textures are cached in headMap_ and
 * shared by both lists.
 */
using UnityEngine;
using System.Collections.Generic;
public class PKRankListPanel : MonoBehaviour
{
	
	private const string PANEL_PATH = "PK/PKRankListPanel";
	
	/// <summary>
	/// Current mode. RefreshRankList uses it to choose which list is visible, and
	/// FindSetRankUserHead uses it to choose which gpId map to search.
	/// </summary>
	private PKRanklistType pkRanklistType_;
	
	public UIInfiniteScroller totalInfinite;
	public UIInfiniteScroller weekInfinite;
	public PKRanklistInfoContr myInfoTotal;
	public PKRanklistInfoContr myInfoWeek;
	public TitleTextPair titleName;
	public TitleTextPair titleSecond;
	public UIButton leftBtn;
	public UIButton rightBtn;
	public UILabel refreshTipLb;

	public static PKRankListPanel Create ()
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (PANEL_PATH));
		PKRankListPanel panel = obj.GetComponent <PKRankListPanel> ();
		// Set before Init on purpose: Init's OnLeftBtnClick sees Total, paints the button sprites
		// and returns early. List visibility is then left to SetPKRanklistItem once data arrives.
		panel.pkRanklistType_ = PKRanklistType.Total;
		panel.Init ();
		return panel;
	}
	
	private void Init ()
	{
		titleName.Refresh ();
		titleSecond.Refresh ();
	
		totalInfinite.onAddItemEventHandler = SetTotalRankItemInfo;
		weekInfinite.onAddItemEventHandler = SetWeekRankItemInfo;
		
		RankDataManager.Instance ().DataIsFull (SetPKRanklistItem,FailSend);
	
		OnLeftBtnClick ();

	}
	
	/// <summary>
	/// Only read in RefreshRankList, where it decides whether switching to the week list also
	/// repositions that scroller.
	/// </summary>
	bool weekRepBool = true;
	/// <summary>
	/// Called by weekInfinite for each row it fills or refills; index is the row's position in the
	/// week rank list. The stale-mapping removal below matters because rows are reused. Without it,
	/// a reused row would keep its old gpId key, and a late download for that player would
	/// overwrite the new player's head.
	/// </summary>
	void SetWeekRankItemInfo (GameObject itemObj, int index)
	{
		List<RankDataConfig> rankList = RankDataManager.Instance ().GetRankListForKey (PKRanklistType.Week.ToString ());
		RankDataConfig config = rankList [index];
		
		if (config == null) {
			return;
		}
		PKRanklistInfoContr infoContr = itemObj.GetComponent <PKRanklistInfoContr> ();
		
		foreach (string gpId in new List<string> (infoWeekMap_.Keys)) if (infoWeekMap_ [gpId] == infoContr) infoWeekMap_.Remove (gpId);
		infoWeekMap_ [config.GpId] = infoContr;
		
		// Chapter must be a numeric string, since int.Parse throws otherwise. It selects the title
		// config whose Head sprite is the fallback avatar.
		int id = int.Parse (config.Chapter);
		ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance ().GetConfigForId (id);
		
		infoContr.Ranking = config.Rank.ToString ();
		infoContr.Name = config.NickName;
		infoContr.WinTotal = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_week_grade.ToString ()), config.RankBy);
		infoContr.WinRate = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_week_winrate.ToString ()), config.RankByVice);
		Debug.Log ("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + config.HeadUrl);
		// With a URL, a cached texture is tried first. If none is applied, the fallback sprite is
		// shown and a download is queued under the key "pk_" + GpId. SetWeekRankUserHead later
		// recovers the gpId from that key.
		if (config.HeadUrl != string.Empty) {
			
			if (!FindSetRankUserHead (config.GpId)) {
				infoContr.headBG.SetActive (false);
				infoContr.headSprite.gameObject.SetActive (true);
				infoContr.HeadSprite = titleConfig.Head;
				PicDownloadTool.GetInstance ().Add ("pk_" + config.GpId, config.HeadUrl, SetWeekRankUserHead, false);
			}
		
		} else {
			infoContr.headBG.SetActive (false);
			infoContr.headSprite.gameObject.SetActive (true);
			infoContr.HeadSprite = titleConfig.Head;
		}
	}
	
	/// <summary>
	/// Same flow as the week row, but it also sets PK level and prestige, and fills the win-total
	/// text from PKWinCount instead of RankBy.
	/// </summary>
	void SetTotalRankItemInfo (GameObject itemObj, int index)
	{
		List<RankDataConfig> rankList = RankDataManager.Instance ().GetRankListForKey (PKRanklistType.Total.ToString ());
		
		RankDataConfig config = rankList [index];
		
		if (config == null) {
			return;
		}
		PKRanklistInfoContr infoContr = itemObj.GetComponent <PKRanklistInfoContr> ();
		
		// Drops any earlier gpId that pointed at this recycled row, so only the player now shown
		// maps to it.
		foreach (string gpId in new List<string> (infoTotalMap_.Keys)) if (infoTotalMap_ [gpId] == infoContr) infoTotalMap_.Remove (gpId);
		infoTotalMap_ [config.GpId] = infoContr;
		int id = int.Parse (config.Chapter);
		ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance ().GetConfigForId (id);
		infoContr.Ranking = config.Rank.ToString ();
		infoContr.Name = config.NickName;
		infoContr.SetPKInfo (config.PKLevel, config.PKLevelName);
		infoContr.Prestige = config.RankBy;
		infoContr.WinTotal = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_total_grade.ToString ()), config.PKWinCount);
		infoContr.WinRate = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_total_winrate.ToString ()), config.RankByVice);
		
		if (config.HeadUrl != string.Empty) {
			if (!FindSetRankUserHead (config.GpId)) {
				infoContr.headBG.SetActive (false);
				infoContr.headSprite.gameObject.SetActive (true);
				infoContr.HeadSprite = titleConfig.Head;
				PicDownloadTool.GetInstance ().Add ("pk_" + config.GpId, config.HeadUrl, SetTotalRankUserHead, false);
			}
		
		} else {
			infoContr.headBG.SetActive (false);
			infoContr.headSprite.gameObject.SetActive (true);
			infoContr.HeadSprite = titleConfig.Head;
		}
	}
	
	/// <summary>
	/// Success callback of DataIsFull. Each scroller's total is the list length, so the row
	/// callbacks can index those lists with any index below it.
	/// </summary>
	private  void SetPKRanklistItem ()
	{
		
		List<RankDataConfig> totalList = RankDataManager.Instance ().GetRankListForKey (PKRanklistType.Total.ToString ());
		Debug.Log ("~~~~~~~~~~~~~~~~~~~~~~~~" + totalList.Count);
		totalInfinite.total = totalList.Count;
		
		List<RankDataConfig> weekList = RankDataManager.Instance ().GetRankListForKey (PKRanklistType.Week.ToString ());

		Debug.Log ("~~~~~~~~~~~~~~~~~~~~~~~~" + weekList.Count);
		weekInfinite.total = weekList.Count;
		int timeDelta = RankDataManager.Instance ().RefershDeltaTime ();
		// The manager's refresh delta is inserted into the localized update tip.
		refreshTipLb.text = string.Format (LanguageManager.GetInstance ().GetText (LanguageBasicKey.dialog_rank_rankUpdataTip.ToString ()), timeDelta);
		totalInfinite.Reposition ();

		SetMyLRankInfo (PKRanklistType.Total);
		SetMyLRankInfo (PKRanklistType.Week);
		// Runs last, after both own-rank rows are filled, so the active list and its own-rank row
		// are shown together.
		RefreshRankList ();
	}
	
	
	/// <summary>
	/// Shows exactly one scroller and its matching own-rank row, and passes the mode's enum value
	/// to the title. Any other mode value only logs an error and leaves visibility unchanged.
	/// </summary>
	private void RefreshRankList ()
	{
		if (pkRanklistType_ == PKRanklistType.Total) {
			
			totalInfinite.gameObject.SetActive (true);
			myInfoTotal.gameObject.SetActive (true);
			weekInfinite.gameObject.SetActive (false);
			myInfoWeek.gameObject.SetActive (false);
			
			titleName.Refresh ((int)PKRanklistType.Total);
			
		} else if (pkRanklistType_ == PKRanklistType.Week) {
			
			totalInfinite.gameObject.SetActive (false);
			myInfoTotal.gameObject.SetActive (false);
			weekInfinite.gameObject.SetActive (true);
			myInfoWeek.gameObject.SetActive (true);
			
			titleName.Refresh ((int)PKRanklistType.Week);
			if (weekRepBool) {
			
				weekInfinite.Reposition ();
			}
		} else {
			Debug.LogError ("Add PKRankListPanel.cs pkRanklistType_");
		}
		titleSecond.Refresh ();
	}
	                     
	/// <summary>
	/// Fills the own-rank row for one list type, and returns early when the manager has no player
	/// record for it. Ranks above 99999 are capped: rank 123456 shows "99999+", while 99999 shows
	/// as is.
	/// </summary>
	void SetMyLRankInfo (PKRanklistType type)
	{
		RankDataConfig config = RankDataManager.Instance ().GetPlayerRankForKey (type.ToString ());
		if (config == null) {
			return;
		}
		PKRanklistInfoContr infoContr = type == PKRanklistType.Total ? myInfoTotal : myInfoWeek;

		int rank = config.Rank;
		if (rank > 99999) {
			
			infoContr.Ranking = "99999+";
		} else {
			infoContr.Ranking = config.Rank.ToString ();
		}
		
		infoContr.Name = config.NickName;
		
		if (type == PKRanklistType.Total) {

			// Passing -1 and null clears the level display on the player's total row.
			infoContr.SetPKInfo (-1, null);
			infoContr.Prestige = config.RankBy;
			infoContr.WinTotal = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_total_grade.ToString ()), config.PKWinCount);
			infoContr.WinRate = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_total_winrate.ToString ()), config.RankByVice);
		
		} else if (type == PKRanklistType.Week) {
			
			infoContr.WinTotal = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_week_grade.ToString ()), config.RankBy);
			infoContr.WinRate = string.Format (LanguageManager.GetInstance ().GetText (LanguagePKGameKey.pk_rank_week_winrate.ToString ()), config.RankByVice);
		} else {
			Debug.LogError ("please add other pkRanklistType processing method");
		}
		
		// Prefers the player's downloaded HeadPic. Otherwise it falls back to the sprite for the
		// player's current chapter.
		if (PlayerInfo.GetInstance ().HeadPic != null) {
		
			infoContr.HeadTexture = PlayerInfo.GetInstance ().HeadPic;
			infoContr.headBG.active = true;
			infoContr.headSprite.gameObject.active = false;
		
		} else {
			
			int id = PlayerInfo.GetInstance ().CurChapterId;
			ExperienceTitleConfig titleConfig =  ExperienceTitleManager.Instance ().GetConfigForId (id);
			infoContr.HeadSprite = titleConfig.Head;
		}
	}
	
	/// <summary>
	/// Button sprites are swapped before the mode check, so repeated clicks still repaint them.
	/// RefreshRankList runs only on a real mode change.
	/// </summary>
	public void OnLeftBtnClick ()
	{
		leftBtn.normalSprite = "left_next1";
		rightBtn.normalSprite = "left_next2";
		if (pkRanklistType_ == PKRanklistType.Total) {
			return;
		}
		
		pkRanklistType_ = PKRanklistType.Total;
		RefreshRankList ();
	}
	
	
	public void OnRightBtnClick ()
	{
		rightBtn.normalSprite = "left_next1";
		leftBtn.normalSprite = "left_next2";
		
		
		if (pkRanklistType_ == PKRanklistType.Week) {
			return;
		}


		pkRanklistType_ = PKRanklistType.Week;
		RefreshRankList ();
	}
	
	
	/// <summary>
	/// Per-list maps from gpId to the row controller currently showing that player. The scroller
	/// callbacks keep them up to date.
	/// </summary>
	Dictionary<string,PKRanklistInfoContr> infoTotalMap_ = new Dictionary <string, PKRanklistInfoContr> ();
	Dictionary<string,PKRanklistInfoContr> infoWeekMap_ = new Dictionary <string, PKRanklistInfoContr> ();
	
	/// <summary>
	/// Downloaded head textures by gpId, filled only by SetRankUserHead and read by
	/// FindSetRankUserHead.
	/// </summary>
	Dictionary <string, Texture2D> headMap_ = new Dictionary <string, Texture2D> ();
	
	/// <summary>
	/// Returns true only when three checks pass: the current mode's map holds a row for key,
	/// headMap_ already has its texture, and that row's headTexture is non-null. In that case it
	/// shows the texture and hides the fallback sprite. A false result makes the caller show the
	/// sprite and queue a download.
	/// </summary>
	bool FindSetRankUserHead (string key)
	{
		Texture2D headTex; 
		PKRanklistInfoContr infoContr = null;
		if (pkRanklistType_ == PKRanklistType.Total) {
			
			if (infoTotalMap_.ContainsKey (key)) {
				
				infoContr = infoTotalMap_ [key];
			} else {
				return false;
			}
			
		} else if (pkRanklistType_ == PKRanklistType.Week) {
			
			if (infoWeekMap_.ContainsKey (key)) {
				infoContr = infoWeekMap_ [key];
			} else {
				return false;
			}
		}
		
		if (headMap_.ContainsKey (key)) {
			headTex = headMap_ [key];
		} else {
			return false;
		}
		
		if (infoContr.headTexture == null) {
			return false;
		}
		infoContr.HeadTexture = headTex;
		infoContr.headBG.active = true;
		infoContr.headSprite.gameObject.active = false;
		return true;
	}
	
	public void SetTotalRankUserHead (string key, Texture2D texture)
	{
		SetRankUserHead (key, texture, infoTotalMap_);
	}
	
	public void SetWeekRankUserHead (string key, Texture2D texture)
	{
		SetRankUserHead (key, texture, infoWeekMap_);
	}
	
	/// <summary>
	/// key has the form "pk_&lt;gpId&gt;", so Split('_')[1] gives the gpId: "pk_1024" becomes
	/// "1024". The texture is cached and shown only when that gpId still maps to a row and the
	/// texture is non-null.
	/// </summary>
	void SetRankUserHead (string key, Texture2D texture, Dictionary<string,PKRanklistInfoContr> infoMap)
	{
		string gpIdKey = key.Split ('_') [1];
		if (infoMap.ContainsKey (gpIdKey) && texture!=null) {
			Debug.Log ("SetPKRanklistTable" + key);
			PKRanklistInfoContr infoContr = infoMap [gpIdKey];
			if (infoContr.headTexture == null) {
				return;
			}
			headMap_ [gpIdKey] = texture;
			Debug.Log ("   " + key);

			infoContr.HeadTexture = texture;
			infoContr.headBG.active = true;
			infoContr.headSprite.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Failure callback of DataIsFull. It leaves the panel the same way the back button does.
	/// </summary>
	void FailSend ()
	{
		RootIDCtrler.GoBackPreviousRoot ();
	}
	
	public void OnBtnGoBackClicked ()
	{
		RootIDCtrler.GoBackPreviousRoot ();
	}
	
}
