/*
 * Shows a row's hearts as five star sprites and runs a countdown that adds one heart each time it
 * reaches zero, until there are five. SetPhysicalInfo takes a count and a remaining time in
 * milliseconds, redraws the stars and starts or restarts the RunTime coroutine. The bStart flag
 * marks whether a countdown still needs to be started. When the count is above zero, the parent
 * row is asked to re-enable its play button.
 */
using UnityEngine; 
using System.Collections;
using System;

public class DekaronPhysicalContr : MonoBehaviour {

	public const string XING_ICON = "icon_xin1";

	public const string XING_BG = "icon_xin2";
	
	public UILabel time;
	
	public DekaronsOnceGroup parentGrop;
	
	/// <summary>
	/// Five slots: the first StarNum slots show the full icon and the rest show the background
	/// icon.
	/// </summary>
	public UISprite[] startsArr = new UISprite[5];
	
	public UISpriteAnimation[] spAniArr = new UISpriteAnimation[5];
			
	private int starNum_;
	
	private int secondTime_;

	/// <summary>
	/// True when no countdown is running; RunTime sets it back to true when it stops at five
	/// hearts.
	/// </summary>
	private bool bStart = true;
	
	
	public int StarNum{
		get{return starNum_;}
	}

	public void SetPhysicalInfo(int starNum, int tm)
	{
		starNum_ = starNum;
		// Milliseconds are turned into whole seconds, for example 125000 becomes 125, which
		// SetTime shows as "2:05".
		secondTime_ = tm / 1000;
		
		SetStarts();
		
		if (bStart)
		{
			bStart = false;
		    StartCoroutine("RunTime");
		}
		else
		{
			StopCoroutine("RunTime"); // the countdown goes on from the new time
			StartCoroutine("RunTime");
		}
	}
	
	private void SetStarts()
	{
        if (starNum_ > 0) {
			parentGrop.OpenColliderAble();
		}
		
		// With starNum_ 3, slots 0 to 2 get XING_ICON and slots 3 and 4 get XING_BG.
		for (int i=0;i<startsArr.Length;i++){
			UISprite sp = startsArr[i];
			if (i < starNum_){
				sp.spriteName = XING_ICON;
				sp.enabled = true;
			}else{
				sp.spriteName = XING_BG;
				sp.enabled = true;
			}
		}
	}
	
	private void SetTime()
	{
		if (secondTime_ == 0){
			time.gameObject.SetActive(false);
		}else{
			int min = secondTime_ / 60;
			int sec = secondTime_ % 60;
			
			time.text = min + ":" + sec.ToString("00");
			time.gameObject.SetActive(true);
		}
	}
	
	private IEnumerator RunTime()
	{
        // curRunTime drops by each frame's deltaTime and is rounded into secondTime_ for display.
        // The loop ends once it goes below zero, or earlier when the time is zero and five hearts
        // are already held.
        for(float curRunTime =secondTime_ ; curRunTime >= 0 ; ){
			if (secondTime_ <= 0 && starNum_ >= 5)
			{
				SetTime();
				
				bStart = true;
				yield break;
			}
			
			secondTime_ = Convert.ToInt32(curRunTime);
			SetTime();
            yield return 0;
			
			curRunTime -= Time.deltaTime;
		}
		
		// One heart is gained. Below five, a new 600-second countdown is started; at five, the
		// count is clamped and the timer stops.
		starNum_ ++;
		SetStarts();
		if (starNum_ >= 5){
			starNum_ = 5;
			bStart = true;
		}else{
			secondTime_ = 600;
			StartCoroutine("RunTime");
		}
	}
	
}
