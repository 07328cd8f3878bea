/*
 * Shop cell for one islet shop entry. SetData stores the entry and fills the cell using the
 * player's islet token count. A click either warns that the entry is already exchanged or fills
 * and opens the exchange panel.
 */
using UnityEngine;

public class IsletShopCellUI : BaseShopCellUI
{
    public BaseExchangeUI baseExchangeUI;
    public string buyItemSound = "sound_gmwp";
    public string warningSound = "sound_tongyong_6";

    private IsletNP.Getshop.List list = new IsletNP.Getshop.List();

    #region Call back action
    public override void SetData(object data)
    {
        list = (IsletNP.Getshop.List)data;
        // The cast throws on a value of another type, so only null data reaches this check.
        if (list == null)
        {
            Debug.LogError("list value null");
            return;
        }
        SetShopItemInfo(list.item, list.num, list.price, list.currency, list.exchanged, BagManager.msInst.GetIsletTokenNum());
    }
    #endregion

    #region Call back action
    private void OnItemClick()
    {
        if (list == null)
        {
            Debug.LogError("list value null");
            return;
        }
        // An exchanged value of 1 blocks the exchange with a warning sound and a message.
        if (list.exchanged == 1)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100141));
            return;
        }
        if (!baseExchangeUI)
        {
            Debug.LogError("baseExchangeUI value null");
            return;
        }
        // The token count is read at click time, so the panel gets the current balance.
        baseExchangeUI.SetExchangeData(list.id, list.item, list.num, list.price, BagManager.msInst.GetIsletTokenNum(), list.currency);
        baseExchangeUI.gameObject.SetActive(true);
        Audio.msInst.PlayAudioEffect(buyItemSound);
    }
    #endregion
}
