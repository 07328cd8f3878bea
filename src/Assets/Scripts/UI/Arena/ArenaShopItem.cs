/*
 * Arena shop entries and the list that holds them. Each entry takes its name from the item config
 * by itemId. An entry is affordable when the arena-point bag item holds at least the price, and a
 * missing bag entry counts as not enough.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaShopItem
{
    public int id;
    public int itemId;
    public int price;
    public int num;
    public int getted;

    public string name
    {
        get
        {
            return ConfigMgr.Instance.ItemItem.configs[itemId].name;
        }
    }

    public bool isMaterialEnough
    {
        get
        {
            // With 50 points and a price of 60 this is false; with exactly 60 it is true.
            BagItem bag = BagManager.msInst.GetItemById((uint)EItemSpecialId.ArenaPoint);
            return bag != null && bag.num >= price;
        }
    }
}

public class ArenaShopLibrary
{
    public List<ArenaShopItem> mArenaShopList = new List<ArenaShopItem>();

    public ArenaShopItem GetItemAtIndex(int index)
    {
        if (index >= mArenaShopList.Count || index < 0)
        {
            return null;
        }
        return mArenaShopList[index];
    }

    public void AddItem(ArenaShopItem item)
    {
        mArenaShopList.Add(item);
    }

    public void ClearAll()
    {
        mArenaShopList.Clear();
    }

    public int GetItemCount()
    {
        return mArenaShopList.Count;
    }

    public BagItem materialItem
    {
        get
        {
            return BagManager.msInst.GetSpcialItemById(EItemSpecialId.ArenaPoint);
        }
    }
}
