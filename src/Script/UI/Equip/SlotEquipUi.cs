/*
 * Describes one equipment slot of a card and works out its state on demand from the bag, the fuse
 * configs and the card's level. SlotEquipItemLibrary is a plain list of these slots with index
 * access that returns null when out of range.
 */
using UnityEngine;

public class SlotEquipItem
{
	BagEquipItem mEquipItem;

	public int equipid = 0;

	public BagCardItem cardItem;

	public BagEquipItem equipItem
	{
		set { mEquipItem = value; }
		get { return mEquipItem; }
	}

	/// <summary>
	/// Checked in order: Equiped wins, then owning at least one of the item, then being able to
	/// compose it. Both the owned and the composable cases become NotEquip when the equip config
	/// level exceeds cardItem.level.
	/// </summary>
	public EEquipSlotState slotState
	{
		get{
			if(mEquipItem != null) return EEquipSlotState.Equiped;
			if (BagManager.msInst.GetItemById((uint)equipid) != null && BagManager.msInst.GetItemById((uint)equipid).num > 0)
			{
				if (ConfigMgr.Instance.EquipEquip.configs[equipid].level > cardItem.level)
				{
					return EEquipSlotState.NotEquip;
				}
				return EEquipSlotState.CanEquip;
			}
			else
			{
                // dict records how many of each item id the current check has already claimed, so
                // it is emptied before each fresh check.
                dict.Clear();
				if (canComposeItem(equipid))
				{
					if (ConfigMgr.Instance.EquipEquip.configs[equipid].level > cardItem.level)
					{
						return EEquipSlotState.NotEquip;
					}
					return EEquipSlotState.CanCompose;
				}
				
				return EEquipSlotState.NoEquip;
			}
		}
	}

    System.Collections.Generic.Dictionary<int, int> dict = new System.Collections.Generic.Dictionary<int, int>();

	/// <summary>
	/// Recursive: adds needcount to the running demand for id and succeeds if the bag covers it.
	/// Otherwise every non-zero EquipFuse material must itself be composable. Failing that, an
	/// ItemFuse recipe producing id must be covered by its source item, e.g. num 10 needs 10 held.
	/// A material listed twice adds 1 each time, so 2 must be held.
	/// </summary>
	bool canComposeItem(int id, int needcount = 1)
	{
		BagItem item = BagManager.msInst.GetItemById((uint)id);

		if (!dict.ContainsKey(id)) dict.Add(id, 0);
		dict[id] += needcount;

		if (item != null && item.num >= dict[id])
		{
			return true;
		}
		if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey(id))
		{
			EquipFuseConfig info = ConfigMgr.Instance.EquipFuse.configs[id];
			foreach (int fuseid in info.material)
			{
				if (fuseid != 0 && !canComposeItem(fuseid))
					return false;
			}
			return true;
		}

		//材料
		foreach (ItemFuseConfig fuseinfo in ConfigMgr.Instance.ItemFuse.configs.Values)
		{
			if (fuseinfo.item == id)
			{
                BagItem fitem = BagManager.msInst.GetItemById((uint)fuseinfo.id);
                if (!dict.ContainsKey(fuseinfo.id)) dict.Add(fuseinfo.id, 0);
                dict[fuseinfo.id] += needcount * fuseinfo.num;
                if (fitem != null && fitem.num >= dict[fuseinfo.id])
                {
                    return true;
                }
			}
		}
		return false;
	}
}

public class SlotEquipItemLibrary
{
	public System.Collections.Generic.List<SlotEquipItem> mSlotEquipList = new System.Collections.Generic.List<SlotEquipItem>();
	
	public SlotEquipItem GetItemAtIndex(int index)
	{
		if (index >= mSlotEquipList.Count || index < 0)
			return null;
		
		return mSlotEquipList[index];
	}
	
	public void AddItem(SlotEquipItem item)
	{
		mSlotEquipList.Add(item);
	}
	
	public void ClearAll()
	{
		mSlotEquipList.Clear();
	}
	
	public int GetItemCount()
	{
		return mSlotEquipList.Count;
	}

	public bool hasCanEquipedItem
	{
		get {
			foreach (SlotEquipItem item in mSlotEquipList)
			{
				if(item.slotState == EEquipSlotState.CanEquip) return true;
			}
			return false;
		}
	}

	public void GetEquipAddAttri(EquipAddAttri addAttri)
	{
	}
}
