/*
 * Singleton that starts a networked PK game of a given type and gives the mode label for a type
 * name.
 */
using UnityEngine;

/// <summary>
/// 创建游戏
/// </summary>
public class PKCreateGameManager
{
	string[] pkTypeArr = {"FlyBird","Mole","Ballute"};
	
	PKCreateGameManager(){
		
	}
	
	private static PKCreateGameManager instance_ = null;
	
	
	public static  PKCreateGameManager Instance(){
		if (instance_ == null) {
			instance_ = new PKCreateGameManager ();
		}
		return instance_;
	}


	public void CreateGame(string gameType = null,OpponentInfo opponentInfo = null){
		//随机选择游戏模式
		if(gameType == null){
			// Random.Range with ints excludes the upper bound, so the index is 0 to 2.
			int index = Random.Range(0,pkTypeArr.Length);
			gameType = pkTypeArr[index];
		}
		// An unrecognised type name starts no game; each known type is created with 100 and
		// ModeType.NET.
		switch(gameType){
		case "FlyBird":
			FlyBirdPanel.Create(100,ModeType.NET,opponentInfo);
			break;
		case "Mole":
			MolePanel.Create(100,ModeType.NET,opponentInfo);
			break;
		case "Ballute":
			BallutePanel.Create(100,ModeType.NET,opponentInfo);
			break;
		}
	}

	public string GetModelText(string gameType){
		string str = null;
		switch(gameType){
		case "FlyBird":
			str = LanguageManager.GetInstance().GetText(LanguageBasicKey.flybird_title_dekaron.ToString());
				break;
		case "Mole":
			str =LanguageManager.GetInstance().GetText(LanguageBasicKey.mole_title_dekaron.ToString());
				break;
		case "Ballute":
			str =LanguageManager.GetInstance().GetText(LanguageBasicKey.ballute_title_dekaron.ToString());
				break;
		// Unknown types return null, which the challenge row writes straight into its label.
		default:
			str = null;
				break;
		}
		return str;
	}
}
