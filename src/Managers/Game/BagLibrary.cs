/*
 * Keeps one ordered in-memory list of bag items and offers lookup, filtering, counting and sorting
 * over it. Items come in through AddItem and its list and library variants. The update methods
 * replace the entry matched by gid or id, and they delete it when the incoming count is zero or
 * less. Lookups scan the list and return the first match, so duplicate gids or ids resolve to
 * whichever entry comes first. The sort methods reorder the list in place, and some then split
 * stacks larger than OverLap into several entries, so indices held before a sort are not valid
 * after it.
 */
using System.Collections.Generic;
using System.Linq;

public class BagLibrary
{
	/// <summary>
	/// The single list behind every operation; BagItems hands out this same instance, so changes
	/// made through it are changes to the bag.
	/// </summary>
	private List<BagItem> mBagItems = new List<BagItem>();
	public BagLibrary()
	{
	}
	#region 基本操作
    public List<BagItem> BagItems
    {
        get
        {
           return mBagItems;
        }
    }

    public int GetItemCount()
    {
        return mBagItems.Count;
    }

    /// <summary>
    /// Returns null instead of throwing for any index outside 0..Count-1, which lets callers loop
    /// without their own bounds checks.
    /// </summary>
    public BagItem GetItemAtIndex(int idx)
    {
        if (idx<0 || idx>=mBagItems.Count)
        {
            return null;
        }
        return mBagItems[idx];
    }

    public void AddItem(BagItem item)
    {
        mBagItems.Add(item);
    }

    /// <summary>
    /// Removes the first entry with the same gid, then appends the incoming item only if num &gt;
    /// 0. An update with num 0 therefore acts as a delete, and a kept item moves to the end of the
    /// list.
    /// </summary>
    public void UpdateItemByGid(BagItem item)
    {
        BagItem find = mBagItems.Find(obj => obj.gid == item.gid);
        if (find != null)
        {
            mBagItems.Remove(find);
        }
        if (item.num > 0)
        {
            mBagItems.Add(item);
        }
    }

    /// <summary>
    /// Same replace-or-delete as UpdateItemByGid but matched by id, and the larger ts is kept.
    /// Example: stored ts 50, incoming ts 30 and num 2 gives an appended item with ts 50. When
    /// nothing matches, ts stays 0 and the incoming value is kept unless it is negative.
    /// </summary>
    public void UpdateItemById(BagItem item)
    {
		BagItem find = mBagItems.Find(obj=>obj.id == item.id);
        int ts = 0;
		if (find != null)
		{
            ts = find.ts;
			mBagItems.Remove(find);
		}
		if (item.num > 0)
		{
            if (item.ts < ts)
            {
                item.ts = ts;
            }
			mBagItems.Add(item);
		}
    }

	public void AddItemFromList(List<BagItem> items)
	{
		for (int i = 0; i < items.Count;i++ )
			AddItem(items[i]);
	}

    public void AddItemFromLibrary(BagLibrary library)
    {
        // IndexOf compares with Equals, which is reference equality unless BagItem overrides it,
        // so only items already present in this list are skipped; each check scans the whole list.
        for (int i = 0; i < library.GetItemCount(); i++)
        {
            //特殊处理，避免重复添加
            if (mBagItems.IndexOf(library.GetItemAtIndex(i)) == -1)
                AddItem(library.GetItemAtIndex(i));
        }

    }
	#endregion

	#region 搜索
    /// <summary>
    /// Out-of-range indices are dropped silently, so the result can be shorter than the input; a
    /// repeated index yields the same item twice.
    /// </summary>
    public List<BagItem> GetItemsWithIndices(List<int> indices)  
    {
        List<BagItem> items = new List<BagItem>();
		foreach(int idx in indices)
		{
            if (idx >= 0 && idx < mBagItems.Count)
            {
                items.Add(mBagItems[idx]);
            }
		}
		return items;
    }

    public BagItem GetItemByGid(uint gid)
    {
        return mBagItems.Find(obj => obj.gid == gid);
    }

