/*
 * ShopItem wraps a ShopShopConfig and derives prices, remaining purchase counts and item types by
 * combining that config with ShopManager's per-shop buy log. ShopManager is a singleton assigned
 * in Awake; on every role-info event it rebuilds its item library from all ShopShop configs and
 * its gift library from ActivityShop configs whose time window is current. A timer registered in
 * Start fires daily at 00:00:00, drops buy logs and rebuilds gifts. Buy logs are replaced
 * wholesale from server history by UpdateBuyLog and bumped locally by IncreaseBuyLogTimes. The
 * sorters order shop and gift entries by UI weight, and ManagerError turns a network error code
 * into text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// a shop item see data @Config.ShopShopConfig include item and gift	
public class ShopItem
{
	/// <summary>
	/// Set by ShopManager.Init right after construction; every getter below dereferences it.
	/// </summary>
	public ShopShopConfig mShopConfig;
	public ShopShopConfig ShopConfig{get {return mShopConfig;}}
	
	// ShopConfig
	public int Id{ get { return mShopConfig.id;}}
	public string Head { get { return mShopConfig.head;}}
	public string Name { get { return mShopConfig.name;}}
	public string Desc { get { return mShopConfig.desc;}}
	
	// get buy puz price 
	public int GetPriceWithTimes(int times)
	{
		// times is the 1-based purchase number; once it runs past the array the last price
		// repeats, e.g. pricenum {10,20,50}: times 2 gives 20, times 5 gives 50.
		int price = 0;
		if (mShopConfig.pricenum.Length > times-1)
			price = mShopConfig.pricenum[times-1];
		else
			price = mShopConfig.pricenum[mShopConfig.pricenum.Length-1];
		
		return price;
	}
	public int PriceId{get { return mShopConfig.priceid;}}
    public string GetPriceDesc(int num)
    {
        ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(mShopConfig.id);

        // Produces the total price for num purchases followed by the currency text for the two
        // known price ids; any other price id yields an empty string.
        int priceNum = GetPriceNum(num);
        if (mShopConfig.priceid == 6000001)
        {
            return priceNum+Utility.getDescFromDef(200028);
        }
        else if (mShopConfig.priceid == 6000002)
        {
            return priceNum+Utility.getDescFromDef(200027);
        }

        return string.Empty;
    }
	
	public int GetPriceNum(int num)
	{
		// A count of 0 is priced as a single purchase.
		int buynum = num==0 ? 1 : num;
		ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(mShopConfig.id);
		// The next purchase number is the logged count plus one. Example with pricenum {10,20,50}:
		// no log and num 2 sums purchases 1 and 2, 10+20=30; log.times 1 and num 2 sums 20+50=70.
		int times = log==null ? 1 : log.times + 1;
		
		int price = 0;
		for (int i=0;i<buynum;i++)
		{			
			price += GetPriceWithTimes(times + i);
		}
		
		return price;
	}
	public string GetPriceTypeDesc()
	{
        // Same currency mapping as GetPriceDesc, without the number.
        if (mShopConfig.priceid == 6000001)
        {
            return Utility.getDescFromDef(200028);
        }
        else if (mShopConfig.priceid == 6000002)
        {
            return Utility.getDescFromDef(200027);
        }

        return string.Empty;
    }
	// return vipcan buytimes
	public int MaxBuyTimes{ 
		get{
			// Uses the role's current vip level through the reflection-based lookup, not
			// GetMaxTimesByVip.
			int vip = RoleManager.msInst.RoleInfo.vip;
			int buytimes = ShopManager.msInst.GetVipBuyTimes(this, vip);
			return buytimes;
		}
	}
	
	/// <summary>
	/// Counts how many more purchases the held currency could pay for, walking the tiered prices
	/// from the next purchase number and then spending the rest at the last nonzero price.
	/// </summary>
	public int getCanBuyCountByMoney()
    {
        int priceSetItemNum = mShopConfig.pricenum != null ? mShopConfig.pricenum.Length : 0;
        ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(this.Id);
        int alreadyBuyTimes = log != null ? log.times : 0;

        int alreadyUsePrice = 0;
        int testHavaMouey = 0;
        // The price id doubles as the special item id of the currency in the bag; no such item
        // counts as a balance of 0.
        BagItem hcItem = BagManager.msInst.GetSpcialItemById((EItemSpecialId)mShopConfig.priceid);
        int havaMoney = hcItem != null ? hcItem.num : 0;

        // A price that does not fit is skipped but later ones are still tried. Example: pricenum
        // {10,20,50}, 1 purchase logged, balance 100: index 1 takes 20, index 2 takes 50, used 70,
        // count 2.
        for (int i = alreadyBuyTimes; i < priceSetItemNum; i++)
        {
            // Zero entries are skipped, so free tiers add nothing to the count.
            if (mShopConfig.pricenum[i] != 0 && mShopConfig.pricenum[i] <= havaMoney - alreadyUsePrice)
            {
                alreadyUsePrice += mShopConfig.pricenum[i];
                testHavaMouey++;
            }
        }

        int lastPrice = 0;
        // Finds the last nonzero price in the array, used as the price of every purchase beyond
        // the table.
        for (int i = 0; i < priceSetItemNum; i++)
        {
           
            if (mShopConfig.pricenum[i] != 0)
            {
                lastPrice = mShopConfig.pricenum[i];
            }
        }
      
        if (lastPrice > 0)
        {
            // Continuing the example: lastPrice 50, remaining 30 adds 0, total 2; with a balance
            // of 200 the remaining 130 adds 2, total 4.
            testHavaMouey += (int)(havaMoney - alreadyUsePrice) / lastPrice;
        }

        if (priceSetItemNum > 0)
        {
            // With no price table (null or empty) the loops do nothing and 99 is returned instead.
            return testHavaMouey;
        }
        else
        {
            return 99;
        }
    }

	// return last buytimes
	public int LimitTimes{
		get
		{
			// Remaining purchases are the vip allowance minus logged times, e.g. allowance 5 with
			// 2 logged gives 3; the result goes negative if the log exceeds the allowance.
			int vip = RoleManager.msInst.RoleInfo.vip;
			int buytimes = ShopManager.msInst.GetVipBuyTimes(this, vip);
			ShopBuyLog log = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(this.Id);
			
			int indexTimes = log==null ? 0 : log.times;
			int lighttimes = buytimes - indexTimes;
			return lighttimes;
		}
	}
	
	public int ItemId{get { return mShopConfig.itemid;}}
	
	// get Item type
	public EItemPrimaryType GetItemPrimaryType()
	{
		// Looks up the shop's item in the item config table and returns its raw type, or None when
		// the item id has no config.
		Dictionary<int, ItemItemConfig> configs = ConfigMgr.Instance.ItemItem.configs;
		if (configs.ContainsKey(mShopConfig.itemid))
		{
			ItemItemConfig config = configs[mShopConfig.itemid];
			return (EItemPrimaryType)config.type;
		}
		
		return EItemPrimaryType.None;
	}
	
	// get Item type
	public EItemPrimaryType DetailType{
		// Like GetItemPrimaryType, but a Fuse item is refined by the type of the item its linkid
		// points to: 1 gives CardFuse, 2 EquipFuse, 4 SkillBookFuse, any other linked type stays
		// Fuse.
		get{
			Dictionary<int, ItemItemConfig> configs = ConfigMgr.Instance.ItemItem.configs;
			if (configs.ContainsKey(mShopConfig.itemid))
			{
				ItemItemConfig config = configs[mShopConfig.itemid];
				
				EItemPrimaryType type = (EItemPrimaryType)config.type;
				if (type == EItemPrimaryType.Fuse)
				{
					Dictionary<int, ItemItemConfig> itemConfigs = ConfigMgr.Instance.ItemItem.configs;
					if (itemConfigs.ContainsKey(config.linkid) == true)
					{
						if (itemConfigs[config.linkid].type == 1)
						{
							type = EItemPrimaryType.CardFuse;
						}
						if (itemConfigs[config.linkid].type == 2)
						{
							type = EItemPrimaryType.EquipFuse;
						}
						if (itemConfigs[config.linkid].type == 4)
						{
							type = EItemPrimaryType.SkillBookFuse;
						}
						// Returning here keeps the refined type; when linkid has no config the
						// code falls through and returns the raw Fuse type.
						return type;
					}
				}
				
				return (EItemPrimaryType)config.type;
			}
			return EItemPrimaryType.None;
		}
		
	}
	
	public int UIWeight{get{return mShopConfig.weight;}}
	
	/// <summary>
	/// Reads the per-level field vip1 to vip9; level 0 or above 9 logs an error and returns 0,
	/// which canBuy reads as no limit.
	/// </summary>
	public int GetMaxTimesByVip(int vip)
	{
		int times = 0;
        switch (vip)
        {
            case 1:
                times = mShopConfig.vip1;
                break;
            case 2:
                times = mShopConfig.vip2;
                break;
            case 3:
                times = mShopConfig.vip3;
                break;
            case 4:
                times = mShopConfig.vip4;
                break;
            case 5:
                times = mShopConfig.vip5;
                break;
            case 6:
                times = mShopConfig.vip6;
                break;
            case 7:
                times = mShopConfig.vip7;
                break;
            case 8:
                times = mShopConfig.vip8;
                break;
            case 9:
                times = mShopConfig.vip9;
                break;
            default:
                times = 0;
                Utility.LogError("vip level error ");
                break;
        }
        return times;        
	}
}


// a data clase for shop prticular item
public class ShopLibrary
{
	/// <summary>
	/// Items keep the order they were added until SortUIWeight is called.
	/// </summary>
	public List<ShopItem> mShopItems = new List<ShopItem>();
	
	public int GetItemCount()
	{
		return mShopItems.Count;
	}
	public void AddItem(ShopItem item)
	{
		mShopItems.Add(item);
	}
	
	public ShopItem GetItemAtIndex(int idx)
	{
		// Out-of-range indices give null rather than throwing.
		if (idx<0 || idx>=mShopItems.Count)
			return null;
		
		return mShopItems[idx];
	}
	
	public ShopItem GetItemById(int shopId)
	{
		System.Predicate<ShopItem> match = delegate(ShopItem obj) {
			return obj.Id == shopId;
		};
		// List.Find returns the first item with that id, or null when none matches.
		return mShopItems.Find(match);
	}
	
	public void ClearAll()
	{
		mShopItems.Clear();
	}
	
	public void SortUIWeight()
	{		
		// Sorts ascending by weight; List.Sort is not stable, so items with equal weight may
		// change order.
		mShopItems.Sort(new ShopItemUISorter());
	}
}

// shop manager{only for original items}
public class ShopManager : MonoBehaviour 
{
	/// <summary>
	/// Caches field access per config type for GetVipBuyTimes.
	/// </summary>
	private ReflectionDict reflectionDict = new ReflectionDict();
	
	// all item for shop
	private ShopLibrary mShopItemLibray = new ShopLibrary();
	
	private ShopGiftLibrary mGiftLibrary = new ShopGiftLibrary();
	private ShopGiftLogLibrary mGiftLogLibrary = new ShopGiftLogLibrary();
	private ShopBuyLogLibrary mBuyLogLibrary = new ShopBuyLogLibrary();
	
	private MallLibrary mMallLibrary = new MallLibrary();
	
	/// <summary>
	/// Assigned in Awake; ShopItem and other classes read it, so use before this Awake sees null.
	/// </summary>
	public static ShopManager msInst = null;
	void Awake()
	{
		msInst = this;
	}
		
	void Start () 
	{
		// Relies on Events and TimerUtility singletons already being assigned by their own Awake.
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, RoleInfoRes, this);
		// Day-of-month and day-of-week of -1 match any day, so TimeRes runs every day at 00:00:00.
		TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, TimeRes);
	}
	
	private void TimeRes()
	{
		// Iterates backwards so RemoveAt does not shift unvisited entries.
		for (int i=mBuyLogLibrary.mBuyLogs.Count-1;i>=0; i--)
		{
			ShopBuyLog item = mBuyLogLibrary.mBuyLogs[i];
			// A log survives only if some ActivityShop config with the same id has daily 0; every
			// other log, including plain shop items, is reset at the new day.
			bool dailyBuy = true;
			foreach(ActivityShopConfig config in ConfigMgr.Instance.ActivityShop.configs.Values)
			{
				if (config.daily == 0 && item.id == config.id)//not dailyBuy
				{
					dailyBuy = false;
				}
			}
			
			if (dailyBuy)
			{
				mBuyLogLibrary.mBuyLogs.RemoveAt(i);
			}
		}
		
		// Rebuilt because the new day may move gifts into or out of their time windows.
		InitGift();
	}
	
	private void RoleInfoRes(object param)
	{
		// Items are rebuilt before gifts; both start from empty, so repeated events do not
		// duplicate entries.
		Init();
		InitGift();
	}
	
	private void InitGift()
	{
		mGiftLibrary.ClearAll();
		Dictionary<int, ActivityShopConfig> configs = ConfigMgr.Instance.ActivityShop.configs;
		foreach(KeyValuePair<int, ActivityShopConfig> item in configs)
		{
			// Only activity configs whose start and stop time enclose now become gift items.
			if (Utility.isBetweenTime(item.Value.start_time, item.Value.stop_time))
			{
				ShopGiftItem giftItem = new ShopGiftItem();
				giftItem.mGiftConfig = item.Value;
				
				mGiftLibrary.AddItem(giftItem);
			}
		}
	
	}
	
	public void Init()
	{
		// clear shop library
		mShopItemLibray.ClearAll();
		
		// init shop library
		Dictionary<int, ShopShopConfig> configs = ConfigMgr.Instance.ShopShop.configs;
		// One ShopItem per ShopShop config in dictionary order; no weight sort happens here.
		foreach(KeyValuePair<int, ShopShopConfig> item in configs)
		{
			ShopItem shopItem = new ShopItem();
			shopItem.mShopConfig = item.Value;
		
			mShopItemLibray.AddItem(shopItem);
		}
	}
	
	/// <summary>
	/// Clears only the buy logs; the item and gift libraries are left intact.
	/// </summary>
	public void ClearAll()
	{
		mBuyLogLibrary.ClearAll();
	}
	
	public ShopLibrary ShopItemLibray { get { return mShopItemLibray; } }
	public ShopBuyLogLibrary BuyLogLibrary { get { return mBuyLogLibrary; } }
	
	public ShopGiftLibrary GiftLibrary { get { return mGiftLibrary; } }
	public ShopGiftLogLibrary GiftLogLibrary { get { return mGiftLogLibrary; } }
	public MallLibrary MallLibrary { get { return mMallLibrary; } }
	
	public bool hasGift 
	{ 
		get 
		{ 
			// Capsule 1 needs only its cooldown to have passed; capsule 3 also needs draws left.
			CapsuleItem capsul = CapsuleManager.msInst.CapsuleLib.QueryCapsule(1);
			if (capsul.leftTime < 0)//免费抽取
				return true;
			
			CapsuleItem capsule = CapsuleManager.msInst.CapsuleLib.QueryCapsule(3);
			if (capsule.leftTimes > 0 && capsule.leftTime < 0)//卡牌免费抽取
				return true;
			
			return false;
		} 
	}
	
	// find head, include item and gift
	public string[] GetHeadNames()
	{
		// Collects distinct icon paths, all under the Prop head folder, in first-seen order: shop
		// items first, then valid gifts.
		List<string> headNames = new List<string>();
		
		// item head
		for(int i=0; i<mShopItemLibray.GetItemCount(); i++)
		{
			ShopItem item = mShopItemLibray.GetItemAtIndex(i);
			string path = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Prop);
			string head = path + item.Head;
			
			int idx = headNames.IndexOf(head);
			if (idx == -1)
				headNames.Add(head);
		}
		
		// gift head
		ShopGiftLibrary giftLibrary = mGiftLibrary.GetValidGiftLibrary();
		for (int i=0;i<giftLibrary.GetItemCount();i++)
		{
			ShopGiftItem item = giftLibrary.GetItemAtIndex(i);
			string path = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Prop);
			string head = path + item.Head;
			
			if (headNames.IndexOf(head) == -1)
				headNames.Add(head);
		}
		
		return headNames.ToArray();
	}
	
	
	// get vip buytimes
	public int GetVipBuyTimes(ShopItem item, int vip)
	{
		// The field name is built from the level, e.g. vip 3 reads field "vip3"; when the lookup
		// yields null the allowance is 1.
		string attri = "vip" + vip;
		reflectionDict.ReflectionCacheEntry(item.mShopConfig.GetType());
		object vipvalue = reflectionDict.getDataFromAttriName(attri, item.mShopConfig);
		if (vipvalue != null)
		{
			int times = (int)vipvalue;
			return times;
		}
		return 1;
	}
	
	// update gift log
	public void UpdateGiftLog(StorageNP.GiftLog.ResponseData respData)
	{
		// Replaces the whole gift log with the server history; a null history leaves it empty.
		mGiftLogLibrary.ClearAll();
		
		if (respData.history != null)
		{
			for(int i=0; i<respData.history.Length; i++)
			{
				ShopGiftLogItem logItem = new ShopGiftLogItem();
				logItem.id = respData.history[i].id;
				logItem.times = respData.history[i].times;
				
				mGiftLogLibrary.AddItem(logItem);
			}
		}
	}
	
	// update buy log
	public void UpdateBuyLog(StorageNP.Get.BuyHistory[] histories)
	{
		// Replaces the whole buy log; a null array leaves it empty.
		mBuyLogLibrary.ClearAll();
		
		if (histories != null)
		{
			for(int i=0; i<histories.Length; i++)
			{
				ShopBuyLog item = new ShopBuyLog();
				item.id = histories[i].id;
				item.times = histories[i].times;
				
				mBuyLogLibrary.AddBuyLog(item);
			}
		}
	}
	
	// add buy log
	public void IncreaseBuyLogTimes(int shopId, int change)
	{
		// Adds change to an existing count, or creates the entry with change as its count.
		ShopBuyLog log = mBuyLogLibrary.QueryBuyLog(shopId);
		if (log != null)
		{
			log.times = log.times + change;
		}
		else
		{
			log = new ShopBuyLog();
			log.id = shopId;
			log.times = change;
			
			mBuyLogLibrary.AddBuyLog(log);
		}
	}
	
	// hasEnoughTimes
	public bool hasLogTimes(int shopId)
	{
		// Without a log entry this returns false. The limit is always the vip1 field regardless of
		// the role's level, and a limit of 0 counts as unlimited.
		ShopBuyLog log = mBuyLogLibrary.QueryBuyLog(shopId);
		if (log != null)
		{
			int buynum = ConfigMgr.Instance.ShopShop.configs[shopId].vip1;
			if (log.times < buynum || buynum == 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool canBuy(int shopId)
	{
		// Limit comes from the role's current vip level; 0 means no limit, e.g. allowance 3 with 3
		// logged returns false, allowance 0 always returns true.
		ShopItem item = mShopItemLibray.GetItemById(shopId);
		ShopBuyLog log = mBuyLogLibrary.QueryBuyLog(shopId);
		
		int vip = RoleManager.msInst.RoleInfo.vip;
		int buyTimes = item.GetMaxTimesByVip(vip);
		int haveBuyTimes = log != null ? log.times : 0;
		
		if (buyTimes != 0 && haveBuyTimes >= buyTimes)
			return false;
		
		return true;
	}
}

// sorter for shop
public class ShopItemUISorter: IComparer<ShopItem>
{
	/// <summary>
	/// Ascending by UIWeight; lower weights come first.
	/// </summary>
	public int Compare(ShopItem shop1, ShopItem shop2)
	{
		if (shop1.UIWeight > shop2.UIWeight)
			return 1;
		else if (shop1.UIWeight < shop2.UIWeight)
			return -1;
	
		return 0;
	}
}

// 商城、礼包混合排序
public class ShopAndGiftItemUISorter: IComparer<object>
{
	/// <summary>
	/// Any object that is not a ShopItem is read as a ShopGiftItem, so shop items and gifts sort on
	/// one weight scale.
	/// </summary>
	public int Compare(object shop1, object shop2)
	{
		int w1 = 0;
		int w2 = 0;
		ShopItem shopitem = shop1 as ShopItem;
		
		if( shopitem == null)
		{
			ShopGiftItem shopgiftitem1 = shop1 as ShopGiftItem;
			w1 = shopgiftitem1.mGiftConfig.weight;
		}
		else
		{
			w1 = shopitem.UIWeight;
		}
		ShopItem shopitem2 = shop2 as ShopItem;
		
		if( shopitem2 == null)
		{
			ShopGiftItem shopgiftitem2 = shop2 as ShopGiftItem;
			w2 = shopgiftitem2.mGiftConfig.weight;
		}
		else
		{
			w2 = shopitem2.UIWeight;
		}
		
		
		
		if (w1 > w2)
			return 1;
		else if (w1 < w2)
			return -1;
	
		return 0;
	}
}


public class ManagerError
{
	private int errorCode;
	public int ErrorCode
	{
		get { return errorCode;}
		set { errorCode = value;}
	}

	private string protocolApi;
	public string ProtocolApi
	{
		get { return protocolApi;}
		set { protocolApi = value; }
	}
	
	// net error
	public string ErrorString()
	{
		// Prefers the readable message for the code and falls back to the bare number.
		string desc = Utility.GetNetErrorString(errorCode);
		if (desc != null)
			return desc;
		
		return errorCode.ToString();
	}
	
	public override string ToString ()
	{
		// Includes the API name, so logs show which request failed.
		return string.Format ("error : {0} api :{1}", errorCode, protocolApi);
	}
}
