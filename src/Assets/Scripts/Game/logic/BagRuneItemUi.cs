/*
 * Rune detail panel that fills infoUi and shows the sell button only when the ItemItem config for
 * this id has cansell equal to 1. Clicking sell raises GE_SHOW_BAG_SELL with the current item.
 */
using UnityEngine;

public class BagRuneItemUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUIItem sellBtn;
    BagItem mItem;
    public tk2dSlicedSprite useDescBackObj;
    void Start()
    {
        sellBtn.OnClick += sellBtnClick;
    }

    void sellBtnClick()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_SHOW_BAG_SELL, mItem);
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        infoUi.SetData(item);
        sellBtn.gameObject.SetActive(ConfigMgr.Instance.ItemItem.configs[(int)item.id].cansell == 1);
    }
}
