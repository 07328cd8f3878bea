/*
 * Wraps one inventory entry as its server fields (gid, id, level, num, ts) plus the ItemItemConfig
 * row found by id, and exposes properties that read that row. The file also holds the IComparer
 * classes used to order bag lists. A BagItem is filled by a constructor or an Init method, and
 * each one looks up id in ConfigMgr.Instance.ItemItem.configs before copying fields. Most
 * properties read mItemConfig directly, so they need a resolved row. The comparers read frame,
 * num, ts, level and config values, share their common orderings through BagItemCommonCompare, and
 * return a negative value to place the first item earlier.
 */
using System.Collections.Generic;

/// <summary>
/// 物品项
/// 玩家背包中的已有物品，
/// 上阵的某个卡自身的装备，武学，符石都可以包装成一个BagItem类
/// </summary>
public class BagItem
{
    /// <summary>
    /// These five values are copied straight from server data or constructor arguments; id is the
    /// key into the item table, and the initializer's level of 1 only applies when no constructor
    /// or Init overrides it.
    /// </summary>
    public uint gid;
    public uint id;
    public int level = 1;
    public int num;
    public int ts;

    /// <summary>
    /// 加载数据时填写数据库中对应物品项数据
    /// </summary>
    protected ItemItemConfig mItemConfig;

    /// <summary>
    /// 构造函数，空id
    /// </summary>
    public BagItem()
    {
        // The parameterless constructor leaves ItemConfig null and sets level to 0 over the field
        // initializer; Clone and the BagRuneItem constructor start from this state.
        this.id = 0;
        this.gid = 0;
        this.level = 0;
        this.num = 0;
        this.ts = 0;
    }

    public BagItem(uint id, uint gid = 0, int level = 1, int num = 1, int ts = 0)
    {
        // A missing id is logged but not fatal: ItemConfig becomes null while id and the other
        // arguments are still stored, so config-backed properties such as Name have no row to
        // read.
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        if (itemItemConfigs.ContainsKey((int)id) == false)
        {
            Utility.LogError("item table error id=" + id);
        }
        ItemItemConfig itemItemConfig = itemItemConfigs.ContainsKey((int)id) ? itemItemConfigs[(int)id] : null;

        this.ItemConfig = itemItemConfig;
        this.id = id;
        this.gid = gid;
        this.level = level;
        this.num = num;
        this.ts = ts;
    }

    /// <summary>
    /// 一般默认初始化函数
    /// 通过数据库中id读取对一条应数据
    /// </summary>
    /// <param name="itemData"></param>
    public virtual void InitWithNetItem(StorageNP.Get.ItemData itemData)
    {
        // Unlike the other initializers, a missing id returns before any field is copied, so the
        // item keeps whatever values it already held.
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        if (itemItemConfigs.ContainsKey((int)itemData.id) == false)
        {
            Utility.LogError("item table error");
            return;
        }
        ItemItemConfig itemItemConfig = itemItemConfigs[(int)itemData.id];

        this.ItemConfig = itemItemConfig;
        this.gid = itemData.gid;
        this.id = itemData.id;
        this.num = itemData.num;
        this.level = itemData.level;
        this.ts = itemData.ts;
    }

    //获得和背包物品改变返回的数据时，通过id获得钻石，金币，武学之心等混杂型数据
    public virtual void InitWithItemChangeResp(ItemChangeNP.ResponseData itemData)
    {
        // A missing id only logs; all five fields are still copied and ItemConfig is set to null.
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        if (itemItemConfigs.ContainsKey((int)itemData.id) == false)
        {
            Utility.LogError("item table error");
        }
        ItemItemConfig itemItemConfig = itemItemConfigs.ContainsKey((int)itemData.id) ? itemItemConfigs[(int)itemData.id] : null;

        this.ItemConfig = itemItemConfig;
        this.gid = itemData.gid;
        this.id = itemData.id;
        this.num = itemData.num;
        this.level = itemData.level;
        this.ts = itemData.ts;
    }

