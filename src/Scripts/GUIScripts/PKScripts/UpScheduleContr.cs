/*
 * Draws a row of star sprites. SetPhysicalInfo stores the filled count and the visible total (5 by
 * default). SetStarts shows the first starSum sprites, using the icon sprite below starNum and the
 * background sprite after that, and hides the rest. For example, starNum 2 and starSum 4 give two
 * icons, two backgrounds and one hidden sprite.
 */
using UnityEngine;
public class UpScheduleContr : MonoBehaviour
{
	public const string XING_ICON = "PK_dengji";
	
	public const string XING_BG = "PK_dengji_bg";
	
	public UISprite[] starsArr = new UISprite[5];
	
	private int starNum_;

	private int starSum_;
	
	
	
	
	public void SetPhysicalInfo (int starNum,int starSum = 5)
	{
		starNum_ = starNum;
		starSum_ = starSum;
		
		SetStarts ();
	}
	
	private void SetStarts()
	{
		for (int i = 0; i<starsArr.Length; i++) {
			
			UISprite sprite = starsArr [i];
			// A starSum larger than the array shows every sprite; a starNum above starSum fills
			// all visible ones.
			if(i < starSum_)
			{
				sprite.gameObject.SetActive(true);
				if (i < starNum_) {
					sprite.spriteName = XING_ICON;
				}
				else {
					sprite.spriteName = XING_BG;
				}
			}
			else
			{
				sprite.gameObject.SetActive(false);
			}
		}
	}
}
