/*
 * Action panel for a usable prop item: it shows the details through infoUi and handles use and
 * use-all clicks. The click handlers read mItem, so SetData must run before any click.
 */
using UnityEngine;

public class BagPropItemUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUIItem useBtn;
    public tk2dUIItem allUseBtn;
    BagItem mItem;

    void Start()
    {
        useBtn.OnClick += useBtnClick;
        allUseBtn.OnClick += allUseBtnClick;
    }

    void useBtnClick()
    {
        // Rune and equip boxes raise GE_SHOW_BOX_SEL with the item, opening a selection step
        // instead of being used directly.
        if ((mItem.PropUseType == EPropUseType.RuneBox) ||
            (mItem.PropUseType == EPropUseType.EquipBox))
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_SHOW_BOX_SEL, mItem);
        }
        else
        {
            // Every other prop sends a request to use one unit.
            BagManager.msInst.RequestUse(mItem.id, 0, 1);
        }
    }

    void allUseBtnClick()
    {
        // Uses the item's whole stack count in one request.
        BagManager.msInst.RequestUse(mItem.id, 0, mItem.num);
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        infoUi.SetData(item);
        useBtn.gameObject.SetActive(item.CanUse());
        // When the first usevalue is 6000001 or 5000001, only the use-all button can appear.
        // Otherwise only the single-use button can appear. Both buttons also depend on CanUse.
        if(item.ItemConfig.usevalue!=null&&item.ItemConfig.usevalue.Length>0)
        {
            if(item.ItemConfig.usevalue[0]==6000001||                
                item.ItemConfig.usevalue[0] == 5000001)
            {
                allUseBtn.gameObject.SetActive(item.CanUse());
                useBtn.gameObject.SetActive(false);
                      
            }
            else
            {
                allUseBtn.gameObject.SetActive(false);
                useBtn.gameObject.SetActive(item.CanUse());
            }
        }
        else
        {
            allUseBtn.gameObject.SetActive(false);
            useBtn.gameObject.SetActive(item.CanUse());
        }
      
    }
}
