/*
 * Holds one rune's ids, level and bag entry, plus two lists that the UI can read: materialList and
 * addAttriList. When isMaxLevel is false and the strengthen config has a row for the current
 * level, materialList fills or reuses the first two entries of mMaterialList with the special
 * money and gem items, then returns them as an array. If that row is missing, the level is logged
 * instead. getAttri walks addAttriList and hands each attribute to one of two lists that the
 * caller owns.
 */
using System.Collections.Generic;
using RunesNP;

public class RuneItem
{
    public uint gid;
    public uint id;
    private BagEquipItem mBagItem;

    public int level;

    //当前突破物品列表（不包含product消耗）
    public List<MaterialItem> mMaterialList = new List<MaterialItem>();

    //突破前后属性表
    private List<CardAddAttriItem> mAddAttriList = new List<CardAddAttriItem>();

    public BagEquipItem bagItem
    {
        get
        {
            return mBagItem;
        }
        set
        {
            mBagItem = value;
        }
    }

    public bool isMaxLevel
    {
        get
        {
            return true;
        }
    }
    public bool canLevelUp
    {
        get
        {
            return true;
        }
    }

    public bool isStrengthenMaterialEnough
    {
        get
        {
            return true;
        }
    }

    public MaterialItem[] materialList
    {
        get
        {
            if (!isMaxLevel){
                if (ConfigMgr.Instance.EquipStrengthen.configs.ContainsKey(level))
                {
                    //玩法需要的银钱与金钢材料物品
                    MaterialItem _item = null;

                    // Slots 0 and 1 are reused on later reads, so repeated calls to the getter do
                    // not grow the list. A list that already holds one entry only gets the second
                    // slot added.
                    if (mMaterialList.Count <= 0)
                    {
                        _item = new MaterialItem();
                        mMaterialList.Add(_item);
                    }
                    else
                    {
                        _item = mMaterialList[0];
                    }
                    _item.item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Money);

                    MaterialItem _item2 = null;

                    if (mMaterialList.Count <= 1)
                    {
                        _item2 = new MaterialItem();
                        mMaterialList.Add(_item2);
                    }
                    else
                    {
                        _item2 = mMaterialList[1];
                    }
                    _item2.item = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Gem);
                }
                else
                {
                    Utility.LogError("ConfigMgr.Instance.EquipStrengthen.configs.ContainsKey has no key ==="+level);
                }
            }
            // ToArray returns a new array, so callers that change it leave mMaterialList alone,
            // though the MaterialItem objects inside are the same instances.
            return mMaterialList.ToArray();
        }
    }

    private void setAddAttri()
    {
        addAttriList.Clear();
    }

    public List<CardAddAttriItem> addAttriList
    {
        get
        {
            return mAddAttriList;
        }
    }

    /// <summary>
    /// Splits attributes by type: HP entries go to list1 and every other type goes to list, so the
    /// caller can show HP apart. Both lists are appended to and never cleared here.
    /// </summary>
    public void getAttri(List<CardAddAttriItem> list, List<CardAddAttriItem> list1)
    {
        foreach (CardAddAttriItem _AttriItem in addAttriList)
        {
            if (_AttriItem.type != AttriType.HP)
            {
                list.Add(_AttriItem);
            }
            else
            {
                list1.Add(_AttriItem);
            }
        }
    }
}
