/*
 * Fills avatar widgets. When the player has a HeadPic texture, that texture is shown; otherwise a
 * sprite is shown, named by the level config for the hot story's chapter. The static methods set
 * the widgets they are given, and Awake applies them to widgets on its own object.
 */
using UnityEngine;

/*
	用来进行头像处理的辅助类
 */
public class HeadPicHelper : MonoBehaviour {

	private UISprite uiSprite_ = null;
	private UITexture uiTex_ = null;
	public bool bForceShowLevelIcon = false;

	public static void Set(UISprite uiSprite , UITexture uiTex) {
		//头像
		if (PlayerInfo.GetInstance().HeadPic == null) {
			uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel( 
			                   		LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
			uiSprite.gameObject.active 	= true;
			uiTex.gameObject.active 	= false;
		} else {
			uiTex.mainTexture 			= PlayerInfo.GetInstance().HeadPic;
			uiTex.gameObject.active 	= true;
			uiSprite.gameObject.active 	= false;
		}	
	}

	public static void Set(GameObject obj) {
		//头像
		UISprite uiSprite 	= obj.GetComponentInChildren<UISprite>();
		UITexture uiTex 	= obj.GetComponentInChildren<UITexture>();
		if (PlayerInfo.GetInstance().HeadPic == null) {
			uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel( 
			                   		LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
			uiSprite.gameObject.active 	= true;
			uiTex.gameObject.active 	= false;
		} else {
			uiTex.mainTexture 			= PlayerInfo.GetInstance().HeadPic;
			uiTex.gameObject.active 	= true;
			uiSprite.gameObject.active 	= false;
		}	
	}


	
	/*
		左上角的强制显示
	 */
	public static void SetLevelIcon(UISprite uiSprite) {
		uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel( 
		                         LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
	}

	public static void SetQQIcon(UITexture uiTex) {
		uiTex.mainTexture 			= PlayerInfo.GetInstance().HeadPic;
	}

	void Awake() {
		uiSprite_ = GetComponent<UISprite>();
		uiTex_ = GetComponent<UITexture>();
		if(uiSprite_ != null) {
			SetLevelIcon(uiSprite_);
			// The sprite always gets the level icon. It is hidden when a HeadPic exists, unless
			// bForceShowLevelIcon is set.
			if(!bForceShowLevelIcon && PlayerInfo.GetInstance().HeadPic != null) {
				uiSprite_.gameObject.active = false;
			}
		}
		if(uiTex_ != null) {
			// Assigns HeadPic even when it is null.
			SetQQIcon(uiTex_);
		}
	}
}