    /// <summary>
    /// 一般默认初始化函数
    /// 通过数据库中id读取对一条应数据
    /// </summary>
    /// <param name="id"></param>
    public void InitWithId(uint id)
    {
        // Only ItemConfig and id change here; gid, level, num and ts keep their current values.
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        if (itemItemConfigs.ContainsKey((int)id) == false)
        {
            Utility.LogError("item table error");
        }
        ItemItemConfig itemItemConfig = itemItemConfigs.ContainsKey((int)id) ? itemItemConfigs[(int)id] : null;

        this.ItemConfig = itemItemConfig;
        this.id = id;
    }

    public virtual BagItem Clone()
    {
        // This base version always builds a plain BagItem, so fields of a subclass are not carried
        // over; the config row is shared by reference, not duplicated.
        BagItem bagItem = new BagItem();
        bagItem.gid = this.gid;
        bagItem.id = this.id;
        bagItem.level = this.level;
        bagItem.num = this.num;
        bagItem.ts = this.ts;
        bagItem.ItemConfig = this.mItemConfig;

        return bagItem;
    }

    public ItemItemConfig ItemConfig
    {
        get
        {
            return mItemConfig;
        }
        set
        {
            mItemConfig = value;
        }
    }

    /// <summary>
    /// Name, Desc, PrimaryType, DetailType, SellConfigs, LinkId, OverLap and the use-type members
    /// read mItemConfig with no null check, so they require an id that was found in the item table.
    /// </summary>
    public string Name
    {
        get
        {
            return mItemConfig.name;
        }
    }

    public string Desc
    {
        get
        {
            return mItemConfig.desc;
        }
    }

    public string Head
    {
        get
        {
            // Falls back to "head_default" only when the row's head field is null.
            if (mItemConfig.head != null)
                return mItemConfig.head;
            else
                return "head_default";
        }
    }

    /// <summary>
    /// 一级类型
    /// </summary>
    public EItemPrimaryType PrimaryType
    {
        get
        {
            return (EItemPrimaryType)mItemConfig.type;
        }
    }

    /// <summary>
    /// 细分的物品类型
    /// 结合表结构来看并不细分。。。
    /// </summary>
    public EItemPrimaryType DetailType
    {
        get
        {
            // Reads the same type column with the same cast as PrimaryType, so the two always
            // agree.
            EItemPrimaryType type = (EItemPrimaryType)mItemConfig.type;
            return type;
        }
    }

    public int quality
    {
        get
        {
            // quality is the row's frame value, the same column the common comparers order by.
            return ItemConfig.frame;
        }
    }

    public ItemItemSellConfig[] SellConfigs
    {
        get
        {
            return mItemConfig.sell;
        }
    }

    /// <summary>
    /// 卡片、装备、技能书的碎片对应卡片、装备、技能书的id
    /// </summary>
    public uint LinkId
    {
        get
        {
            return (uint)mItemConfig.linkid;
        }
    }

    public bool CanUse()
    {
        // Any non-zero usetype counts as usable; PropUseType casts that same value.
        return mItemConfig.usetype != 0;
    }

    public EPropUseType PropUseType
    {
        get
        {
            return (EPropUseType)mItemConfig.usetype;
        }
    }

    //可编组道具包含的内容
    public BagItem PropUseGetItem
    {
        get
        {
            // usevalue[0] becomes the contained item id and usevalue[1] its count, with gid 0,
            // level 1 and ts 0; e.g. usevalue {7, 3} yields a BagItem with id 7 and num 3. A new
            // object, with its own table lookup, is built on every read.
            BagItem bagItem = new BagItem((uint)mItemConfig.usevalue[0], 0, 1, mItemConfig.usevalue[1], 0);
            return bagItem;
        }
    }

    public int PropUseValue1
    {
        get
        {
            return mItemConfig.usevalue[0];
        }
    }

    public int OverLap
    {
        get
        {
            return mItemConfig.overlap;
        }
    }

    public bool IsFuse {
        get
        {

            // True for exactly five type values: CardFuse, EquipFuse, Fragment, SkillBookFuse and
            // Fuse.
            return DetailType == EItemPrimaryType.CardFuse || DetailType == EItemPrimaryType.EquipFuse || DetailType == EItemPrimaryType.Fragment
                || DetailType == EItemPrimaryType.SkillBookFuse || DetailType == EItemPrimaryType.Fuse;
        }
    }

    public EItemEvaluationType EvaluationType
    {
        get
        {
            // The base class always reports None.
            return EItemEvaluationType.None;
        }
    }

