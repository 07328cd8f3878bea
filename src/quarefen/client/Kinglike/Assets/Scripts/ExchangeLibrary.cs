/*
 * Models exchange offers built from a network response and checks whether the bag holds every item
 * each offer consumes. ExchangeItem copies the award and cost lists, then asks BagManager for a
 * matching consumable per cost entry. A null match means that material is missing.
 * ExchangeItemSorter ranks offers by that check. ExchangeLibrary keeps the offers in one list for
 * sorting, lookup by id, removal and counting.
 */
using UnityEngine;
using System.Collections.Generic;


public class ExchangeItem
{
    public int coefficient = 0;
    public int id = 0;
    public BagItem[] awards;
    public BagItem[] items;

    /// <summary>
    /// Both arrays are rebuilt from scratch, so calling this again fully replaces the previous
    /// offer's awards and costs.
    /// </summary>
    public void InitWithNetItem(StorageNP.ExchangeList.ResponseData itemData)
    {
        awards = new BagItem[itemData.awards.Length];
        for(int i = 0; i < itemData.awards.Length ; ++i)
        {
            awards[i] = new BagItem((uint)itemData.awards[i].id, 0, 1, itemData.awards[i].num, 0);
        }
        id = itemData.id;

        items = new BagItem[itemData.items.Length];
        for (int i = 0; i < itemData.items.Length; ++i)
        {
            items[i] = new BagItem((uint)itemData.items[i].id, 0, 1, itemData.items[i].num, 0);
        }
    }

    public BagItem GetItemAtIndex(int index)
    {
        if(index >= 0 && index < items.Length)
        {
            return items[index];
        }
        return null;
    }

    /// <summary>
    /// The result has the same length and order as items. An entry is null where the bag has no
    /// match, so the array can be indexed alongside items.
    /// </summary>
    public BagItem[] GetConsumeMaterials()
    {
        BagItem[] materials = new BagItem[items.Length];
        for (int i = 0; i < items.Length; ++i )
        {
           BagItem handleItem = BagManager.msInst.GetSameNameConsumeById(items[i].id, items[i].PrimaryType);
           materials[i] = handleItem;
        }
        return materials;
    }

    /// <summary>
    /// Returns the first required item, in list order, that has no bag match, or null when every
    /// item matches.
    /// </summary>
    public BagItem GetNoEnoughItem()
    {
        for (int i = 0; i < items.Length; ++i)
        {
            BagItem match = BagManager.msInst.GetSameNameConsumeById(items[i].id, items[i].PrimaryType);
            if(match == null)
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An offer with an empty items array counts as exchangeable.
    /// </summary>
    public bool IsCanExchange()
    {   
        for(int i = 0; i < items.Length; ++i)
        {
            BagItem handleItem = BagManager.msInst.GetSameNameConsumeById(items[i].id, items[i].PrimaryType);
            if (handleItem == null)
                return false;
        }
        return true;
    }
}


public class ExchangeItemSorter : IComparer<ExchangeItem>
{
    /// <summary>
    /// Exchangeable offers sort first: if item1 can be exchanged and item2 cannot, the flags are 1
    /// and 0 and the result is -1. Equal flags return 0.
    /// </summary>
    public int Compare(ExchangeItem item1, ExchangeItem item2)
    {
        int isCanExchange1 = item1.IsCanExchange() == true ? 1 : 0;
        int isCanExchange2 = item2.IsCanExchange() == true ? 1 : 0;

        if (isCanExchange1 > isCanExchange2)
        {
            return -1;
        }
        else if (isCanExchange1 < isCanExchange2)
        {
            return 1;
        }

        return 0;
    }
}


public class ExchangeLibrary
{
    private List<ExchangeItem> mExchangeItems = new List<ExchangeItem>();

    public List<ExchangeItem> GetItems()
    {
        return mExchangeItems;
    }


    public void SortItems()
    {
        // List.Sort is not stable, so offers with the same availability may change relative order
        // between sorts.
        mExchangeItems.Sort(new ExchangeItemSorter());
    }

    public void ClearAll()
    {
        mExchangeItems.Clear();
    }

    public void AddItem(ExchangeItem item)
    {
        mExchangeItems.Add(item);
    }

    /// <summary>
    /// List.Find returns the first offer with this id, or null when none has it.
    /// </summary>
    public ExchangeItem GetExchangeItemById(int id)
    {
        System.Predicate<ExchangeItem> fm = delegate(ExchangeItem objItem)
        {
            return objItem.id == id;
        };
        return mExchangeItems.Find(fm);
    }

    public void RemoveExchangeItemById(int id)
    {
        System.Predicate<ExchangeItem> fm = delegate(ExchangeItem objItem)
        {
            return objItem.id == id;
        };
        // Removes every offer with the id, not just the first.
        mExchangeItems.RemoveAll(fm);
    }

    public int GetCanExchangeCount()
    {
        int count = 0;
        for (int i = 0; i < mExchangeItems.Count; ++i)
        {
            if(mExchangeItems[i].IsCanExchange())
            {
                ++count;
            }
        }
        return count;
    }
}
