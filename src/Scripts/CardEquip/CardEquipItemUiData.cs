public partial class CardEquipItemUi
{
    /// <summary>
    /// Keeps the current isCompose value when no compose flag is given.
    /// </summary>
    public void SetData(SlotEquipItem item, int index)
    {
        SetData(item, index, isCompose);
    }

    //显示英雄第 index 个装备槽的装备, compose 为真时直接打开合成
    public void SetData(SlotEquipItem item, int index, bool compose)
    {
        mSlotEquipItem = item;
        mIndex = index;
        isCompose = compose;
        // Listeners registered for this object are cleared first, so repeated SetData calls do not
        // add the four handlers twice.
        Events.msInst.RemoveEventListener(this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse, StorageFuseItem, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ChangeItem, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Slot, equipSlotRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Instance_QuickFinish, CleanUpRes, this);

        // With no equipped item, a new BagEquipItem built from the equip id supplies the name and
        // texts.
        BagItem info = item.equipItem != null ? item.equipItem : new BagEquipItem((uint)item.equipid, 1, 1);
        BagItem owned = BagManager.msInst.GetItemById((uint)item.equipid);
        UIUtility.SetHeadSpriteName(iconObj, (uint)item.equipid, true);
        nameObj.text = info.Name;
        // Shows the bag count for this equip id, or 0 when the bag has none.
        numObj.text = Utility.GetFormatString(300019, owned != null ? owned.num : 0);
        descObj.text = info.Desc;
        usedescObj.text = info.ItemConfig.usedesc;
        // The level tip from the equip config appears only in the NotEquip state.
        tipsObj.text = item.slotState == EEquipSlotState.NotEquip ? Utility.GetFormatString(300061, ConfigMgr.Instance.EquipEquip.configs[item.equipid].level) : string.Empty;
        spawnStar.SetStar(item.equipItem != null ? item.equipItem.manaLv : 0);
        SetBtn();
        this.Enter();
    }
}