    public bool IsSimpleTip()
    { 
        //一些特定物品id直接显示tip
        if (this.id == 6000001 || this.id == 6000002 || this.id == 5000009 || this.id == 6000003 || this.id == 5000010 
            || this.id == 5000004 || this.id == 6000004 || this.id == 5000002 || this.id == 5000062 || this.id == 5000037)
            return true;
        // Every id outside the ten listed above, including 0, returns false.
        return false;
    }
}

/// <summary>
/// Orders by three keys in turn: evaluation, then quality, then level, each checked only when the
/// previous key ties.
/// </summary>
public class BagItemDefaultSorter : IComparer<BagItem>
{
	public BagItemDefaultSorter()
	{}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{
		int ret = 0;

		ret = CompareEvaluation(bagItem1, bagItem2);
		if(ret == 0)
		{
			ret = CompareQuality(bagItem1, bagItem2);
			if(ret == 0)
			{
				// 品质相同时按强化等级比较
				ret = CompareLevel(bagItem1.level, bagItem2.level);
			}
		}
		return ret;
	}

	public int CompareEvaluation(BagItem bagItem1, BagItem bagItem2)
	{
		// Only bagItem1's type picks the branch, and both arguments are then read as BagCardItem;
		// for any other type this step ties. Lower evaluation sorts first, since eval1 > eval2
		// yields 1.
		if ( bagItem1.PrimaryType == EItemPrimaryType.Card )
		{
			EItemEvaluationType eval1 = (bagItem1 as BagCardItem).EvaluationType;
			EItemEvaluationType eval2 = (bagItem2 as BagCardItem).EvaluationType;

			if ( eval1 > eval2 )
			{
				return 1;
			}
			else if (eval1 < eval2)
			{
				return -1;
			}

		}
		return 0;
	}

	public int CompareQuality(BagItem bagItem1, BagItem bagItem2)
	{
		int quality1 = 0;
		int quality2 = 0;

		// Cards compare Evo and equipment compares BagEquipItem.Quality; any other type leaves
		// both at 0 and ties. Higher values sort first, e.g. Evo 5 against Evo 3 yields -1.
		if (bagItem1.PrimaryType == EItemPrimaryType.Card)
		{
			quality1 = (bagItem1 as BagCardItem).Evo;
			quality2 = (bagItem2 as BagCardItem).Evo;
		}
		else if (bagItem1.PrimaryType == EItemPrimaryType.Equip)
		{
			quality1 = (bagItem1 as BagEquipItem).Quality;
			quality2 = (bagItem2 as BagEquipItem).Quality;
		}

		if (quality1 > quality2)
		{
			return -1;
		}
		else if (quality1 < quality2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	public int CompareLevel(int level1, int level2)
	{
		// Higher level sorts first.
		if (level1 > level2)
		{
			return -1;
		}
		else if (level1 < level2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
}

public class BagItemStarSort : IComparer<BagItem>
{
	public BagItemStarSort()
	{
		
	}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{ 
		// Reports every pair as equal, so it imposes no order.
		return 0;
	}
}


/// <summary>
/// 装备列表排序
/// </summary>
public class BagEquipItemSort : IComparer<BagItem>
{
	public BagEquipItemSort()
	{
	
	}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{
		 return BagItemCommonCompare.Compare_usenum(bagItem1, bagItem2);
	}
}

/// <summary>
/// 碎片列表排序
/// </summary>
public class BagFragmentItemSort : IComparer<BagItem>
{ 
	public BagFragmentItemSort()
	{
		;
	}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{
        // If either item lacks a fuse config the pair ties. With both configs, an item whose num
        // reaches its required num goes ahead of one that does not; e.g. num 10 needing 5 against
        // num 2 needing 8 gives -1. Items on the same side of their thresholds fall back to
        // Compare_usenum.
        if (ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)bagItem1.id) && ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)bagItem2.id))
        {
            ItemFuseConfig itemFuseConfig1 = ConfigMgr.Instance.ItemFuse.configs[(int)bagItem1.id];
            ItemFuseConfig itemFuseConfig2 = ConfigMgr.Instance.ItemFuse.configs[(int)bagItem2.id];

            if ((bagItem1.num >= itemFuseConfig1.num && bagItem2.num >= itemFuseConfig2.num)
                || (bagItem1.num < itemFuseConfig1.num && bagItem2.num < itemFuseConfig2.num))
            {
                //数量上满足条件的优先排序
                return BagItemCommonCompare.Compare_usenum(bagItem1, bagItem2);
            }
            else if (bagItem1.num >= itemFuseConfig1.num && bagItem2.num < itemFuseConfig2.num)
            {
                return -1;
            }
            else
            { 
                return 1;
            }
        }
        return 0;
	}
}


