/*
 * Shows a tip for an item, choosing the screen from the item's configured type, and is reached
 * through a static instance set in Awake. The BagItem overload and the gid/id overload call each
 * other. Equipment with a nonzero gid is looked up in the equipment library and opened in the
 * equipment detail view. An id with a zero gid gets a temporary item built from config, with
 * quantity one. Everything else ends up as an icon alert event.
 */
using UnityEngine;

public class TipsManager : MonoBehaviour {

    private static TipsManager instance = null;
    public static TipsManager Instance {
        get { return instance; }
    }
    public void Awake()
    {
        // Instance is null until an Awake runs, and it holds whichever component ran Awake last.
        instance = this;
    }
	
	
    public void ShowTips(BagItem item) {
        if (item == null) return;

        ItemItemConfig itemTableCfg = ConfigMgr.Instance.ItemItem.configs[(int)item.id];
        // The config type, not the item's runtime class, picks the branch, so equipment or cards
        // with gid zero fall through to ShowItemDetail.
        if (itemTableCfg.type == (int)EquipTypeConfig.EquipmentSystem && item.gid != 0) {
            //只有装备需要GID
            ShowTips(item.gid, item.id);
        }
        else if (itemTableCfg.type == (int)ItemTypeConfig.Base_Card && item.gid != 0) {
            BagCardItem cardItem = item as BagCardItem;
            ShowCardDetail(cardItem);
        }
        else {
            ShowItemDetail(item);
        }
    }

    public void ShowTips(uint gid, uint id) {
        ItemItemConfig itemTableCfg = ConfigMgr.Instance.ItemItem.configs[(int)id];
        if (itemTableCfg.type == (int)EquipTypeConfig.EquipmentSystem && gid != 0) {
            //只有装备需要GID
            BagEquipItem eqItem = (BagEquipItem)BagManager.msInst.EquipLibrary.GetItemByGid(gid);
            EquipManager.msInst.ShowEquipDetailInfoUi(eqItem);
        }
        else if (itemTableCfg.type == (int)ItemTypeConfig.Base_Card) {
            BagCardItem cardItem = null;
            if (gid == 0) {
                // With gid zero, this card later fails the gid check in ShowTips(BagItem) and is
                // shown through ShowItemDetail.
                cardItem = new BagCardItem(id, (uint)0, 1,1);
                cardItem.num = 1;//目前只有基础物品有数量
                cardItem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)id];
            } 
            else {
                cardItem = BagManager.msInst.CardLibrary.GetItemByGid(gid) as BagCardItem;
            }

            ShowTips(cardItem);
        }
        else {
            BagItem bagitem = null;
            if (gid == 0) {
                bagitem = new BagItem();
                bagitem.id = id;
                bagitem.num=1;
                bagitem.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)id];                
            } else {
                bagitem = BagManager.msInst.OtherLibrary.GetItemByGid(gid);
            }
            ShowTips(bagitem);
        }
    }

    private void ShowCardDetail(BagCardItem cardItem)
    {
        if(cardItem==null || cardItem.PrimaryType != EItemPrimaryType.Card) return;
    }
    
    private void ShowItemDetail(BagItem item)
    {
        if (item != null)
        {
            //由 BattleTipsUIManager持有ItemTips预制体，以在战场上短时显示
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Icon , new BagItem[] { item });    
        }
    }
}
