/*
 * One market slot, filled field by field by TreasureManager from server data. Derived values are
 * read from config each time: Icon and name from item_id, the cost from material_id and
 * material_num, and whether the bag holds enough material.
 */
using UnityEngine;

public class TreasureItem
{
	private TreasuresTreasuresConfig mTreasureConfig;
	private MaterialConfigItem mMaterialConfigItem = new MaterialConfigItem();
	public int marketIndex;

    public string Icon
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[item_id].head;
        }
    }

	public TreasuresTreasuresConfig treasureConfig {
		get {
			return mTreasureConfig;
		}
		set { 
			mTreasureConfig = value;
			// A non-null config marks the item as a chest; setting null leaves TreasureItemType
			// unchanged.
			if (mTreasureConfig != null) {
				TreasureItemType = global::TreasureItemType.chest;
			}
		}
	}
	
	public EItemPrimaryType PrimaryType
	{
		get
		{
			return Utility.getDetailType(item_id);
		}
	}
	
	public int item_id;
	
	public MaterialConfigItem materialConfigItem
	{
		get
		{
			// Overwrites one shared instance on every read, so a reference kept from an earlier
			// read also shows the new values.
			mMaterialConfigItem.itemConfig = 	ConfigMgr.Instance.ItemItem.configs[material_id];
			mMaterialConfigItem.needCount = material_num;
			return mMaterialConfigItem;
		}
	}

    ItemItemConfig materialItemConfig
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[material_id];
        }
    }

	public string name {
		get{
			return ConfigMgr.Instance.ItemItem.configs[item_id].name;
		}
	}
	public int item;
	public int id;
	public int times;
	public int num;
	public int material_id;
	public int material_num;
	
	public bool isMaterialEnough
	{
		get
		{
			// False when the bag has no entry for the material; for example, 4 held against 5
			// needed gives false.
			BagItem bag = BagManager.msInst.GetItemById((uint)material_id);
			if(bag != null)
				return bag.num >= material_num;
			else return false;
		}
	}

	public TreasureItemType TreasureItemType;
}