public class BagRuneItemSort : IComparer<BagItem>
{
	public BagRuneItemSort()
	{
		;
	}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{
        return BagItemCommonCompare.Compare_nonum(bagItem1,bagItem2);
	}
}


/// <summary>
/// 符石强化材料符合排列
/// </summary>
public class BagRuneStrengthMaterialItemSort : IComparer<BagItem>
{
    public BagRuneStrengthMaterialItemSort()
    {
        ;
    }

    public int Compare(BagItem _bagRuneItem1, BagItem _bagRuneItem2)
    {
        // Ascending by the runesexp column, so lower values come first; both items need a resolved
        // ItemConfig.
        return BagItemCommonCompare.Compare_StrengthMaterial( _bagRuneItem1.ItemConfig.runesexp, _bagRuneItem2.ItemConfig.runesexp );
    }
}

public class BagEquipStrengthMaterialItemSort : IComparer<BagItem>
{
    public BagEquipStrengthMaterialItemSort()
    {
        ;
    }

    public int Compare(BagItem _bagEquipItem1, BagItem _bagEquipItem2)
    {
        // Ascending by the mana column, with the same ItemConfig requirement as the rune material
        // sort.
        return BagItemCommonCompare.Compare_StrengthMaterial(_bagEquipItem1.ItemConfig.mana, _bagEquipItem2.ItemConfig.mana);
    }
}

public class BagItemCommonCompare
{
    public BagItemCommonCompare()
    {

    }

    /// <summary>
    /// Higher frame first; on equal frame the smaller ts comes first, e.g. ts 100 before ts 200,
    /// and num is never consulted.
    /// </summary>
    public static int Compare_nonum(BagItem bagItem1, BagItem bagItem2)
    {
        if (bagItem1.ItemConfig.frame == bagItem2.ItemConfig.frame)
        {
            if ((bagItem1.ts == bagItem2.ts))
            {
                return 0;
            }
            else if (bagItem1.ts > bagItem2.ts)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        else if (bagItem1.ItemConfig.frame > bagItem2.ItemConfig.frame)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Higher frame first, then larger num, then larger ts, which is the opposite ts direction from
    /// Compare_nonum.
    /// </summary>
    public static int Compare_usenum(BagItem bagItem1, BagItem bagItem2)
    {
        if (bagItem1.ItemConfig.frame == bagItem2.ItemConfig.frame)
        {
            if (bagItem1.num == bagItem2.num)
            {
                if ((bagItem1.ts == bagItem2.ts))
                {
                    return 0;
                }
                else if (bagItem1.ts > bagItem2.ts)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (bagItem1.num > bagItem2.num)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else if (bagItem1.ItemConfig.frame > bagItem2.ItemConfig.frame)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    public static int Compare_StrengthMaterial(int _value, int _value1)
    {
        // Plain ascending comparison of two ints.
        if (_value == _value1)
        {
            return 0;
        }
        else if (_value > _value1)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}

//使用中道具在前，可使用条件道具次之，其他按照原先顺序
public class BagItemStaticSort : IComparer<BagItem>
{
    public BagItemStaticSort()
	{}

	public int Compare(BagItem bagItem1, BagItem bagItem2)
	{
        // Items with a positive usetype come before those without, and among them the higher id
        // comes first; two items without a positive usetype tie, leaving their relative order to
        // the sort algorithm.
        if (bagItem1.ItemConfig.usetype > 0 && bagItem2.ItemConfig.usetype > 0)
        {
            if (bagItem1.id > bagItem2.id)
            {
                return -1;
            }
            else if (bagItem1.id < bagItem2.id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if (bagItem1.ItemConfig.usetype > 0)
        {
            return -1;
        }
        else if (bagItem2.ItemConfig.usetype > 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
	}
}
