/*
 * Islet shop exchange panel that checks the islet token count against the price before it sends
 * the exchange request and closes.
 */
using UnityEngine;

public class IsletShopExchangeUI : BaseExchangeUI
{
    #region Request
    protected override void OnRequestExchange()
    {
        if (BagManager.msInst.GetIsletTokenNum() < price)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100130));
            return;
        }
        Audio.msInst.PlayAudioEffect(sureBuyItemSound);
        IsletManager.msInst.RequestIsletExchange(id);
        OnCloseObject();
    }
    #endregion
}
