/*
 * Turns a failure code from a network request into feedback for the player. DisposeFailInfo picks
 * a localized default message when none is given and shows it as a weak tip. For the coin shortage
 * code it also pauses the current game panel and opens the store. The class is a lazily created
 * singleton reached through Instance().
 */
using UnityEngine;
using MiniJson;

public class NetSendFailManager
{
	/// <summary>
	/// Same value as NetStatusCode.NET_ERROR, the code SocketCallableHandler puts into the failure
	/// responses it builds itself.
	/// </summary>
	public const short NO_NET = - 2000;
	public const short NO_COIN = 1000;
	public const short NO_HEART = 1006;
	public const short NO_PK_ROOM = 1002;
	
	NetSendFailManager()
	{
		
    }
	
	static NetSendFailManager instance_ = null;
	
	public static NetSendFailManager Instance()
	{
        if(instance_==null)
        {
       		instance_ = new NetSendFailManager();
        }
        return instance_;
    }
	public void DisposeFailInfo(int scNum, string er = null)
	{
		switch(scNum)
		{
			case NO_NET:
				if (er == null) {
					er = LanguageManager.GetInstance().GetText (LanguageBasicKey.tips_noNet.ToString());
				}
				WeakTipController.Create(er);
				break;
			case NO_COIN:
				if (er == null) {
					er = LanguageManager.GetInstance().GetText (LanguageBasicKey.dialog_no_enough_coin.ToString());
				}
				WeakTipController.Create(er);
				UIComponent gamePanel = LevelManager.GetInstance().CurGamePanel;
				if(gamePanel != null)
				{
					gamePanel.Suspend(true);
				}
				// gamePanel may be null here; the store still opens and receives whatever panel
				// was found.
				StoreController.Create().SetSuspendComponent(gamePanel);
				break;
			case NO_HEART:
				if (er == null) {
					er = LanguageManager.GetInstance().GetText (LanguageBasicKey.dekaron_no_heart.ToString());
				}
				WeakTipController.Create(er);
				break;
			case NO_PK_ROOM:
				if (er == null) {
					er = LanguageManager.GetInstance().GetText (LanguageGameError.pk_no_room.ToString());
				}
				WeakTipController.Create(er);
				break;
			default:
				// An unknown code with no message only writes a log line and shows nothing to the
				// player.
				if(er == null)
				{
					Debug.Log("无对应提示~~~~~~~~~");
				}
				else
				{
					WeakTipController.Create(er);
				}
				break;
		}		
	}

}
