/*
 * Holds response field names and applies the currency and bag changes carried in a server reply to
 * local state, showing a tip for each.
 */
using UnityEngine;

public class NetUtility 
{

	public static string CHECKPOINTS = "checkPoints";
	public static string CHAPTER     = "chapter";
	public static string STORY       = "story";
	public static string COIN        = "coin";
	public static string ADD_COIN    = "addCoin";
	public static string DEC_COIN    = "costCoin";
	public static string BAG    	 = "bag";
	
	/// <summary>
	/// isShowTip only silences the addCoin and costCoin tips; the bag block below always runs and
	/// shows its own tips for every operation except Assign.
	/// </summary>
	public static void ProgressCurrency(MiniJson.JsonValue json, bool isShowTip = true)
	{
		if(!json.Get (ADD_COIN).IsNull() && isShowTip)
		{
			WeakTipController.Create(string.Format (LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()), json.Get (ADD_COIN).GetInt()));
			ShowGoldPanel.Create();
		}
		
		if(!json.Get (DEC_COIN).IsNull() && isShowTip)
		{
			WeakTipController.Create(string.Format (LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_decCoin_format.ToString()), json.Get (DEC_COIN).GetInt()));
		}
		
		if(!json.Get (BAG).IsNull())
		{
			MiniJson.JsonValue bagList = json.Get (BAG);
			
			for(int i = 0 ; i < bagList.GetLength () ; ++i)
			{
				MiniJson.JsonValue cellItem = bagList.Get (i);
				BagCellBase cell = new BagCellBase(cellItem);
				// Example with a stored count of 10 and cell.Num 3: Add gives 13, Dec gives 7,
				// Assign gives 3 without a tip, and Show changes nothing and only displays the
				// count.
				switch(cell.BagOpe)
				{
				case BagOpe.Add:
					BagManager.GetInstance().GetBagCellByID(cell.Type).Num += cell.Num;
					WeakTipController.CreateAuto("+" + cell.IconName + " x" + cell.Num);
					ShowGoldPanel.Create();
					break;
				case BagOpe.Dec:
					BagManager.GetInstance().GetBagCellByID(cell.Type).Num -= cell.Num;
					WeakTipController.CreateAuto("-" + cell.IconName + " x" + cell.Num);
					break;
				case BagOpe.Show:
					WeakTipController.CreateAuto(cell.IconName + " x" + cell.Num);
					break;
				case BagOpe.Assign:
					BagManager.GetInstance().GetBagCellByID(cell.Type).Num = cell.Num;
					break;
				default:
					break;
				}
			}
		}
	}	

}
