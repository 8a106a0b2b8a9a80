/*
 * Builds the challenge list: it clones one template row per playable game type into a table, sets
 * each row up, then fills in scores and hearts either from data already held (when created with
 * mainTo) or by requesting rank and heart data from the server. Rows whose game is still locked
 * get their play and ranking button colliders turned off, and those colliders are kept in a list.
 * Each time the panel resumes, that list is used to switch them off again. Data failures only show
 * a "no network" tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DekaronPanel : MonoBehaviour
{
	public UITable table;
	
	public DekaronsOnceGroup group;
	
	private UIComponent component_;
	
	private bool mainTo_;
	
	private float padY = 11f;
	
	/// <summary>
	/// Starts true, and every row gets this value in Init. It turns false once rank data arrives,
	/// or at once on the mainTo path, and is then pushed to every row through SetInfoText.
	/// </summary>
	private bool failSend_ = true;
    
    /// <summary>
    /// One entry per cloned row, in the same order as the GameType values they were made from.
    /// </summary>
    private List<DekaronsOnceGroup> onceGropList_ = new List<DekaronsOnceGroup>();
	
	/// <summary>
	/// Holds both button colliders of each locked row, so OnResume can disable them again.
	/// </summary>
	private List<Collider> offColliders_ = new List<Collider>();
	
    private static string GUI_PATH = "BaseUI/DekaronPanel";
    /// <summary>
    /// mainTo is stored before Init, because SetGroups reads it to choose between cached data and
    /// network requests.
    /// </summary>
    public static DekaronPanel Create(bool mainTo = false)
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (GUI_PATH));
        DekaronPanel panel = obj.GetComponent<DekaronPanel>();
                
        panel.mainTo_ = mainTo;
		
		panel.Init ();
		
		return panel;
	}
	
	private void Init()
	{
		component_ = GetComponent<UIComponent>();
		
		// The listener is keyed by this instance's id, so each panel has its own OnResume entry.
		component_.AddEventListener("OnResume", new GUIEvent.FrameDelegate(OnResume), GetInstanceID().ToString());
		
		SetGroups();
	}
	
	private void SetGroups()
	{
		// The char code of this counter becomes the name prefix, so rows are named A_, B_, C_ and
		// so on in enum order.
		int i = 65;
		group.gameObject.active = true;
		foreach( GameType gameType in  Enum.GetValues(typeof(GameType))){
			
			// ImageGuess, None and Exam get no row; every other GameType value gets exactly one.
			if( gameType == GameType.ImageGuess  || gameType ==  GameType.None || gameType == GameType.Exam){
				continue;
			}
			
			GameObject onceGroObj = NGUITools.AddChild( table.gameObject, group.gameObject);
			onceGroObj.name = (char)i  + "_" + gameType.ToString();
			DekaronsOnceGroup onceGro = onceGroObj.GetComponent<DekaronsOnceGroup>();
			onceGropList_.Add(onceGro);

            // Init has to run before OffOnceGropBtnsCollider, since Init is what sets
            // UncolliderAble for locked rows.
            onceGro.Init(gameType, failSend_);

            OffOnceGropBtnsCollider(onceGro);
            
			onceGroObj.SetActive(true);
			i++;
	    }
		// The template is visible only while it is being cloned, and is hidden again so that only
		// the clones show in the table.
		group.gameObject.active = false;
		
		table.padding.y = padY * (AdjustScreen.length / 960f);
		table.padding = Vector2.zero;
		table.Reposition();

        // The cached path sends no requests. It registers the heart refresh as PowerDataManager's
        // callback and fills every row from data already held, with hearts filled only for
        // unlocked rows.
        if (mainTo_)
        {
			failSend_ = false;
			PowerDataManager.GetInstance().CallBack = PhysicalDataSuccessSend;
			foreach (DekaronsOnceGroup onceGrop in onceGropList_)
			{
				onceGrop.SetInfoText(failSend_);
                if (!onceGrop.UncolliderAble)
                {
                    onceGrop.SetPhysicalInfo();
                }
			}
        }
        else
        {
            //发送请求排行数据信息
			RankDataManager.Instance().DataIsFull(RankDataSuccessSend,RankDataFailSend);
		
			// 发送请求体力数据
			PowerDataManager.GetInstance().SendPhysical(PhysicalDataSuccessSend,PhysicalDataFailSend);
		}
	}
	
	private void RankDataSuccessSend()
	{
        // Rank data has arrived, so every row's score text is refreshed with failSend_ now false.
        failSend_ = false;
        foreach (DekaronsOnceGroup onceGrop in onceGropList_)
        {
			onceGrop.SetInfoText(failSend_);
		}
	}
	
	private void RankDataFailSend()
	{
		TopTipController.Create(LanguageManager.GetInstance().GetText( LanguageBasicKey.tips_noNet.ToString()));
	}
	
	private void PhysicalDataSuccessSend()
	{
		// Locked rows are skipped, so their star display is never set.
		foreach (DekaronsOnceGroup onceGrop in onceGropList_)
        {
		    if (!onceGrop.UncolliderAble)
            {
                onceGrop.SetPhysicalInfo();
            }
        }
	}
	
	private void PhysicalDataFailSend()
	{
		TopTipController.Create(LanguageManager.GetInstance().GetText( LanguageBasicKey.tips_noNet.ToString()));
	}
	
	private void OffOnceGropBtnsCollider(DekaronsOnceGroup onceGroup)
	{
		// Only locked rows lose their colliders; unlocked rows keep both buttons clickable.
		if (onceGroup.UncolliderAble)
		{
			Collider collider1 = onceGroup.playBtn.GetComponent<Collider>();
			Collider collider2 = onceGroup.openRankingBtn.GetComponent<Collider>();
			collider1.enabled = false;
            collider2.enabled = false;

            offColliders_.Add(collider1);
            offColliders_.Add(collider2);
		}
	}
	
	private void OnResume(GameObject go)
	{
		OffCollidersActive();
	}
	
	private void OffCollidersActive()
	{
		// Each stored collider ends up disabled while its GameObject is active again.
		foreach (Collider collider in offColliders_)
		{
            collider.gameObject.SetActive(false);
            collider.enabled = false;
            
            collider.gameObject.SetActive(true);
		}
	}
}
