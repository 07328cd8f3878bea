/*
 * Detail panel for an equipment item. It shows the item info, shows a sell button only when the
 * item config has cansell equal to 1, and raises GE_SHOW_BAG_SELL with the item when that button
 * is clicked.
 */
using UnityEngine;

public class BagEquipItemUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUIItem sellBtn;
    BagItem mItem;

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
        sellBtn.gameObject.SetActive(item.ItemConfig.cansell == 1);
    }
}