    /// <summary>
    /// Results follow the order of gids rather than bag order, and gids with no match are left out.
    /// </summary>
    public List<BagItem> GetItemsByGids(List<uint> gids)
    {
        List<BagItem> items = new List<BagItem>();
        foreach (uint gid in gids)
        {
            BagItem item = mBagItems.Find(obj => obj.gid == gid);
            if (item != null)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public BagItem GetItemById(uint id)
    {
		return mBagItems.Find(obj => obj.id == id);
    }

    public BagItem GetItemByLinkId(uint linkId)
    {
        return mBagItems.Find(obj => obj.LinkId == linkId);
    }
    #endregion

    /// <summary>
    /// Empties the shared list in place, so any reference obtained through BagItems sees an empty
    /// bag too.
    /// </summary>
    public void CleanAll()
    {
        mBagItems.Clear();
    }

	#region 队伍编辑
    public bool hasSameCard(int id){
        foreach(var item in mBagItems){
            if(item.DetailType == EItemPrimaryType.Card){
            }
        }
        return false;
    }
	#endregion

    #region 过滤器
    public List<BagItem> FilterItemsByPrimaryType(EItemPrimaryType type)
    {
        List<BagItem> items = new List<BagItem>();
        foreach (BagItem item in mBagItems)
        {
            if (type == item.PrimaryType)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public List<BagItem> FilterItemsById(uint id)
    {
        return FilterItemsById(id, new List<uint>());
    }

    /// <summary>
    /// Keeps items whose id matches, except those whose gid is listed; each Contains call is a
    /// linear scan of exceptGids.
    /// </summary>
    public List<BagItem> FilterItemsById(uint id, List<uint> exceptGids)
    {
        List<BagItem> items = new List<BagItem>();
        foreach (BagItem item in mBagItems)
        {
            if (id == item.id && !exceptGids.Contains(item.gid))
            {
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// Card entries pass only when both their profession and their evaluation are in the given
    /// lists; Equip entries are added with no checks; all other primary types are left out.
    /// </summary>
    public List<BagItem> FilterItemByConditions(List<EItemProfType> profs, List<EItemEvaluationType> evaluations, List<EItemStarType> stars)
    {
        List<BagItem> items = new List<BagItem>();
        foreach (BagItem b in mBagItems)
        {
            if (b.PrimaryType == EItemPrimaryType.Card)
            {
                BagCardItem card = b as BagCardItem;
                if (profs.Contains(card.ProfType) && evaluations.Contains(card.EvaluationType))
                {
                    items.Add(b);
                }
            }
            else if (b.PrimaryType == EItemPrimaryType.Equip)
            {
                items.Add(b);
            }
        }
        return items;
    }

    /// <summary>
    /// Sorts the candidates with BagItemDefaultSorter and returns the last one, the item that
    /// sorter places at the end. Returns null when the source gid is missing or nothing matches.
    /// </summary>
    public BagItem GetEvoItemByGid(uint gid, uint evoId, List<uint> exceptGids)
    {
        List<BagItem> items = FilterEvoItemsExcept(gid, evoId, exceptGids);
        if (items.Count > 0)
        {
            items.Sort(new BagItemDefaultSorter());
            return items[items.Count - 1];
        }
        return null;
    }

    public List<BagItem> FilterEvoItemsExcept(uint gid, uint evoId)
    {
        return FilterEvoItemsExcept(gid, evoId, new List<uint>());
    }

    /// <summary>
    /// Uses the source item's own id as evoId, so this finds other items sharing that id. A missing
    /// gid passes 0, and the called overload then logs and returns an empty list.
    /// </summary>
    public List<BagItem> FilterEvoItemsExcept(uint gid, List<uint> gids)
    {
        BagItem sourcesItem = GetItemByGid(gid);
        return FilterEvoItemsExcept(gid, sourcesItem != null ? sourcesItem.id : 0, gids);
    }

    /// <summary>
    /// The source item must exist, otherwise an error is logged. Candidates need id == evoId, and
    /// they must be neither the source itself nor in the exception list.
    /// </summary>
    public List<BagItem> FilterEvoItemsExcept(uint gid, uint evoId, List<uint> gids)
    {
        BagItem sourcesItem = GetItemByGid(gid);// 源
        List<BagItem> items = new List<BagItem>();
        if (sourcesItem == null)
        {
            Utility.LogError("Bag dont have gid == " + gid);
            return items;
        }
        foreach (BagItem item in mBagItems)
        {
            if (item.gid != gid && item.id == evoId && !gids.Contains(item.gid))
            {
                items.Add(item);
            }
        }
        return items;
    }

    public List<BagItem> FilterItemsExcept(List<uint> gids)
    {
        List<BagItem> items = new List<BagItem>();
        foreach (BagItem item in mBagItems)
        {
            if (!gids.Contains(item.gid))
            {
                items.Add(item);
            }
        }
        return items;
    }
    #endregion

    #region 排序
    #region 通用排序
    /// <summary>
    /// List.Sort is not stable, so items the comparer treats as equal may change relative order.
    /// </summary>
    public void SortItemByDefaultRule()
    {
        mBagItems.Sort(new BagItemDefaultSorter());
    } 
    #endregion


    /// <summary>
    /// Sorts and trims a copy, and the live list is replaced only after both steps finish.
    /// </summary>
    public void SortCard()
    {
        List<BagItem> copyItem = new List<BagItem>(mBagItems);
        copyItem.Sort(new BagItemDefaultSorter());
        List<BagItem> trimItem = TrimCardSameName(copyItem);
        mBagItems.Clear();
        mBagItems.AddRange(trimItem);
    }

    /// <summary>
    /// TrimOverlap runs after sorting, and a split stack's pieces take its sorted position.
    /// </summary>
    public void SortFragment()
    {
        mBagItems.Sort(new BagFragmentItemSort());
        TrimOverlap();
    }

	/// <summary>
	/// Runes are sorted only; their stacks are not split.
	/// </summary>
	public void SortRune()
	{
		mBagItems.Sort(new BagRuneItemSort());
	}

    public void SortEquip()
    {
        mBagItems.Sort(new BagEquipItemSort());
        TrimOverlap();
    }

    public void SortProp()
    {
        mBagItems.Sort(new BagItemStaticSort());
        TrimOverlap();
    }
    /// <summary>
    /// Same ordering as SortProp, but oversized stacks stay as single entries.
    /// </summary>
    public void SortPropNormal()
    {
        mBagItems.Sort(new BagItemStaticSort());
    }

    private List<BagItem> TrimCardSameName(List<BagItem> items)
    {
        List<BagItem> copyItem = new List<BagItem>(items);
        List<BagItem> trimItem = new List<BagItem>();
        while (copyItem.Count > 0)
        {
            List<BagItem> sameNameItem = new List<BagItem>();
            BagItem firstItem = copyItem[0];
            trimItem.Add(firstItem);
            sameNameItem.Add(firstItem);
            for (int i = 1; i < copyItem.Count; i++)
            {
                BagCardItem firstCardItem = firstItem as BagCardItem;
                BagCardItem card = copyItem[i] as BagCardItem;
                {
                    trimItem.Add(copyItem[i]);
                    sameNameItem.Add(copyItem[i]);
                }
            }

            foreach (BagItem item in sameNameItem)
            {
                copyItem.Remove(item);
            }
            sameNameItem.Clear();
        }
        return trimItem;
    }

    /// <summary>
    /// Groups entries by id while keeping first-seen order. It takes the first remaining item,
    /// appends it and every later item with the same id, removes them and repeats. Example: ids
    /// A,B,A,C become A,A,B,C.
    /// </summary>
    private List<BagItem> TrimEquipSameName(List<BagItem> items)
    {
        List<BagItem> copyItem = new List<BagItem>(items);
        List<BagItem> trimItem = new List<BagItem>();
        while (copyItem.Count > 0)
        {
            List<BagItem> sameNameItem = new List<BagItem>();
            BagItem firstItem = copyItem[0];
            trimItem.Add(firstItem);
            sameNameItem.Add(firstItem);
            for (int i = 1; i < copyItem.Count; i++)
            {
                if (firstItem.id == copyItem[i].id)
                {
                    trimItem.Add(copyItem[i]);
                    sameNameItem.Add(copyItem[i]);
                }
            }

            foreach (BagItem item in sameNameItem)
            {
                copyItem.Remove(item);
            }
            sameNameItem.Clear();
        }
        return trimItem;
    }

    /// <summary>
    /// Rebuilds the list. Entries with num ≤ OverLap are kept as the same objects, and larger
    /// stacks are replaced by several new entries.
    /// </summary>
    private void TrimOverlap()
    {
        List<BagItem> copyItems = new List<BagItem>(mBagItems);
        mBagItems.Clear();
        for (int i = 0; i < copyItems.Count; i++)
        {
            BagItem item = copyItems[i];
            if (item.num > item.OverLap)
            {
                // Ceiling division. Example: num 25 and OverLap 10 give 25/10+1 = 3 pieces; num 20
                // gives exactly 2.
                int overLapCount = item.num % item.OverLap == 0 ? item.num / item.OverLap : item.num / item.OverLap + 1;
                for (int j = overLapCount - 1; j >= 0; j--)
                {
                    int itemOverlap = item.OverLap;
                    // The first piece created (j == overLapCount-1) takes the remainder. For 25
                    // with OverLap 10 the pieces are 5, 10, 10; for an exact multiple every piece
                    // is full.
                    if (j == overLapCount - 1)
                    {
                        itemOverlap = item.num % item.OverLap == 0 ? item.OverLap : item.num % item.OverLap;
                    }
                    // Equip pieces are new BagEquipItem objects built from the id alone, so they
                    // do not carry the original gid. Other pieces copy id, gid and level, so
                    // several entries share one gid and gid lookups find the first.
                    if (item.DetailType == EItemPrimaryType.Equip)
                    {
                        BagEquipItem itemEquip = new BagEquipItem(item.id, 1, 1);
                        itemEquip.num = itemOverlap;
                        mBagItems.Add(itemEquip);
                    }
                    else
                    {
                        BagItem itemBag = new BagItem(item.id, item.gid, item.level, itemOverlap, 0);
                        mBagItems.Add(itemBag);
                    }

                }
            }
            else
            {
                mBagItems.Add(item);
            }

        }
    } 
    #endregion



	public List<uint> GetAllLockedGids()
	{
		List<uint> gids = new List<uint>();
		foreach(var v in mBagItems){
		}
		return gids;
	}

    #region 玩家行为统计
    /// <summary>
    /// These counters count entries, not quantities; after a sort that splits stacks, one item can
    /// count several times.
    /// </summary>
    public int GetCardCnt()
    {
        int num = 0;
        foreach (BagItem bag in mBagItems)
        {
            if (bag.PrimaryType == EItemPrimaryType.Card)
            {
                num++;
            }
        }
        return num;
    }

    public int GetEquipCnt()
    {
        int num = 0;
        foreach (BagItem bag in mBagItems)
        {
            if (bag.PrimaryType == EItemPrimaryType.Equip)
            {
                num++;
            }
        }
        return num;
    }

    public int GetRuneCnt()
    {
        int num = 0;
        foreach (BagItem bag in mBagItems)
        {
            if (bag.PrimaryType == EItemPrimaryType.Rune)
            {
                num++;
            }
        }
        return num;
    }

    public int GetSkillbookCnt()
    {
        int num = 0;
        foreach (BagItem bag in mBagItems)
        {
            // Skill books are counted through the Reel primary type.
            if (bag.PrimaryType == EItemPrimaryType.Reel)
            {
                num++;
            }
        }
        return num;
    }

    public int GetPropCnt()
    {
        int num = 0;
        foreach (BagItem bag in mBagItems)
        {
            if (bag.PrimaryType == EItemPrimaryType.Prop)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// The int id is compared with the uint field after both widen to long, so a negative id never
    /// matches and gives -1. Otherwise it returns the first matching index.
    /// </summary>
    public int GetIndexById(int id)
    {
        for (var i = 0; i < mBagItems.Count; i++ )
        {
            if (mBagItems[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }

    #endregion
}
