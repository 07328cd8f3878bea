/*
 * Keeps the player's inventory in six BagLibrary collections (cards, runes, equipment, props,
 * fragments, others) on a singleton MonoBehaviour. The storage.get response fills them wholesale,
 * and BagItemChange then patches them one item at a time. Each other request method registers a
 * listener, stores the operation's parameters in shared fields (mOpt*, mRuneId, mNum, cardID) and
 * sends the request. Its callback removes the listener, reads those fields back and reports
 * through Events. A second request of the same kind sent before the first reply overwrites those
 * fields. Query helpers build derived libraries and actor stat snapshots from the stored items and
 * config tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null until this component has woken.
	/// </summary>
	public static BagManager msInst = null;

	/// <summary>
	/// Gift id from the last RequestGetGift; ReqGetGiftCallback passes it to the gift log.
	/// </summary>
	private int mOptGiftId;
	/// <summary>
	/// Shop id from the last RequestBuy. ReqBuyCallback, GetOptShopItem and GetOptGiftItem look
	/// items up by it.
	/// </summary>
	private int mOptShopId;
	/// <summary>
	/// Quantity from the last RequestBuy; ReqBuyCallback adds it to the buy log.
	/// </summary>
	private int mOptShopQuantity;
	/// <summary>
	/// Item id from the last RequestUse; OptPropItem wraps it so ReqUseCallback can read the used
	/// prop's config.
	/// </summary>
	private uint mOptPropId;
	/// <summary>
	/// The argint of the last RequestUse, cast to int; ReqUseCallback uses it as an item config id
	/// to name rune or equip box rewards.
	/// </summary>
	private int mRuneId ;
	/// <summary>
	/// Count from the last RequestUse; it scales the Item alert and travels with GE_BAG_USE.
	/// </summary>
	private int mNum;
	/// <summary>
	/// Card id from the last RequestCardSynthetic, sent with GE_Card_Synthetic on success.
	/// </summary>
	private int cardID;

	/// <summary>
	/// One reusable stats holder: both QueryActorInfo overloads overwrite and return this same
	/// instance, so an earlier result changes on the next query.
	/// </summary>
	private QActorInfo mQInfo;

	/// <summary>
	/// Filled from the heros array of storage.get and updated by id in BagItemChange.
	/// </summary>
	BagLibrary mCardLibrary = new BagLibrary();	
	public BagLibrary CardLibrary{get { return mCardLibrary;}}
	
	/// <summary>
	/// Runes are looked up and updated by gid rather than id (GetBagRuneItem, UpdateItemByGid).
	/// </summary>
	BagLibrary mRuneLibrary = new BagLibrary();
	public BagLibrary RuneLibrary{get { return mRuneLibrary; } }

	/// <summary>
	/// Holds items whose config type is Equip or Reel.
	/// </summary>
	BagLibrary mEquipLibrary = new BagLibrary();
	public BagLibrary EquipLibrary{get { return mEquipLibrary; } }

	BagLibrary mPropLibrary = new BagLibrary();
	public BagLibrary PropLibrary { get { return mPropLibrary; } }

	/// <summary>
	/// Fuse items whose linkid config is of type Equip, Prop or Reel.
	/// </summary>
	BagLibrary mFragmentLibrary = new BagLibrary();
	public BagLibrary FragmentLibrary {get { return mFragmentLibrary;}}

	/// <summary>
	/// Catch-all for other types and for Fuse items linking elsewhere; the fixed-id counters below
	/// read only this library.
	/// </summary>
	BagLibrary mOtherLibrary = new BagLibrary();
	public BagLibrary OtherLibrary {get { return mOtherLibrary;}}

	/// <summary>
	/// A new BagItem is built from mOptPropId on every get, so its config-driven properties
	/// describe the used item and not a stored stack.
	/// </summary>
	public BagItem OptPropItem 
	{
		get 
		{
			BagItem bagItem = new BagItem(mOptPropId, 0, 1, 1, 0);
			return bagItem;
		}

	}

	/// <summary>
	/// Output library and scratch lists reused by EhatMaterialLibrary; each read clears and refills
	/// the library returned by the previous read.
	/// </summary>
	BagLibrary ehatMaterialLibrary = new BagLibrary();
	List<BagItem> equipPropMaterial = new List<BagItem>();
	List<BagItem> equipItemMaterial = new List<BagItem>();
	public BagLibrary EhatMaterialLibrary
	{
		get 
		{
			// All three buffers are emptied first; otherwise repeated reads would pile up
			// duplicates.
			equipPropMaterial.Clear();
			equipItemMaterial.Clear();

			ehatMaterialLibrary.CleanAll();

			// Props pass through a temporary library and SortProp before the mana > 0 filter, so
			// they enter the list in SortProp order.
			BagLibrary tmpLibrary = new BagLibrary();
			tmpLibrary.AddItemFromLibrary(PropLibrary);
			tmpLibrary.SortProp();

			for(int i = 0; i < tmpLibrary.BagItems.Count; i++)
			{
				BagItem tmpBagItem = tmpLibrary.BagItems[i];
				if(tmpBagItem.ItemConfig.mana > 0)
				{
					equipPropMaterial.Add(tmpBagItem);
				}
			}
			// Props and equipment are sorted separately and appended props first. Every prop
			// material therefore precedes every equipment material: props A (mana 5) and B (mana
			// 0) plus equipment C (mana 3) give [A, C].
			equipPropMaterial.Sort(new BagEquipStrengthMaterialItemSort());

			tmpLibrary.CleanAll();
			tmpLibrary.AddItemFromLibrary(EquipLibrary);
			tmpLibrary.SortEquip();

			for(int i = 0; i < tmpLibrary.BagItems.Count; i++)
			{
				BagItem tmpBagItem = tmpLibrary.BagItems[i];
				if(tmpBagItem.ItemConfig.mana > 0)
				{
					equipItemMaterial.Add(tmpBagItem);
				}
			}
			equipItemMaterial.Sort(new BagEquipStrengthMaterialItemSort());

			for(int i = 0; i < equipPropMaterial.Count; i++)
			{
				ehatMaterialLibrary.AddItem(equipPropMaterial[i]);
			}
			for(int i = 0; i < equipItemMaterial.Count; i++)
			{
				ehatMaterialLibrary.AddItem(equipItemMaterial[i]);
			}

			return ehatMaterialLibrary;
		}
	}



	/// <summary>
	/// Same reuse pattern as the equipment-material buffers, but the filter is runesexp &gt; 0.
	/// </summary>
	BagLibrary runeStrengthMaterialLibrary = new BagLibrary();
	List<BagItem> runePropMaterial = new List<BagItem>();
	List<BagItem> runeItemMaterial = new List<BagItem>();
	public BagLibrary RuneStrengthMaterialLibrary
	{
		get 
		{
			runePropMaterial.Clear();
			runeItemMaterial.Clear();

			runeStrengthMaterialLibrary.CleanAll();
			
			BagLibrary tmpLibrary = new BagLibrary();
			tmpLibrary.AddItemFromLibrary(PropLibrary);
			tmpLibrary.SortProp();
			
			for(int i = 0; i < tmpLibrary.BagItems.Count; i++)
			{
				BagItem tmpBagItem = tmpLibrary.BagItems[i];
				if(tmpBagItem.ItemConfig.runesexp > 0)
				{
					runePropMaterial.Add(tmpBagItem);
				}
			}
			runePropMaterial.Sort(new BagRuneStrengthMaterialItemSort());
			
			tmpLibrary.CleanAll();
			tmpLibrary.AddItemFromLibrary(EquipLibrary);
			tmpLibrary.SortEquip();
			
			for(int i = 0; i < tmpLibrary.BagItems.Count; i++)
			{
				BagItem tmpBagItem = tmpLibrary.BagItems[i];
				if(tmpBagItem.ItemConfig.runesexp > 0)
				{
					runeItemMaterial.Add(tmpBagItem);
				}
			}

			// Runes join the equipment-side list, skipping mounted ones (Mounted == 1) and any
			// with no runesexp. The cast relies on RuneLibrary holding BagRuneItem instances,
			// which are the only type this class puts there.
			for(int i = 0 ; i< RuneLibrary.BagItems.Count; ++i)
			{
				BagRuneItem tmpBagRuneItem = (BagRuneItem)RuneLibrary.BagItems[i];
				if(tmpBagRuneItem.Mounted == 1)
					continue;
				if(tmpBagRuneItem.ItemConfig.runesexp <= 0)
					continue;
				runeItemMaterial.Add(tmpBagRuneItem);
			}
			// This sort runs after the runes are merged, so equipment and free runes are ordered
			// together while props still come first.
			runeItemMaterial.Sort(new BagRuneStrengthMaterialItemSort());
			for(int i = 0; i < runePropMaterial.Count; i++)
			{
				runeStrengthMaterialLibrary.AddItem(runePropMaterial[i]);
			}
			for(int i = 0; i < runeItemMaterial.Count; i++)
			{
				runeStrengthMaterialLibrary.AddItem(runeItemMaterial[i]);
			}

			return runeStrengthMaterialLibrary;
		}
	}
	/// <summary>
	/// Empties every library, including both cached material libraries; auguryItemLibrary is left
	/// for ClearAuguryBagItem.
	/// </summary>
	public void ClearAll()
	{
		mCardLibrary.CleanAll();
		mEquipLibrary.CleanAll();
		mRuneLibrary.CleanAll();
		mPropLibrary.CleanAll();
		mOtherLibrary.CleanAll();
		mFragmentLibrary.CleanAll();
		ehatMaterialLibrary.CleanAll();
		runeStrengthMaterialLibrary.CleanAll();
	}
	/// <summary>
	/// Network.msInst must already be set when this runs, because RegisterResendRule dereferences
	/// it.
	/// </summary>
	private void Awake()
	{
		msInst = this;
		mQInfo = new QActorInfo();
		RegisterResendRule();
	}

	//注册网络重发请求条件
	private void RegisterResendRule()
	{
		// The two read-only queries are marked resendable, while the state-changing calls are
		// registered with AddIngoreAndGetBagApi; ReqQueue decides what each list means.
		Network.msInst.ReqQueue.AddResendApi("storage.get");
		Network.msInst.ReqQueue.AddResendApi("storage.giftlog");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.buy");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.sell");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.getgift");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.use");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("hero.fuse");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("hero.equipfuse");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.fuse");
		Network.msInst.ReqQueue.AddIngoreAndGetBagApi("storage.fuse3");
	}

	/// <summary>
	/// Collects distinct card-folder icon paths for the heads in the item, dwarf-buff and
	/// islet-buff configs; empty heads are logged and skipped. For example, two configs with the
	/// same head yield one path.
	/// </summary>
	public string[] GetHeadNames()
	{
		List<string> headList = new List<string>();
		
		foreach(ItemItemConfig conf in ConfigMgr.Instance.ItemItem.configs.Values)
		{
			// The path is built before the empty check, so that check is what keeps a bare folder
			// path out of the list.
			string cardPrefabName = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card)+conf.head;
			if(conf.head.Length == 0)
			{
				Utility.LogError("BagManager GetHeadNames card head error");
			}
			else if(headList.IndexOf(cardPrefabName) == -1)
			{
				headList.Add( cardPrefabName );
			}
		}

		//天工部件的icon
		foreach(DwarfBuffsConfig conf in ConfigMgr.Instance.DwarfBuffs.configs.Values)
		{
			string cardPrefabName = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card)+conf.head;
			if(conf.head.Length == 0)
			{
				Utility.LogError("BagManager GetHeadNames card head error");
			}
			else if(headList.IndexOf(cardPrefabName) == -1)
			{
				headList.Add( cardPrefabName );
			}
		}

		//岛屿加成的icon资源
		foreach(IsletBuffConfig conf in ConfigMgr.Instance.IsletBuff.configs.Values)
		{
			string cardPrefabName = IconSpriteManager.msInst.GetHeadFolder(EItemPrimaryType.Card)+conf.head;
			if(conf.head.Length == 0)
			{
				Utility.LogError("BagManager GetHeadNames card head error");
			}
			else if(headList.IndexOf(cardPrefabName) == -1)
			{
				headList.Add( cardPrefabName );
			}
		}
		return headList.ToArray();
	}
	#region totool
	// 检查背包是否满了
	public bool IsOverSpace()
	{
		// True exactly when OverSpaceType reports a type other than None.
		EItemPrimaryType type = OverSpaceType();
        if (type == EItemPrimaryType.None)
        {
			return false;
		}
		return true;
	}

	// 哪个背包已经满了
	public EItemPrimaryType OverSpaceType()
	{
        return EItemPrimaryType.None;
	}

	// 哪个背包已经满了
	public string OverSpaceName()
	{
		// Card, Equip, Reel and Prop map to localized names through description ids; any other
		// type, None included, returns string.Empty.
		string name = string.Empty;
		EItemPrimaryType type = OverSpaceType();
		if (type == EItemPrimaryType.Card)
		{
			name = Utility.getDescFromDef(200138);
		}
		else if (type == EItemPrimaryType.Equip)
		{
			name = Utility.getDescFromDef(200139);
		}
		else if (type == EItemPrimaryType.Reel)
		{
			name = Utility.getDescFromDef(200140);
		}
		else if (type == EItemPrimaryType.Prop)
		{
			name = Utility.getDescFromDef(200141);
		}
		return name;
	}

	#endregion

	public int GetFreeSpaceCard()
	{
		// Card, equipment and prop space are fixed constants; only rune space depends on the bag's
		// contents.
		return 10000;
	}
	public int GetFreeSpaceEquip()
	{
		return 10000;
	}
	public int GetFreeSpaceProp()
	{
		return 100000;
	}
	public int GetFreeSpaceRune()
	{
		// 500 minus the current rune count: 480 runes leave 20, and more than 500 give a negative
		// value.
		return 500 - mRuneLibrary.GetItemCount();
	}


	#region 获取物品

	public int GetMoneyNum()
	{
		// These counters read a fixed id from OtherLibrary only and return 0 when no stack exists
		// there.
		BagItem item = mOtherLibrary.GetItemById(6000001);
		if(item != null )
			return item.num;
		return 0;
	}

	public int GetIngotNum()
	{
		BagItem item = mOtherLibrary.GetItemById(6000002);
		if(item != null )
			return item.num;
		return 0;
	}
	
	public int GetIsletTokenNum(){
		BagItem item = mOtherLibrary.GetItemById(6000006);
		if( item != null )
			return item.num;
		return 0;
	}

	public int GetDwarfNum(){
		BagItem item = mOtherLibrary.GetItemById(6000007);
		if( item != null )
			return item.num;
		return 0;
	}

	public BagItem GetSpcialItemById(EItemSpecialId specialId)
	{
		return GetSpcialItemById((uint)specialId);
	}

	public BagItem GetSpcialItemById(uint specialId)
	{
		// OtherLibrary is searched, then PropLibrary. When neither has the id, a new BagItem
		// initialised from it is returned, so the result is never null.
		BagItem bagItem = mOtherLibrary.GetItemById(specialId);
		if(bagItem == null)
		{
			bagItem = mPropLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			bagItem = new BagItem();
			bagItem.InitWithId(specialId);
		}
		return bagItem;
	}
	
	public BagItem GetItemById(uint specialId)
	{
		// Id 0 is logged and yields null, the only null this method returns.
		if( specialId == 0 )
		{
			Utility.LogError("GetItemById == 0");
			return null;
		}

		// Libraries are searched in a fixed order (other, card, rune, equip, fragment, prop), and
		// the first match wins if an id sits in more than one.
		BagItem bagItem = mOtherLibrary.GetItemById(specialId);
		if(bagItem == null)
		{
			bagItem = mCardLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			bagItem = mRuneLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			bagItem = mEquipLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			bagItem = mFragmentLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			bagItem = mPropLibrary.GetItemById(specialId);
		}
		if(bagItem == null)
		{
			// Fallback builds a fresh item of the subclass matching the config type. The id must
			// exist in the config dictionary, or the indexer throws KeyNotFoundException.
			int type = ConfigMgr.Instance.ItemItem.configs[(int)specialId].type;
			if(type == (int)EItemPrimaryType.Card)
			{
				bagItem = new BagCardItem();
			}
			else if(type == (int)EItemPrimaryType.Equip)
			{
				bagItem = new BagEquipItem();
			}
			else if(type == (int)EItemPrimaryType.Rune)
			{
				bagItem = new BagRuneItem();
			}
			else
			{
				bagItem = new BagItem();
			}
			bagItem.InitWithId(specialId);
		}
		return bagItem;
	}




	public BagItem GetBagRuneItem(int _gid)
	{
		// Linear scan; returns the first rune whose gid matches, or null.
		for(int i =0; i < RuneLibrary.BagItems.Count; ++i)
		{
			if(RuneLibrary.BagItems[i].gid == _gid)
			{
				return RuneLibrary.BagItems[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Items gained while the game state is GS_Augury, added by AddAuguryItem; they are read by
	/// position and emptied by ClearAuguryBagItem.
	/// </summary>
	BagLibrary auguryItemLibrary = new BagLibrary();
	public BagItem GetAuguryBagItem(int _itemIndex)
	{
		// Negative or too-large indexes are logged and return null instead of throwing.
		if(_itemIndex < 0 || _itemIndex >= auguryItemLibrary.BagItems.Count)
		{
			Debug.LogError( "_itemIndex value error  " + _itemIndex );
			return null;
		}

		return auguryItemLibrary.BagItems[_itemIndex];
	}


	public void ClearAuguryBagItem()
	{
		auguryItemLibrary.CleanAll();
	}

	#endregion



	public ShopItem GetOptShopItem()
	{
		// Resolves the shop id saved by RequestBuy.
		ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById(mOptShopId);
		return shopItem;
	}
	
	public int GetOptShopQuantity()
	{
		return mOptShopQuantity;
	}
	
	public ShopGiftItem GetOptGiftItem()
	{
		// Looks up mOptShopId, the id saved by RequestBuy, in the gift library, just as
		// ReqBuyCallback checks both libraries with that id.
		ShopGiftItem shopItem = ShopManager.msInst.GiftLibrary.GetItemById(mOptShopId);
		return shopItem;
	}


	/// <summary>
	/// Decides whether ReqUseCallback shows reward alerts; each RequestUse overwrites it.
	/// </summary>
	bool mIsShowAlert = true;
	/// <summary>
	/// 更新玩家经验
	/// </summary>
	private void UpdateRoleExp()
	{
		// Pushes the Exp special item's count to RoleManager; BagItemChange calls this after its
		// default branch.
		BagItem expItem = GetSpcialItemById(EItemSpecialId.Exp);
		if(expItem != null)
			RoleManager.msInst.RoleExpChange(expItem.num);
	}



	/// <summary>
	/// 进化消耗的装备列表
	/// 按照优先级_baseStar_Gid排序
	/// </summary>
	/// <param name="gid"></param>
	/// <returns></returns>
	public List<BagItem> GetSameNameConsumesByGid(uint gid, EItemPrimaryType type)
	{
		// Only Equip is handled here: locked gids are excluded before FilterEvoItemsExcept selects
		// candidates for gid. The result is re-sorted in a new library, whose list is returned.
		List<BagItem> consumes = null ;
		if(type == EItemPrimaryType.Equip)
		{
			List<uint> filterGid = new List<uint>();
			filterGid.AddRange(mEquipLibrary.GetAllLockedGids());
			consumes = mEquipLibrary.FilterEvoItemsExcept(gid,filterGid);
		}
		BagLibrary tmpLibrary = new BagLibrary();
		tmpLibrary.AddItemFromList(consumes);
		tmpLibrary.SortItemByDefaultRule();
		return tmpLibrary.BagItems;
	}

	public BagItem GetSameNameConsumeById(uint id, EItemPrimaryType type)
	{
		// Returns the entry SortItemByDefaultRule puts last, or null when nothing matches.
		List<BagItem> consumes = GetSameNameConsumesById(id,type);
		if(consumes.Count > 0)
		{
			return consumes[consumes.Count - 1];
		}
		return null;
	}

	/// <summary>
	/// 进化消耗的装备列表
	/// 按照优先级_baseStar_Gid排序
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public List<BagItem> GetSameNameConsumesById(uint id, EItemPrimaryType type)
	{
		// The source library is chosen by type: equipment skips locked gids, runes drop mounted
		// ones, and props filter by id alone. Any other type, Card included, searches
		// OtherLibrary.
		List<BagItem> consumes = null ;
		if(type == EItemPrimaryType.Equip)
		{
			List<uint> filterGid = new List<uint>();
			filterGid.AddRange(mEquipLibrary.GetAllLockedGids());
			consumes = mEquipLibrary.FilterItemsById(id,filterGid);
		}
		else if(type == EItemPrimaryType.Prop)
		{
			consumes = mPropLibrary.FilterItemsById(id);
		}
		else if(type == EItemPrimaryType.Rune)
		{
			consumes = mRuneLibrary.FilterItemsById(id);
			// Walks backwards so RemoveAt does not shift entries still to visit: in [a,
			// b(mounted), c], removing b at index 1 leaves index 0 next.
			for( int i = consumes.Count - 1 ; i >= 0 ; i-- )
			{
				BagRuneItem item = consumes[i] as BagRuneItem;
				if(item.Mounted == 1)
				{
					consumes.RemoveAt(i);
				}
			}
		}
		else
		{
			consumes = mOtherLibrary.FilterItemsById(id);
		}
		BagLibrary tmpLibrary = new BagLibrary();
		tmpLibrary.AddItemFromList(consumes);
		tmpLibrary.SortItemByDefaultRule();
		return tmpLibrary.BagItems;
	}

	public List<BagItem> GetEvolutionConsumeEquip(uint gid)
	{
		List<BagItem> consumes = GetSameNameConsumesByGid(gid,EItemPrimaryType.Equip);
		return consumes;
	}

	#region 后台接口

	public void RequestGet()
	{
		// The listener is registered before sending and removed by ReqGetCallback.
		Network.msInst.AddMsgListener( "storage.get", typeof(StorageNP.Get.Response), new NetMsgListener( ReqGetCallback ),this );	
		
		StorageNP.Get.Request req = new StorageNP.Get.Request();
		Network.msInst.SendMsg( req );		
	}

	private void ReqGetCallback( object msg)
	{
		Network.msInst.RemoveMsgListener( this, "storage.get" );
		
		StorageNP.Get.Response resp = (StorageNP.Get.Response )msg;
		if(resp != null)
		{
			if( resp.errno == (int)  ErrorCode.ERROR_SUCCESS )
			{
				// Cards and runes are cleared unconditionally, so a null heros or runes array
				// leaves that library empty. The other four libraries are cleared only when others
				// is non-null.
				mCardLibrary.CleanAll();
				if(resp.data.heros != null )
				{
					for(int i = 0; i < resp.data.heros.Length; i ++ )
					{
						StorageNP.Get.CardItemData cardData = resp.data.heros[i];
						BagCardItem bagItem = new BagCardItem();
						bagItem.InitWithNetItem(cardData);
						mCardLibrary.AddItem(bagItem);
					}
				}
				
				mRuneLibrary.CleanAll();
				if(resp.data.runes != null )
				{
					for(int i = 0; i < resp.data.runes.Length; i ++ )
					{
						StorageNP.Get.RuneItemData runeData = resp.data.runes[i];
						BagRuneItem bagItem = new BagRuneItem();
						bagItem.InitWithNetItem(runeData);
						mRuneLibrary.AddItem(bagItem);
					}	
				}
				if(resp.data.others != null )
				{
					mEquipLibrary.CleanAll();
					mPropLibrary.CleanAll();
					mOtherLibrary.CleanAll();
					mFragmentLibrary.CleanAll();
					for(int i = 0; i < resp.data.others.Length; i ++ )
					{
						StorageNP.Get.ItemData item = resp.data.others[i];

						// Items absent from the config table are logged and dropped. Equip and
						// Reel go to equipment, Prop to props, and Fuse items are routed by their
						// link config. Every other type lands in OtherLibrary.
						if(ConfigMgr.Instance.ItemItem.configs.ContainsKey((int)item.id))
						{
							ItemItemConfig itemConfig = ConfigMgr.Instance.ItemItem.configs[(int)item.id];
							if(itemConfig.type == (int)EItemPrimaryType.Equip || itemConfig.type == (int)EItemPrimaryType.Reel)
							{
								BagEquipItem equipItem = new BagEquipItem(item.id,1, 1);
								equipItem.InitWithNetItem(item);
								mEquipLibrary.AddItem(equipItem);
							}
							else if(itemConfig.type == (int)EItemPrimaryType.Prop)
							{
								BagItem bagItem = new BagItem(item.id, 0, 1, 1, 0);
								bagItem.InitWithNetItem(item);
								mPropLibrary.AddItem(bagItem);
							}
							else if(itemConfig.type == (int)EItemPrimaryType.Fuse)
							{
								// A Fuse item linking to Equip, Prop or Reel is a fragment, and
								// any other link type goes to OtherLibrary. A missing link config
								// drops the item with a log.
								if(ConfigMgr.Instance.ItemItem.configs.ContainsKey(itemConfig.linkid))
								{
									ItemItemConfig linkItemConfig = ConfigMgr.Instance.ItemItem.configs[itemConfig.linkid];
									BagItem bagItem = new BagItem(item.id, 0, 1, 1, 0);
									bagItem.InitWithNetItem(item);
									if(linkItemConfig.type == (int)EItemPrimaryType.Equip
									   ||linkItemConfig.type == (int)EItemPrimaryType.Prop
									   ||linkItemConfig.type == (int)EItemPrimaryType.Reel)
									{
										mFragmentLibrary.AddItem(bagItem);
									}
									else
									{
										mOtherLibrary.AddItem(bagItem);
									}
								}
								else
								{
									Utility.LogError("ItemItemConfig  cant contain linkid ="+itemConfig.linkid +" id = " + item.id );
								}
							}
							else
							{
								BagItem bagItem = new BagItem(item.id, 0, 1, 1, 0);
								bagItem.InitWithNetItem(item);
								mOtherLibrary.AddItem(bagItem);
							}
						}
						else
						{
							Utility.LogError("ItemItemConfig cant contain id = " + item.id );
						}
					}
				}
				
				// Once the libraries are rebuilt, capsule and buy-log data from the same response
				// are handed on, then two events tell listeners to refresh.
				CapsuleManager.msInst.Init( resp.data.capsule );
				ShopManager.msInst.UpdateBuyLog( resp.data.buylog );
				Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_GET,null);
				Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE,null);
			}		
			else
			{
				// Failures become GE_MANAGER_ERROR carrying errno and the api name, the pattern
				// every callback here follows. A null response triggers nothing at all.
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.get";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}

	public void RequestBuy(int shopId, int num, BuyType type)
	{
		// The local balance check runs only for a known shop item priced in Ingot. If
		// GetPriceNum(3) is 150 and only 100 ingots are held, it fires cancel-pay, hides loading
		// and sends nothing.
		ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById(shopId);
		if(shopItem != null)
		{
			int totalPrice = shopItem.GetPriceNum( num );
			if(shopItem.ShopConfig.priceid == (int)EItemSpecialId.Ingot )
			{
				if(GetIngotNum() < totalPrice)
				{
					Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay,null );
					Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false); 
					return;
				}		
			}
		}


		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading,true ); 
		Network.msInst.AddMsgListener( "storage.buy", typeof(StorageNP.Buy.Response), new NetMsgListener( ReqBuyCallback ),this );		
		// Saved before sending so ReqBuyCallback can credit the buy log with this shop id and
		// quantity.
		mOptShopId = shopId;
		mOptShopQuantity = num;
		StorageNP.Buy.Request req = new StorageNP.Buy.Request(shopId, num, (uint)type);
		Network.msInst.SendMsg( req );
	}

	public void RequestBuySpecialItem(EItemSpecialId specialId, int num = 1)
	{
		// Shows loading itself and buys through the special item's LinkId, always as
		// BuyType.Ingot; RequestBuy hides loading again if the balance is too low.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true); 
		BagItem bagItem = new BagItem((uint)specialId, 0, 1, 1, 0);
		RequestBuy((int)bagItem.LinkId, num, BuyType.Ingot);
	}
	
	private void ReqBuyCallback( object msg)
	{
		// Loading is hidden first, so it clears on success, error or a null response.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false); 
		Network.msInst.RemoveMsgListener( this, "storage.buy" );
		
		StorageNP.Buy.Response resp = (StorageNP.Buy.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				// The buy log grows by the stored quantity. The IngotCapsule mission advances once
				// per Ingot-priced match, whatever the quantity, and again if a gift entry with
				// the same id is also Ingot-priced. Libraries are not changed here.
				ShopManager.msInst.IncreaseBuyLogTimes(mOptShopId, mOptShopQuantity);

				ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById(mOptShopId);
				ShopGiftItem shopGiftItem = ShopManager.msInst.GiftLibrary.GetItemById(mOptShopId);
				if(shopItem != null && shopItem.PriceId == (uint)EItemSpecialId.Ingot)
				{
					MissionManager.msInst.UpdateMissionNum(EMissionCondition.IngotCapsule,1,(int)EItemSpecialId.Ingot);
				}
				if(shopGiftItem != null && shopGiftItem.PriceId == (uint)EItemSpecialId.Ingot)
				{
					MissionManager.msInst.UpdateMissionNum(EMissionCondition.IngotCapsule,1,(int)EItemSpecialId.Ingot);
				}
				Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_BUY,null);
			}		
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.buy";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}
	
	public void RequestSell(List<BagItem> bagItems)
	{
		Network.msInst.AddMsgListener( "storage.sell", typeof(StorageNP.Sell.Response), new NetMsgListener( ReqSellCallback ),this );		
		
		StorageNP.Sell.Request req = new StorageNP.Sell.Request();
		// Each item's gid, id and num are copied in order; an empty list sends an empty array.
		StorageNP.Sell.ItemData[] items = new StorageNP.Sell.ItemData[bagItems.Count];
		for(int i = 0; i < bagItems.Count; i ++)
		{
			items[i] = new StorageNP.Sell.ItemData();
			items[i].gid = bagItems[i].gid;
			items[i].id = bagItems[i].id;
			items[i].num = bagItems[i].num;
		}
		req.data.items = items;
		Network.msInst.SendMsg( req );
	}

	private void ReqSellCallback( object msg)
	{
		Network.msInst.RemoveMsgListener( this, "storage.sell" );
		
		StorageNP.Sell.Response resp = (StorageNP.Sell.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				// Success shows a fixed alert and fires GE_BAG_SELL; this callback leaves the
				// libraries unchanged.
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100008);
				Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_SELL,null);
			}
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.sell";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}

	public void RequestGetGift(int id)
	{
		Network.msInst.AddMsgListener( "storage.getgift", typeof(StorageNP.GetGift.Response), new NetMsgListener( ReqGetGiftCallback ),this );		
		
		// Saved so ReqGetGiftCallback can update this gift's times in the gift log.
		mOptGiftId = id;
		StorageNP.GetGift.Request req = new StorageNP.GetGift.Request((uint)id);
		Network.msInst.SendMsg( req );
	}

	private void ReqGetGiftCallback( object msg)
	{
		Network.msInst.RemoveMsgListener( this, "storage.getgift" );
		
		StorageNP.GetGift.Response resp = (StorageNP.GetGift.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				ShopManager.msInst.GiftLogLibrary.UpdateTimes(mOptGiftId);
				Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_GETGIFT,null);
			}
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.getgift";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}	

	public void RequestGiftLog()
	{
		Network.msInst.AddMsgListener( "storage.giftlog", typeof(StorageNP.GiftLog.Response), new NetMsgListener( ReqGiftLogCallback ),this );		
		
		StorageNP.GiftLog.Request req = new StorageNP.GiftLog.Request();
		Network.msInst.SendMsg( req );
	}
	
	private void ReqGiftLogCallback( object msg)
	{
		Network.msInst.RemoveMsgListener( this, "storage.giftlog" );
		
		StorageNP.GiftLog.Response resp = (StorageNP.GiftLog.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				// Gift log data goes straight to ShopManager, and no event fires on success.
				ShopManager.msInst.UpdateGiftLog( resp.data );
			}
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.giftlog";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}

	public void RequestUse(uint itemId, uint argint, int num = 1, bool isShowAlert = true )
	{
		// Clears the capsule hero list, then stores the alert flag, item id, argint and count for
		// ReqUseCallback before sending.
		CapsuleManager.msInst.ClearHeroList();
		mIsShowAlert = isShowAlert;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true ); 

		Network.msInst.AddMsgListener( "storage.use", typeof(StorageNP.Use.Response), new NetMsgListener( ReqUseCallback ),this );		
		mOptPropId = itemId;
        mRuneId = (int)argint;
		mNum = num;
		Utility.Log(">>>>>>>>>> Use itemid = " + itemId);
		StorageNP.Use.Request req = new StorageNP.Use.Request(itemId, (int)argint, num );
		Network.msInst.SendMsg( req );
	}

	private void ReqUseCallback( object msg)
	{
		Network.msInst.RemoveMsgListener( this, "storage.use" );		
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false ); 
		StorageNP.Use.Response resp = (StorageNP.Use.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				// Branches on the use type of OptPropItem, which is rebuilt from mOptPropId on
				// each access.
				if(OptPropItem.PropUseType == EPropUseType.Vitality)
				{
					// Vitality and Stamina pass PropUseValue1 to RoleManager whether or not alerts
					// are on.
					RoleManager.msInst.RoleVitalityChanage(OptPropItem.PropUseValue1);
					if(mIsShowAlert)
					{
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300050, OptPropItem.PropUseValue1)); //体力获得MsgString
					}
				}
				else if(OptPropItem.PropUseType == EPropUseType.Stamina)
				{
					RoleManager.msInst.RoleStaminaChange(OptPropItem.PropUseValue1);
					if(mIsShowAlert)
					{
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300051, OptPropItem.PropUseValue1)); //耐力获得MsgString
					}
				}
				else if(OptPropItem.PropUseType == EPropUseType.RuneBox)
				{
					// Rune and equip boxes only alert, naming the item config at mRuneId; the
					// alert is skipped if that id has no config.
					if(mIsShowAlert && ConfigMgr.Instance.ItemItem.configs.ContainsKey( mRuneId ))
					{
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300056, ConfigMgr.Instance.ItemItem.configs[mRuneId].name));
					}
				}
				else if(OptPropItem.PropUseType == EPropUseType.EquipBox)
				{
					if(mIsShowAlert && ConfigMgr.Instance.ItemItem.configs.ContainsKey(mRuneId) )
					{
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300056, ConfigMgr.Instance.ItemItem.configs[mRuneId].name));
					}
				}
				else if(OptPropItem.PropUseType == EPropUseType.Item)
				{
					if(mIsShowAlert)
					{
						// Count is mNum times usevalue[1], and the name comes from the config at
						// usevalue[0]. Using 3 items with usevalue [id, 10] reports 30.
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300056, mNum * OptPropItem.ItemConfig.usevalue[1]+Utility.getDescFromDef(200187)+ConfigMgr.Instance.ItemItem.configs[OptPropItem.ItemConfig.usevalue[0]].name)); //获得物品：
					}
				}
				else if(OptPropItem.PropUseType == EPropUseType.Box)
				{
					if(mIsShowAlert)
					{
						// Box rewards come from the response's item and num. A card reward also
						// opens the summon view, but only when alerts are on.
						Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300056, resp.data.num + Utility.getDescFromDef(200187)+ConfigMgr.Instance.ItemItem.configs[(int)resp.data.item].name) ); //获得物品：
						if( ConfigMgr.Instance.ItemItem.configs[(int)resp.data.item].type == (int)EItemPrimaryType.Card )
						{
							UiTransmit.msInst.ShowSummonHero( (int)resp.data.item );
						}
					}
				}

				// Fires for every use type on success, carrying the requested count.
				Events.msInst.DispatchEvent(enumGameEvent.GE_BAG_USE,mNum);
			}			
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.use";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}

	public void BagItemChange(ItemChangeNP.ResponseData resp)
	{
		// Applies one server-pushed item change to the library matching its config type; ids
		// missing from the item table are logged and ignored.
		Dictionary<int, ItemItemConfig> configs = ConfigMgr.Instance.ItemItem.configs;
		if(!configs.ContainsKey((int)resp.id))
		{
			Utility.LogError("item table error");
			return;
		}
		ItemItemConfig itemConfig = configs.ContainsKey((int)resp.id) ? configs[(int)resp.id] : null;
		EItemPrimaryType type = (EItemPrimaryType)itemConfig.type;
		switch(type )
		{
		case EItemPrimaryType.Card:
			BagCardItem bagCard = new BagCardItem();
			bagCard.InitWithItemChangeResp(resp);
			mCardLibrary.UpdateItemById(bagCard);
			// HeroNum advances by one on every card change, whether or not the count rose.
			MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.HeroNum,1);
			break;
		case EItemPrimaryType.Rune:
			// The old count is read before the update so the gain can be computed. A rune stack
			// going from 2 to 5 reports 3 to GetRune with its quality, and a decrease reports
			// nothing. Every rune change goes to AddAuguryItem.
			int oldBagRuneNum = 0;
			int newBagRuneNum = 0;
			BagRuneItem bagRune = new BagRuneItem();
			bagRune.InitWithItemChangeResp(resp);
			BagItem oldBagRune = GetBagRuneItem((int)bagRune.gid);
			if(oldBagRune != null)
			{
				oldBagRuneNum = oldBagRune.num;
			}
			newBagRuneNum = bagRune.num;
			mRuneLibrary.UpdateItemByGid(bagRune);
			if(newBagRuneNum > oldBagRuneNum)
			{
				MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.GetRune, newBagRuneNum - oldBagRuneNum, (int)bagRune.Quality );
			}
			AddAuguryItem(bagRune);
			break;
		case EItemPrimaryType.Equip:
		case EItemPrimaryType.Reel:
			int oldBagEquipNum = 0;
			int newBagEquipNum = 0;
			BagEquipItem bagEquip = new BagEquipItem();
			bagEquip.InitWithItemChangeResp(resp);
			// The old count comes from GetItemById, which searches every library in order.
			// GetEquit counts gains only for Equip, never Reel.
			BagItem oldBagEquip = GetItemById(bagEquip.id);
			if(oldBagEquip != null)
			{
				oldBagEquipNum = oldBagEquip.num;
			}
			newBagEquipNum = bagEquip.num;
			mEquipLibrary.UpdateItemById(bagEquip);
			if(newBagEquipNum > oldBagEquipNum && itemConfig.type == (int)EItemPrimaryType.Equip) 
			{
				MissionManager.msInst.UpdateNoviceMissionNum(EMissionCondition.GetEquit, newBagEquipNum - oldBagEquipNum, (int)(bagEquip.Quality) );
			}
			break;
		case EItemPrimaryType.Prop:
			int oldBagPropNum = 0;
			int newBagPropNum = 0;
			BagItem bagProp = new BagItem();
			bagProp.InitWithItemChangeResp(resp);
			BagItem oldBagProp = GetItemById(bagProp.id);
			if(oldBagProp != null)
			{
				oldBagPropNum = oldBagProp.num;
			}
			newBagPropNum = bagProp.num;
			PropLibrary.UpdateItemById(bagProp);
			// Props reach the augury list only when their count grows.
			if(newBagPropNum > oldBagPropNum)
			{
				AddAuguryItem(bagProp);
			}
			break;
		case EItemPrimaryType.Fuse:
			// Routed like Fuse items in ReqGetCallback. If the link is absent from item config but
			// present in hero config, the change is dropped silently; if absent from both, it is
			// logged.
			if(ConfigMgr.Instance.ItemItem.configs.ContainsKey(itemConfig.linkid))
			{
				ItemItemConfig linkItemConfig = ConfigMgr.Instance.ItemItem.configs[itemConfig.linkid];
				BagItem bagItem = new BagItem();
				bagItem.InitWithItemChangeResp(resp);
				if(linkItemConfig.type == (int)EItemPrimaryType.Equip
				   ||linkItemConfig.type == (int)EItemPrimaryType.Prop
				   ||linkItemConfig.type == (int)EItemPrimaryType.Reel)
				{
					mFragmentLibrary.UpdateItemById(bagItem);
				}
				else
				{
					mOtherLibrary.UpdateItemById(bagItem);
				}
				AddAuguryItem(bagItem);
			}
			else  if(!ConfigMgr.Instance.HeroHero.configs.ContainsKey(itemConfig.linkid)) /// HeroConfig 用来保存原始如的战魂
			{
				Utility.LogError("ItemItemConfig  cant contain linkid ="+itemConfig.linkid +" id = " + itemConfig.id );
			}
			break;
		default:
			// Any other type updates OtherLibrary, then role exp is refreshed from the Exp special
			// item.
			BagItem bag = new BagItem();
			bag.InitWithItemChangeResp(resp);
			mOtherLibrary.UpdateItemById(bag);
			UpdateRoleExp();
			break;
		}
	}

	void AddAuguryItem(BagItem _bagItem)
	{
		// Items are recorded only while the game state is GS_Augury.
		if(State.msInst.GetGameState() == enumGameState.GS_Augury)
		{
			auguryItemLibrary.AddItem(_bagItem);
		}
	}



	public BagLibrary getManaLibrary()
	{
		// A new, unsorted library with equipment first, then props, keeping only items whose
		// config mana is above 0.
		BagLibrary manaLibrary = new BagLibrary();
		foreach(BagItem bag in mEquipLibrary.BagItems)
		{
			if(bag.ItemConfig.mana > 0)
			{
				manaLibrary.AddItem(bag);
			}
		}
		foreach(BagItem bag in mPropLibrary.BagItems)
		{
			if(bag.ItemConfig.mana > 0)
			{
				manaLibrary.AddItem(bag);
			}
		}
		return manaLibrary;
	}

	/// <summary>
	/// 天命强化专用
	/// </summary>
	/// <param name="_cardID"></param>
	public void RequestCardSynthetic(int _cardID )
	{
		// Saved so CardSynthetic_Callback can send it with GE_Card_Synthetic.
		cardID = _cardID;
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true );  
		Network.msInst.AddMsgListener( "hero.fuse", typeof(HeroNP.CardSynthetic.Response), new NetMsgListener( CardSynthetic_Callback ),this );
		HeroNP.CardSynthetic.Request req = new HeroNP.CardSynthetic.Request( _cardID );
		Network.msInst.SendMsg( req );
	}

	void CardSynthetic_Callback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false ); 
		Network.msInst.RemoveMsgListener( this, "hero.fuse" );
		HeroNP.CardSynthetic.Response resp = (HeroNP.CardSynthetic.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Card_Synthetic, cardID);
			}		
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "hero.fuse";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
			}
		}
	}

	/// <summary>
	/// 强化装备专用
	/// </summary>
	/// <param name="id"></param>
	public void RequestStorage_Fuse(int id )
	{
		// The callback hides loading, then on success shows a fixed alert and fires
		// GE_Storage_Fuse.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true ); 
		Network.msInst.AddMsgListener( "storage.fuse", typeof(StorageNP.Fuse.Response), new NetMsgListener( RequestStorage_FuseCallback ),this );
		StorageNP.Fuse.Request req = new StorageNP.Fuse.Request( id );
		Network.msInst.SendMsg( req );
	}
	
	void RequestStorage_FuseCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false ); 
		Network.msInst.RemoveMsgListener( this, "storage.fuse" );
		StorageNP.Fuse.Response resp = (StorageNP.Fuse.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100109); //100109剑灵获得
				Events.msInst.DispatchEvent(enumGameEvent.GE_Storage_Fuse,null);
			}		
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.fuse";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
				
				Utility.Log("Storage_Fuse澶辫触,errno="+resp.errno);
			}
		}
	}

	/// <summary>
	/// 装备强化专用
	/// </summary>
	/// <param name="id"></param>
	public void RequestStorage_EquipFuse(int id )
	{
		// Registered under hero.equipfuse but uses StorageNP.EquipFuse types. Success raises the
		// same alert and event as RequestStorage_Fuse.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true ); 
		Network.msInst.AddMsgListener( "hero.equipfuse", typeof(StorageNP.EquipFuse.Response), new NetMsgListener( RequestStorge_EquipFuseCallback ),this );
		StorageNP.EquipFuse.Request req = new StorageNP.EquipFuse.Request( id );
		Network.msInst.SendMsg( req );
	}

	void RequestStorge_EquipFuseCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false ); 
		Network.msInst.RemoveMsgListener( this, "hero.equipfuse" );
		StorageNP.EquipFuse.Response resp = (StorageNP.EquipFuse.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100109); //100109剑灵获得
				Events.msInst.DispatchEvent(enumGameEvent.GE_Storage_Fuse,null);
			}		
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "hero.equipfuse";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
				
				Utility.Log("Storge_EquipFuse澶辫触,errno="+resp.errno);
			}
		}
	}

	/// <summary>
	/// 一键强化专用
	/// </summary>
	/// <param name="list"></param>
	public void RequestStorage_FuseOneKey(List<StorageNP.FuseOneKey.RequestItem> list )
	{
		// The whole list goes as one array in a single storage.fuse3 request; success fires
		// GE_Storage_Fuse_OneKey with no payload.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true ); 
		Network.msInst.AddMsgListener( "storage.fuse3", typeof(StorageNP.FuseOneKey.Response), new NetMsgListener( RequestStorage_FuseOneKeyCallback ),this );
		StorageNP.FuseOneKey.Request req = new StorageNP.FuseOneKey.Request( list.ToArray() );
		Network.msInst.SendMsg( req );
	}

	void RequestStorage_FuseOneKeyCallback(object msg)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false ); 
		Network.msInst.RemoveMsgListener( this, "storage.fuse3" );
		StorageNP.FuseOneKey.Response resp = (StorageNP.FuseOneKey.Response)msg;
		if(resp != null)
		{
			if( resp.errno == (int)ErrorCode.ERROR_SUCCESS )
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Storage_Fuse_OneKey, null);
			}		
			else
			{
				ManagerError managerError = new ManagerError();
				managerError.ErrorCode = resp.errno;
				managerError.ProtocolApi = "storage.fuse3";
				Events.msInst.DispatchEvent(enumGameEvent.GE_MANAGER_ERROR,managerError);
				
				Utility.Log("Storage_FuseOneKey澶辫触,errno="+resp.errno);
			}
		}
	}

	#endregion
	//查询当前英雄属性查询属性数据 
	public QActorInfo QueryActorInfo(BagCardItem item )
	{
		// Builds and initialises a self-side HProperty from the card's id, star, evo and level,
		// then copies fifteen stats into the shared mQInfo. A null item returns null.
		if (null != item) 
		{
			HProperty hData = new HProperty(item,ActorCamp.AC_SelfH,1,(int)item.id,item.star,item.evo,item.level);
			hData.Init(true);
			
			mQInfo.mfHp = hData.mfHpCur;
			mQInfo.mfPHurt = hData.mfPHurt;
			mQInfo.mfMHurt = hData.mfMHurt;
			mQInfo.mfPD = hData.mfPD;
			mQInfo.mfMD = hData.mfMD;
			mQInfo.mfCrit = hData.mfCrit;
			mQInfo.mfDodge = hData.mfDodge;
			mQInfo.mfDBDodge = hData.mfDBDodge;
			mQInfo.mfBCure = hData.mfCureB;
			mQInfo.mfPHit = hData.mfPHit;
			mQInfo.mfMHit = hData.mfMHit;
			mQInfo.mfSt = hData.mfStCur;
			mQInfo.mfFp = hData.mfFpCur;
			mQInfo.mfIp = hData.mfIpCur;
			mQInfo.mfMpMax = hData.mfMpMax;
			hData = null;
			return mQInfo;
		}
		return null;
	}
	//查询怪物属性数据
	public QActorInfo QueryActorInfo(int id, int level )
	{
		// Unknown monster ids return null. Known ones are built at the given level, with the other
		// numeric constructor arguments fixed at 1, and fill the same mQInfo as the card overload.
		if(ConfigMgr.Instance.MonsterMonster.configs.ContainsKey( id )){
			MProperty mData = new MProperty(ActorCamp.AC_Monster,1,id,1,1,level);
			mData.Init(true);
			
			mQInfo.mfHp = mData.mfHpCur;
			mQInfo.mfPHurt = mData.mfPHurt;
			mQInfo.mfMHurt = mData.mfMHurt;
			mQInfo.mfPD = mData.mfPD;
			mQInfo.mfMD = mData.mfMD;
			mQInfo.mfCrit = mData.mfCrit;
			mQInfo.mfDodge = mData.mfDodge;
			mQInfo.mfDBDodge = mData.mfDBDodge;
			mQInfo.mfBCure = mData.mfCureB;
			mQInfo.mfPHit = mData.mfPHit;
			mQInfo.mfMHit = mData.mfMHit;
			mQInfo.mfSt = mData.mfStCur;
			mQInfo.mfFp = mData.mfFpCur;
			mQInfo.mfIp = mData.mfIpCur;
			mQInfo.mfMpMax = mData.mfMpMax;
			mData = null;
			return mQInfo;
		}
		return null;
	}	
}
