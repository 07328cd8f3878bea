/*
 * Confirms an exchange in the dwarf shop: with too few dwarf points it plays a warning and shows
 * alert 100144, otherwise it sends the exchange request and closes.
 */
using UnityEngine;

public class DwarfExchangeUI : BaseExchangeUI
{
    #region Event CallBack
    protected override void OnRequestExchange()
    {
        if (BagManager.msInst.GetDwarfNum() < price)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100144));
        }
        else
        {
            Audio.msInst.PlayAudioEffect(sureBuyItemSound);
            DwarfManager.msInst.RequestExchange(id);
            OnCloseObject();
        }
    }
    #endregion

}
