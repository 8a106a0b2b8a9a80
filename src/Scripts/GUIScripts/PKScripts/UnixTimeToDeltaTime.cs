/*
 * Lazily created singleton that turns Unix-second timestamp strings into local DateTime values and
 * into a short elapsed-time text. GetDeltaStr relies on GetDeltaTime, which relies on GetTime. The
 * epoch is shifted into the current local time zone, so results are local.
 */
using UnityEngine;
using System;

public class UnixTimeToDeltaTime  {
	
	private UnixTimeToDeltaTime() {
		
	}
	
	private static UnixTimeToDeltaTime instance_ = null;
	
	public static UnixTimeToDeltaTime Instance() {
		if(instance_ == null) {
			instance_ = new UnixTimeToDeltaTime();
		}
		
		return instance_;
	}
	
	//获取时间戳
	public int ConvertDateTimeInt(DateTime time)
	{
	    DateTime timeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
	    // Returns whole seconds since the local-time epoch; the cast truncates any fraction.
	    return (int)(time - timeStart).TotalSeconds; // 相差秒数
	}
	
	//时间戳 -> 时间
	public DateTime GetTime(string timeStamp)
	{
	    DateTime timeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
	    // Appending seven zeros multiplies the seconds by 10,000,000 ticks per second: "1500"
	    // becomes 15000000000 ticks, which is 1500 s. Non-numeric input throws.
	    long lTime = long.Parse(timeStamp + "0000000");
	    TimeSpan toNow = new TimeSpan(lTime);
	    return timeStart.Add(toNow);
	}
	
	
	
	//与当前时间差
	public TimeSpan GetDeltaTime(string timeStamp) 
	{
		DateTime time = GetTime(timeStamp);
		
		return DateTime.Now - time;
	}
	
	/// <summary>
	/// Returns only the largest non-zero unit with its localized suffix: 1 day 5 h gives the days
	/// text for 1, and 90 s gives the minutes text for 1. An all-zero span returns null.
	/// </summary>
	public string GetDeltaStr(string timeStamp) {
		TimeSpan ts = GetDeltaTime(timeStamp);

		string dateStr = null;
		if(ts.Days != 0) {
			dateStr = ts.Days + LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_diffTime_days.ToString());
		} else if(ts.Hours != 0) {
			dateStr = ts.Hours + LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_diffTime_hours.ToString());
		} else if(ts.Minutes != 0) {
			dateStr = ts.Minutes + LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_diffTime_minutes.ToString());
		} else if (ts.Seconds != 0){
			dateStr = ts.Seconds + LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_diffTime_seconds.ToString());
		}
		
		return dateStr;
	}
	
}
