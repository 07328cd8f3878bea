/*
 * Models one piece of equipment for the equipment screens. EquipItem wraps an optional bag entry,
 * loads item and equip config by id, and exposes level, quality, attribute lists, suit membership
 * and strengthen/evolution material lists for the UI. Assigning bagItem assigns id, and the id
 * setter reloads both configs and rebuilds the attribute lists, so bagItem or id must be set
 * before Head or equipQuality is read. Suit state lives in two lists: suitList holds the suit's
 * member ids, and suitedList is filled by AddSuite after ClearSuiteList; equipSuitList and
 * suitedCount are derived from them. Material lists are refilled each time strengthenItem or
 * evolutionItem is read, and the "Enough" checks read whatever those lists hold at that moment.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Pairs a bag item with the count an upgrade needs.
/// </summary>
public class MaterialItem
{
    public BagItem item;
    public int needCount;
    /// <summary>
    /// False when no item is attached; for example, num 3 against needCount 5 gives false, and num
    /// 5 gives true.
    /// </summary>
    public bool isEnough
    {
        get
        {
            if (item != null && item.num >= needCount)
                return true;
            return false;
        }
    }
}

public class EquipStrengthenItem
{
    //需求材料
    public List<MaterialItem> materialList = new List<MaterialItem>();
}
public class EquipEvolutionItem
{
    //需求材料
    public List<MaterialItem> materialList = new List<MaterialItem>();
}

public class EquipSuitedItem
{
    public uint id;
    public bool isSuited;

    public string name;
    public string icon;
}
public class EquipItem
{
    public enum EquipShowType
    {
        Slot,
        Bag,
        DetailInfo,
    }

    public EquipShowType showType;
    private uint mId;
    private BagEquipItem mBagItem;
    private ItemItemConfig itemConfig;
    public EquipEquipConfig equipConfig;
    public EquipSuitConfig suitConfig;
    /// <summary>
    /// 0 means there is no bag entry, which the UI uses to tell an owned piece (non-zero gid) from
    /// a piece shown only from config.
    /// </summary>
    public uint gid
    {
        get
        {
            if (mBagItem != null)
                return mBagItem.gid;
            return 0;
        }
    }
    /// <summary>
    /// The bag entry's id takes priority over mId. Setting 0 only logs an error, so the configs and
    /// lists from the previous id stay in place.
    /// </summary>
    public uint id
    {
        get
        {
            if (mBagItem != null)
                return mBagItem.id;
            return mId;
        }
        set
        {
            mId = value;
            if (value != 0)
            {
                itemConfig = ConfigMgr.Instance.ItemItem.configs[(int)value];
                equipConfig = ConfigMgr.Instance.EquipEquip.configs[(int)value];
                // suitList is cleared so suit members of a previous id do not carry over; the
                // attribute lists are then rebuilt in order.
                suitList.Clear();
                setAttri();

                setAddAttri();
            }
            else
            {
                Utility.LogError(">>>>>>>>>>>>>>EquipItem===0");
            }
        }
    }
    private List<CardAddAttriItem> mAttriList = new List<CardAddAttriItem>();

    private List<CardAddAttriItem> mAddAttriList = new List<CardAddAttriItem>();
    float getValueByFormula(float baseValue, float growValue, float level1, float evo, int quality)
    {
        return 1f;
    }

    public float equipRatio 
	{
		get{return 1f;}
	}

    public int equipQuality
    {
        get
        {
            return equipConfig.quality + evo;
        }
    }

    public int evo
    {
        get { return 0; }
    }

    /// <summary>
    /// Both a missing bag entry and a stored level of 0 or below read as 1, so level is never below
    /// 1.
    /// </summary>
    public int level
    {
        get
        {
            if (mBagItem != null)
            {
                if (mBagItem.level <= 0)
                {
                    return 1;
                }
                else
                    return mBagItem.level;
            }
            return 1;
        }
    }
    /// <summary>
    /// Clears the caller's list in place, so callers keep the same list instance across refreshes.
    /// </summary>
    void SetAttriList(List<CardAddAttriItem> list, float level, float evo)
    {
        list.Clear();
    }
    private List<uint> suitList = new List<uint>();
    private List<uint> suitedList = new List<uint>();

    List<EquipSuitedItem> mEquipSuitList = new List<EquipSuitedItem>();
    void setAttri()
    {
        SetAttriList(mAttriList, level, evo);
    }
    void setAddAttri()
    {
        addAttriList.Clear();
    }
    public List<CardAddAttriItem> attriList
    {
        get
        {
            return mAttriList;
        }
    }
    public List<CardAddAttriItem> addAttriList
    {
        get { return mAddAttriList; }
    }
    public string getSuitDesc(int id)
    {
        return String.Empty;
    }

    void SetSuitList()
    {
        suitList.Clear();
    }

    public string getStringFromAttriType(int type)
    {
        return string.Empty;
    }

    /// <summary>
    /// Types 4, 5 and 6 are formatted as percentages. Other types are rounded with Math.Round's
    /// default to-even rule, so 12.6 gives "13" and 2.5 gives "2".
    /// </summary>
    public string getStringFromAttriTypeAndValue(int type, float f)
    {
        if (type == 4 || type == 5 || type == 6)
        {
            return UIUtility.GetPercentDesc(f);
        }
        return Math.Round(f).ToString();
    }

    public void ClearSuiteList()
    {
        suitedList.Clear();
    }

    /// <summary>
    /// Records suitId once for each matching entry in suitList, so calling it twice with the same
    /// id counts twice in suitedCount. Ids outside suitList are ignored.
    /// </summary>
    public void AddSuite(uint suitId)
    {
        for (var i = 0; i < suitList.Count; i++)
        {
            if (suitList[i] == suitId)
            {
                suitedList.Add(suitId);
            }
        }
    }

    /// <summary>
    /// Rebuilds the shared mEquipSuitList on every read, so a list returned earlier changes too.
    /// isSuited is true when the id also appears in suitedList.
    /// </summary>
    public List<EquipSuitedItem> equipSuitList
    {
        get
        {
            mEquipSuitList.Clear();
            foreach (uint suitId in suitList)
            {
                EquipSuitedItem item = new EquipSuitedItem();
                item.id = suitId;

                item.name = ConfigMgr.Instance.ItemItem.configs[(int)suitId].name;
                item.icon = ConfigMgr.Instance.ItemItem.configs[(int)suitId].head;
                foreach (uint s in suitedList)
                {
                    if (s == suitId)
                    {
                        item.isSuited = true;
                        break;
                    }
                }
                mEquipSuitList.Add(item);
            }
            return mEquipSuitList;
        }
    }

    public bool isSuit
    {
        get
        {
            return suitConfig != null;
        }
    }

    public int suitedCount
    {
        get { return suitedList.Count; }
    }


    //------ strengthen ------
    EquipStrengthenItem mStrengthenItem = new EquipStrengthenItem();
    /// <summary>
    /// Does nothing at max level. Slot 0 always holds money and slot 1 holds gem; existing
    /// MaterialItem objects are reused. When the bag lacks the item, a new BagItem with only
    /// ItemConfig set is used, so item is never null afterwards. needCount is not set here.
    /// </summary>
    public void setStrengthenItem()
    {
        if (!isMaxLevel)
        {
            if (ConfigMgr.Instance.EquipStrengthen.configs.ContainsKey(level))
            {
                MaterialItem metarialItem1 = null;

                if (mStrengthenItem.materialList.Count <= 0)
                {
                    metarialItem1 = new MaterialItem();
                    mStrengthenItem.materialList.Add(metarialItem1);
                }
                else
                {
                    metarialItem1 = mStrengthenItem.materialList[0];
                }
                {
                    metarialItem1.item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Money);
                    if (metarialItem1.item == null)
                    {
                        metarialItem1.item = getBagItemZeroNumFromId(EItemSpecialId.Money);
                    }
                }

                MaterialItem metarialItem2 = null;
                if (mStrengthenItem.materialList.Count <= 1)
                {
                    metarialItem2 = new MaterialItem();
                    mStrengthenItem.materialList.Add(metarialItem2);
                }
                else
                {
                    metarialItem2 = mStrengthenItem.materialList[1];
                }
                {
                    metarialItem2.item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Gem);
                    if (metarialItem2.item == null)
                    {
                        metarialItem2.item = getBagItemZeroNumFromId(EItemSpecialId.Gem);
                    }
                }
            }
            else
            {
                Utility.LogError("ConfigMgr.Instance.EquipStrengthen.configs.ContainsKey has no key ===" + level); ;
            }
        }
    }

    /// <summary>
    /// Equipment level must stay below the role's level; with role level 20, strengthening is
    /// allowed up to level 19.
    /// </summary>
    public bool canLevelUp
    {
        get {           
            return level < RoleManager.msInst.RoleInfo.level;
        }
    }

    /// <summary>
    /// With N strengthen config entries, levels 1 to N can still be strengthened and level N+1 is
    /// the cap that maxLevel reports. For example, with N = 50, level 51 is max.
    /// </summary>
    public bool isMaxLevel
    {
        get {return level > ConfigMgr.Instance.EquipStrengthen.configs.Count; }
    }

    public int maxLevel
    {
        get { return ConfigMgr.Instance.EquipStrengthen.configs.Count + 1; }
    }
    /// <summary>
    /// Reading this refreshes the material list first.
    /// </summary>
    public EquipStrengthenItem strengthenItem
    {
        get
        {
            setStrengthenItem();
            return mStrengthenItem;
        }
    }

    List<CardAddAttriItem> nextStrengthenList = new List<CardAddAttriItem>();
    /// <summary>
    /// Computes the attributes at level + 1 into a reused list, so the returned list changes on the
    /// next call.
    /// </summary>
    public List<CardAddAttriItem> getNextStrengthen()
    {
        SetAttriList(nextStrengthenList, level + 1, evo);
        return nextStrengthenList;
    }

    /// <summary>
    /// Creates a BagItem with only its config set; num keeps its default value.
    /// </summary>
    BagItem getBagItemZeroNumFromId(EItemSpecialId specialId)
    {
        BagItem bagItem2 = new BagItem();
        bagItem2.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)specialId];

        return bagItem2;
    }
    /// <summary>
    /// Reads mStrengthenItem without refreshing it, so strengthenItem must be read first. Every
    /// entry must have item set, as setStrengthenItem ensures.
    /// </summary>
    public bool isStrengthenMaterialEnough
    {
        get
        {
            foreach (MaterialItem item in mStrengthenItem.materialList)
            {
                if (item.needCount > item.item.num)
                    return false;
            }
            return true;
        }
    }


    //------ Evolution ------
    EquipEvolutionItem mEvolutionItem = new EquipEvolutionItem();
    public void setEvolutionItem()
    {

    }

    List<CardAddAttriItem> nextEvolutionList = new List<CardAddAttriItem>();
    public List<CardAddAttriItem> getNextEvolution()
    {
        SetAttriList(nextEvolutionList, level, evo + 1);
        return nextEvolutionList;
    }

    public bool isMaxEvolution
    {
        get { return false; }            
    }

    public EquipEvolutionItem evolutionItem
    {
        get
        {
            setEvolutionItem();
            return mEvolutionItem;
        }
    }



    public bool isEvolutionMaterialEnough
    {
        get
        {
            foreach (MaterialItem item in mEvolutionItem.materialList)
            {
                if (item.needCount > item.item.num)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the gid of the third evolution material when there are exactly three materials;
    /// otherwise it returns 0.
    /// </summary>
    public uint getSameEquipGId()
    {
        if (mEvolutionItem.materialList.Count == 3)
        {
            return mEvolutionItem.materialList[2].item.gid;
        }
        return 0;
    }
    /* 是否是当前职业  
     */
    public bool isCurVocation
    {
        get;set;

    }

    /// <summary>
    /// Assigning null sets id to 0, which logs an error and keeps the old configs.
    /// </summary>
    public BagEquipItem bagItem
    {
        get { return mBagItem; }
        set
        {
            mBagItem = value;
            if (mBagItem != null)
            {
                id = mBagItem.id;
            }
            else
                id = 0;
        }
    }

    public string Head
    {
        get
        {
            return itemConfig.head;
        }
    }

    /// <summary>
    /// Returns false only when item1 is null and item2 is not.
    /// </summary>
    static public bool CmpEquip(BagEquipItem item1, BagEquipItem item2)
    {
        if (item2 == null)
        {
            return true;
        }
        if (item1 == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Appends without clearing. All base attributes go to list; additional attributes of type
    /// Defense, MagicDefense or Dodge also go to list, and the rest go to list1.
    /// </summary>
    public void getAttri(List<CardAddAttriItem> list,List<CardAddAttriItem> list1)
    {
        foreach (CardAddAttriItem item in attriList)
        {
            list.Add(item);
        }
        foreach (CardAddAttriItem item in addAttriList)
        {
            if(item.type == AttriType.Defense || item.type == AttriType.MagicDefense || item.type == AttriType.Dodge)
            {
                list.Add(item);
            }else
            {
                list1.Add(item);
            }
        }
    }

    /// <summary>
    /// Takes each addition whose piece count num is at most suitedCount; with 4 pieces, for
    /// example, additions for 3 and 4 pieces apply but not 5. Type 888 goes to skillList, type 0 is
    /// skipped, and any other type goes to list.
    /// </summary>
    public void getSuitAttri(List<CardAddAttriItem> list, List<CardAddAttriItem> skillList)
    {
		if (isSuit) 
		{		
            foreach (var item in suitConfig.addition)
            {
				if(item.num <= suitedCount)
                {
                    if (item.type == 888)
                    {
                        CardAddAttriItem addItem = new CardAddAttriItem();
                        addItem.type = (AttriType)item.type;
                        addItem.value = item.value;
                        skillList.Add(addItem);
                    }
                    else if(item.type != 0)
                    {
                        CardAddAttriItem addItem = new CardAddAttriItem();
                        addItem.type = (AttriType)item.type;
                        addItem.value = item.value;
                        list.Add(addItem);
                    }
                }
            }
        }
    }
    public bool canSell
    {
        get{ return true; }
    }
}

public class EquipLibrary
{
    public List<EquipItem> mEquipList = new List<EquipItem>();
    /// <summary>
    /// Returns null for an out-of-range index instead of throwing.
    /// </summary>
    public EquipItem GetItemAtIndex(int index)
    {
        if (index >= mEquipList.Count || index < 0)
            return null;
        return mEquipList[index];
        
    }

    public void AddItem(EquipItem item)
    {
        mEquipList.Add(item);
    }

    public void ClearAll()
    {
        mEquipList.Clear();
    }

    public int GetItemCount()
    {
        return mEquipList.Count;
    }
}
/// <summary>
/// Groups base, additional and skill attribute lists for one equipment summary.
/// </summary>
public class EquipAddAttri
{
    public List<CardAddAttriItem> baseList = new List<CardAddAttriItem>();
    public List<CardAddAttriItem> addList = new List<CardAddAttriItem>();
    public List<CardAddAttriItem> skillList = new List<CardAddAttriItem>();
}
