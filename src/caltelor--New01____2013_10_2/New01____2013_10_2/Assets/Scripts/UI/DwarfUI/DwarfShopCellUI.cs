/*
 * Shows one dwarf shop entry and opens the shared exchange panel when the entry is clicked.
 * SetData keeps the entry and fills the cell, also passing in the player's current dwarf count.
 * OnItemClick refuses an entry that is already exchanged. Otherwise it copies the entry into
 * baseExchangeUI and then activates that panel.
 */
using UnityEngine;

public class DwarfShopCellUI : BaseShopCellUI
{
    public BaseExchangeUI baseExchangeUI;
    public string warningSound = "sound_tongyong_6";
    public string itemClickSound = "sound_tongyong_1";
    private DwarfNP.Getshop.List list = new DwarfNP.Getshop.List();

    #region Overrid BaseItem
    public override void SetData(object data)
    {
        // A null data passes the cast and is logged below, but data of any other type makes the
        // cast throw.
        list = (DwarfNP.Getshop.List)data;
        if (list == null)
        {
            Debug.LogError("list value null");
            return;
        }
        SetShopItemInfo(list.item, list.num, list.price, list.currency, list.exchanged, BagManager.msInst.GetDwarfNum());
    }
    #endregion

    #region Private Method
    void OnItemClick()
    {
        if (list == null)
        {
            Debug.LogError("list value null");
            return;
        }
        if (!baseExchangeUI)
        {
            Debug.LogError("baseExchangeUI value null");
            return;
        }
        // DwarfManager sets exchanged to 1 after a successful exchange, so an entry that has been
        // bought shows message 100141 instead of reopening the panel.
        if (list.exchanged == 1)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100141));
        }
        else
        {
            Audio.msInst.PlayAudioEffect(itemClickSound);
            baseExchangeUI.SetExchangeData(list.id, list.item, list.num, list.price, BagManager.msInst.GetDwarfNum(), list.currency);
            baseExchangeUI.gameObject.SetActive(true);
        }
    }
    #endregion
}
