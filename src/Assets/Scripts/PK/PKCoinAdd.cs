/*
 * Lazily created singleton that offers an ad to top up coins when a PK cannot be paid for.
 * Confirming the dialog closes it and sends PK_COIN_ADD; a success updates currency, shows a cover
 * ad and the gold panel, and a failure is ignored.
 */
using UnityEngine;

public class PKCoinAdd
{
    /// <summary>
    /// Kept in a field so the dialog callbacks can close the panel created in TipADAddCoin.
    /// </summary>
    private DialogBoxPanel boxPanel;
    private PKCoinAdd() { }
    private static PKCoinAdd instance_ = null;
    public static PKCoinAdd Instance()
    {
        if (instance_ == null)
        {
            instance_ = new PKCoinAdd();
        }
        return instance_;
    }
    //提示广告增加金币
    public void TipADAddCoin()
	{
		boxPanel =   DialogBoxPanel.Create("/0|不足，观看一段广告可将/0|补足到50哦！", "马上领取", 
		                   () => {
								boxPanel.CloseBoxPanel();
			                    PKCoinAdd.Instance().CoinAdd();
								}, 
			               () => {
							         boxPanel.CloseBoxPanel();
									});

    }
    private void CoinAdd()
    {
        SocketNetCommand sendData = new SocketNetCommand(NetProtocol.PK_COIN_ADD,
                                              (MiniJson.JsonValue json) => {
		                                         NetUtility.ProgressCurrency(json, true);
                                                 AdSDK.Instance().ShowCoverAD(1);
												 ShowGoldPanel.Create();


                                              },
                                              (MiniJson.JsonValue json) => {
                                              });
        sendData.IsSendAgain = true;
        sendData.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(sendData);
    }
}
