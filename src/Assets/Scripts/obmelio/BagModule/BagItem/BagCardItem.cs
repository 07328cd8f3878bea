/*
 * Models one hero card in the bag: its level, evo stage and star, six equipment slots and six rune
 * slots, and the stats and upgrade flags derived from them. A constructor or Init fills id and
 * configs from the ConfigMgr tables. The network and PVP init paths then fill equipedItems through
 * InitEquip and the rune data through either InitRuneWithNetItem, which stores gids to be looked
 * up in the player's rune bag, or InitRuneWithRival, which keeps rune items on the card; isRival
 * tells SlotRuneLibrary which source to read. Stat getters scale config values by StagecoefConfig
 * (keyed by evo) and StarConfig (keyed by star), then add equipment and rune bonuses.
 * SlotRuneLibrary and SlotEquipLib refresh their slots on every read, so they follow the latest
 * equipment and rune data.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagCardItem : BagItem
{
    // evo级别 
    public int evo = 1;
    // 星级
    public int star = 1;
    // 载入card 负面状态时,载入的血和蓝value
    private float hp;
    /// <summary>
    /// hp and mp are set only by the DwarfNP team overload of InitWithPvpCard; every other init
    /// path leaves both at 0.
    /// </summary>
    private float mp;

    /// <summary>
    /// Backing field for CardConfig. Init leaves it null when the id has no HeroHero row, and
    /// Model, SModel, ProfType and the stat getters read it without a null check.
    /// </summary>
    public HeroHeroConfig mCardConfig;
    //装备id列表
    public StorageNP.Get.EquipItemData[] mEquips;

    // 造物数组
    public int[] runeGidList;
    /// <summary>
    /// Filled only by InitRuneWithRival. SlotRuneLibrary reads it when isRival is true, while
    /// runeGidList serves the own-card path.
    /// </summary>
    public BagRuneItem[] runeItemList;
    /// <summary>
    /// Set by whichever InitRune method ran last, and it decides which rune source SlotRuneLibrary
    /// reads.
    /// </summary>
    private bool isRival;
    /// <summary>
    /// Created with six slots on the first read of SlotRuneLibrary. CheckSameRune reads this field
    /// directly, so SlotRuneLibrary must have been read at least once before calling it.
    /// </summary>
    private SlotRuneItemLibrary slotRuneLibrary;

    // 装备数组
    public BagEquipItem[] equipedItems;
    /// <summary>
    /// Created with six slots on the first read of SlotEquipLib and reused after that.
    /// </summary>
    private SlotEquipItemLibrary mSlotEquipLib;

    /// <summary>
    /// Created on the first read of CardSkillLib.
    /// </summary>
    private CardSkillLibrary mCardSkillLib;

    /// <summary>
    /// Zeroes the identity fields and leaves both configs unset; Clone builds its copy through this
    /// constructor and then assigns the fields.
    /// </summary>
    public BagCardItem()
        : base()
    {
        id = 0;
        gid = 0;
        level = 0;
        num = 0;
    }

    /// <summary>
    /// Unlike calling Init alone, this also takes star from the HeroHero row. That Dictionary
    /// indexer throws KeyNotFoundException when id has no row, whereas Init itself accepts a
    /// missing row and stores a null config.
    /// </summary>
    public BagCardItem(uint id, uint gid = 0, int level = 1, int num = 1)
    {
        Init(id, gid, level, num);
        star = ConfigMgr.Instance.HeroHero.configs[(int)id].star;
    }

    public float HP
    {
        get { return hp; }
    }
    
    public float MP
    {
        get { return mp; }
    }

    /// <summary>
    /// Scans every HeroStage row and returns a new list of the rows whose id equals this card's id.
    /// The list is empty when no row matches.
    /// </summary>
    public List<HeroStageConfig> HeroStageConfig
    {
        get
        {
            List<HeroStageConfig> ret = new List<HeroStageConfig>();
            foreach (KeyValuePair<int, HeroStageConfig> kv in ConfigMgr.Instance.HeroStage.configs)
            {
                if (kv.Value.id == this.id)
                {
                    ret.Add(kv.Value);
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// Keyed by evo, so the stage coefficient used by power and by the base stat getters follows
    /// the card's current stage; an evo with no row makes this throw.
    /// </summary>
    public HeroStagecoefConfig StagecoefConfig
    {
        get { return ConfigMgr.Instance.HeroStagecoef.configs[this.evo]; }
    }

    /// <summary>
    /// 设置id，以及配置文件一些数据
    /// </summary>
    /// <param name="id">物品ID</param>
    /// <param name="gid">物品唯一ID</param>
    /// <param name="level">等级</param>
    /// <param name="num">堆叠数量</param>
    public void Init(uint id, uint gid = 0, int level = 1, int num = 1)
    {                                                  
        this.id = id;
        this.gid = gid;
        this.level = level;
        this.num = num;
        Dictionary<int, ItemItemConfig> itemItemConfigs= ConfigMgr.Instance.ItemItem.configs;
        Dictionary<int, HeroHeroConfig> heroHeroConfigs = ConfigMgr.Instance.HeroHero.configs;
        // A missing table row gives a null config instead of throwing, so a card id without an
        // item row or a hero row still initialises.
        ItemItemConfig outItemConfig = itemItemConfigs.ContainsKey( (int) this.id ) ? itemItemConfigs[(int) this.id] : null;
        HeroHeroConfig outCardConfig = heroHeroConfigs.ContainsKey( (int) this.id ) ? heroHeroConfigs[(int) this.id] : null;

        this.ItemConfig = outItemConfig;
        this.CardConfig = outCardConfig;
    }

    // 初始化装备和造物
    public void InitEquip( StorageNP.Get.EquipItemData[] equips )
    {
        // The caller's array is kept as is, and the loop below also rewrites the ids of its
        // entries.
        mEquips = equips;
        if (equips != null)
        {
            // Always six slots, whatever equips.Length is. An entry whose id is 0 stays null, and
            // that marks an empty slot for canEvo, SlotEquipLib and the stat getters.
            BagEquipItem[] equipItems = new BagEquipItem[6];
            for (int i = 0; i < equips.Length; i++)
            {
                BagEquipItem bagItem = null;
                if (equips[i].id != 0)
                {
                    bagItem = new BagEquipItem();
                    // 根据英雄的事件逻辑,加载装备信息
                    foreach ( HeroStageConfig heroStagelConfigItem in ConfigMgr.Instance.HeroStage.configs.Values )
                    {
                        // The matching row is the HeroStage row for this hero at the current evo.
                        // If none matches, the slot still gets a BagEquipItem that was never
                        // filled from network data, not null.
                        if( this.id == heroStagelConfigItem.id && this.evo == heroStagelConfigItem.stage )
                        {
                            // The slot's id is replaced by the equipment id the stage row lists at
                            // position i, so the slot holds the current stage's equipment; the
                            // rest of equips[i], such as exp, still comes from the server data.
                            equips[i].id = (uint)heroStagelConfigItem.equip[i];
                            bagItem.InitWithNetItem( equips[i] );
                        }
                    }
                }
                equipItems[i] = bagItem;
            }
            equipedItems = equipItems;
        }
        else
        {
            // A null equips array leaves no slots at all. canEvo then returns false and the stat
            // getters count no equipment.
            equipedItems = null;
        }
    }
    
    // 初始化造物
    private void InitRuneWithRival(StorageNP.Get.RuneItemData[] _runeGidList)
    {
        // The card is marked as a rival so SlotRuneLibrary reads runeItemList instead of looking
        // gids up in the player's rune bag.
        isRival = true;
        if (_runeGidList != null && _runeGidList.Length > 0)
        {
            // Six slots. A null entry in the input leaves its slot null, while an entry with id 0
            // becomes an empty BagRuneItem that is not filled from network data.
            runeItemList = new BagRuneItem[6];
            for (int i = 0; i < _runeGidList.Length; i++)
            {
                if (_runeGidList[i] != null)
                {
                    runeItemList[i] = new BagRuneItem();
                    if (_runeGidList[i].id != 0)
                    {
                        runeItemList[i].InitWithNetRival(_runeGidList[i]);
                    }
                }

            }
        }
        else
        {
            // A null or empty input clears runeItemList, and SlotRuneLibrary then shows every
            // rival slot as empty.
            runeItemList = null;
        }
    }

    /// <summary>
    /// Own-card path: it stores gids only. A null input becomes six zero gids, which GetRuneGid and
    /// SlotRuneLibrary read as empty slots; a non-null input array is kept by reference.
    /// </summary>
    private void InitRuneWithNetItem(int[] _runeGidList)
    {
        isRival = false;
        if (_runeGidList == null)
        {
            runeGidList = new int[6];
        }
        else
        {
            runeGidList = _runeGidList;
        }
    }

    /// <summary>
    /// Returns 0, the empty-slot value, for a missing list or an index outside it, so callers can
    /// pass any slot index.
    /// </summary>
    public int GetRuneGid(int _index)
    {
        if (runeGidList == null || _index >= runeGidList.Length || _index < 0)
        {
            return 0;
        }
        return runeGidList[_index];
    }

    public int GetRuneGidCount()
    {
        if (runeGidList == null)
        {
            return 0;
        }
        return runeGidList.Length;
    }

    /// <summary>
    /// Takes a 1-based slot position: _pos 1 writes runeGidList[0], and a position outside
    /// 1..Length is ignored. The new gid shows up the next time SlotRuneLibrary is read.
    /// </summary>
    public void UpdateRuneSlot(int _pos, int _gid)
    {
        int index = _pos - 1;
        if (index < 0 || index >= runeGidList.Length)
        {
            return;
        }
        runeGidList[index] = _gid;
    }

    public SlotRuneItemLibrary SlotRuneLibrary
    {
        get
        {
            // Slots are numbered 1 to 6 here, matching the 1-based positions used by
            // UpdateRuneSlot and CheckSameRune.
            if (slotRuneLibrary == null)
            {
                slotRuneLibrary = new SlotRuneItemLibrary();
                for (int i = 0; i < 6; i++)
                {
                    SlotRuneItem slotItem = new SlotRuneItem(i+1);
                    slotRuneLibrary.AddItem(slotItem);
                    
                }
            }
            if( slotRuneLibrary != null )
            {
                for (int i = 0; i < slotRuneLibrary.GetItemCount(); i++)
                {
                    SlotRuneItem slotItem = slotRuneLibrary.GetItemAtIndex(i);
                    // For an owned card, a non-zero gid is resolved by a linear search of the
                    // player's rune bag, and the first item with that gid fills the slot.
                    List<BagItem> lstRune = BagManager.msInst.RuneLibrary.BagItems;
                    if (!isRival)
                    {
                        int gid = GetRuneGid(i);
                        if (gid != 0)
                        {
                            for (int j = 0; j < lstRune.Count; j++)
                            {
                                if (lstRune[j].gid == GetRuneGid(i))
                                {
                                    slotItem.bagRuneItem = (BagRuneItem)lstRune[j];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            slotItem.bagRuneItem = null;
                        }
                    }
                    else
                    {
                        // For a rival card, the rune items held on the card fill the slots
                        // directly; a slot past the array, or any slot when there is no array, is
                        // emptied.
                        if (runeItemList != null && runeItemList.Length > i)
                        {
                            slotItem.bagRuneItem = runeItemList[i];
                        }
                        else
                        {
                            slotItem.bagRuneItem = null;
                        }
                    }
                    // Every slot points back to this card, whichever rune source was used.
                    slotItem.bagCardItem = this;
                }
            }
            return slotRuneLibrary;
        }
    }

    // 检查是否装备了相同造物
    public bool CheckSameRune(int _pos, uint _runeID)
    {
        // Slot _pos is 1-based. If that slot already holds a rune with this id the result is
        // false, otherwise it is true when any slot holds that id. Example: rune id 7 in slot 2
        // gives CheckSameRune(2, 7) false and CheckSameRune(3, 7) true.
        if (_pos >= 1 && _pos <= slotRuneLibrary.GetItemCount())
        {
            SlotRuneItem item = this.slotRuneLibrary.GetItemAtIndex(_pos - 1);
            if (item.bagRuneItem != null && item.bagRuneItem.id == _runeID)
            {
                return false;
            }
        }
        for (int i = 0; i < this.slotRuneLibrary.GetItemCount(); i++)
        {
            SlotRuneItem item = this.slotRuneLibrary.GetItemAtIndex(i);
            if ((item.bagRuneItem != null) && (item.bagRuneItem.id == _runeID))
            {
                return true;
            }
        }
        return false;
    }
    

    public override void InitWithNetItem(StorageNP.Get.ItemData itemData)
    {
        base.InitWithNetItem(itemData);
        StorageNP.Get.CardItemData cardData = itemData as StorageNP.Get.CardItemData;
        // Precondition: itemData must be a CardItemData. evo is assigned before InitEquip runs,
        // because InitEquip picks equipment ids from the HeroStage row for the current evo.
        evo = cardData.evo;
        star = cardData.star;

        //加载装备和造物
        InitEquip(cardData.equips);
        InitRuneWithNetItem(cardData.runes);

        // CardConfig is replaced only when the table has this id, so a missing row keeps the
        // config the card already had.
        Dictionary<int, HeroHeroConfig> heroHeroConfigs = ConfigMgr.Instance.HeroHero.configs;
        if (heroHeroConfigs.ContainsKey((int)this.id))
        {
            HeroHeroConfig cardConfig = heroHeroConfigs[(int)this.id];
            this.CardConfig = cardConfig;
        }
    }

    /// <summary>
    /// Puts a new equipment item into slot index, with its id taken from position index of the
    /// HeroStage row for this hero and current evo and its mana level reset to 0. If no row
    /// matches, the item is never given an id. A six-slot array is created when there is none yet.
    /// </summary>
    public void AddEquipItem(int index)
    {
        BagEquipItem bagItem = null;
        bagItem = new BagEquipItem();
        // 根据英雄的事件逻辑,加载装备信息
        foreach (HeroStageConfig heroStagelConfigItem in ConfigMgr.Instance.HeroStage.configs.Values)
        {
            if (this.id == heroStagelConfigItem.id && this.evo == heroStagelConfigItem.stage)
            {
                
                bagItem.InitWithId((uint)heroStagelConfigItem.equip[index]);
            }
        }
        bagItem.manaLv = 0;
        if (equipedItems == null)
        {
            equipedItems = new BagEquipItem[6];
        }
        equipedItems[index] = bagItem;
    }

    /// <summary>
    /// Unlike InitWithNetItem, star comes from the HeroHero row for the response id and not from
    /// the response, and that lookup throws if the id has no row.
    /// </summary>
    public override void InitWithItemChangeResp(ItemChangeNP.ResponseData itemData)
    {
        base.InitWithItemChangeResp(itemData);         
        ItemChangeNP.ResponseData cardData = itemData;
        evo = cardData.evo;
        star = ConfigMgr.Instance.HeroHero.configs[(int)cardData.id].star;

        //加载装备和造物
        InitEquip(cardData.equips);
        InitRuneWithNetItem(cardData.runes);

        Dictionary<int, HeroHeroConfig> heroHeroConfigs = ConfigMgr.Instance.HeroHero.configs;
        if (heroHeroConfigs.ContainsKey((int)this.id))
        {
            HeroHeroConfig cardConfig = heroHeroConfigs[(int)this.id];
            this.CardConfig = cardConfig;
        }
    }

    /// <summary>
    /// Builds an opponent's card from PVP team data: configs first, then a gid from
    /// Utility.RequestId, then level, evo and star. Equipment goes through InitEquip as for an
    /// owned card, while runes take the rival path, so the rune items stay on the card instead of
    /// being looked up in the player's bag.
    /// </summary>
    public void InitWithPvpCard( PvpNP.PvpTeamMember pvpCard )
    {
        Dictionary<int, HeroHeroConfig> heroHeroConfigs = ConfigMgr.Instance.HeroHero.configs;
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        HeroHeroConfig cardConfig = heroHeroConfigs.ContainsKey((int)pvpCard.id) ? heroHeroConfigs[(int)pvpCard.id] : null;
        ItemItemConfig itemConfig = itemItemConfigs.ContainsKey((int)pvpCard.id) ? itemItemConfigs[(int)pvpCard.id] : null;
        this.ItemConfig = itemConfig;
        this.CardConfig = cardConfig;

        this.gid = Utility.RequestId();
        this.id = pvpCard.id;
        this.level = pvpCard.level;
        this.evo = pvpCard.evo;
        this.star = pvpCard.star;
        // 初始化装备和造物
        this.InitEquip(pvpCard.equips);
        this.InitRuneWithRival(pvpCard.runes);
    }
        
    /// <summary>
    /// Same steps as the PvpTeamMember overload, but it also copies the team's hp and mana into hp
    /// and mp. _team.id is an int here, so it is cast to uint for id.
    /// </summary>
    public void InitWithPvpCard( DwarfNP.Get.Team _team )
    {
        Dictionary<int, HeroHeroConfig> heroHeroConfigs = ConfigMgr.Instance.HeroHero.configs;
        Dictionary<int, ItemItemConfig> itemItemConfigs = ConfigMgr.Instance.ItemItem.configs;
        HeroHeroConfig cardConfig = heroHeroConfigs.ContainsKey(_team.id) ? heroHeroConfigs[_team.id] : null;
        ItemItemConfig itemConfig = itemItemConfigs.ContainsKey(_team.id) ? itemItemConfigs[_team.id] : null;
        this.ItemConfig = itemConfig;
        this.CardConfig = cardConfig;

        this.gid = Utility.RequestId();
        this.id = (uint)_team.id;
        this.level = _team.level;
        this.evo = _team.evo;
        this.star = _team.star;

        // 载入card 负面状态时,载入的血和蓝value				
        this.hp = _team.hp;
        this.mp = _team.mana;

        // 初始化装备和造物
        this.InitEquip(_team.equips);
        this.InitRuneWithRival(_team.runes);
    }

    /// <summary>
    /// Copies the scalar fields and both configs. runeGidList and equipedItems are the same array
    /// objects in both cards, so a change made through one card is seen by the other. runeItemList,
    /// isRival, hp, mp and the slot and skill libraries start at their defaults in the clone.
    /// </summary>
    public override BagItem Clone()
    {
        BagCardItem clone = new BagCardItem
        {
            gid = this.gid,
            id = this.id,
            level = this.level,
            num = this.num,
            ts = this.ts,
            evo = this.evo,
            star = this.star,
            ItemConfig = this.mItemConfig,
            CardConfig = this.mCardConfig,
            runeGidList = this.runeGidList,
            equipedItems = this.equipedItems
        };
        return clone;
    }

    /// <summary>
    /// Raises evo by one and empties every equipment slot, because the new evo selects a different
    /// HeroStage row for the slot equipment ids. equipedItems must be non-null here.
    /// </summary>
    public void AddEvo()
    {
        evo++;
        for (int i = 0; i < equipedItems.Length; ++i)
        {
            equipedItems[i] = null;
        }
    }

    /// <summary>
    /// 获取卡牌具体类型的配置文件信息
    /// </summary>
    public HeroHeroConfig CardConfig
    {
        get
        {
            return this.mCardConfig;
        }
        set
        {
            this.mCardConfig = value;
        }
    }

    // 获取卡牌模型。
    public string Model
    {
        // Needs a non-null CardConfig, as do SModel and ProfType.
        get { return this.mCardConfig.model; }
    }

    // 获取卡牌小模型。
    public string SModel
    {
        get
        {
            // 如果小模型不存在则使用大模型，比如妖灵王必须引用大模型
            if (!string.IsNullOrEmpty(mCardConfig.icon))
            {
                return this.mCardConfig.icon;
            }
            else
            {
                return this.mCardConfig.model;
            }
        }
    }

	public int Star
	{
		get{ return this.star;}
		set{ this.star = value;}
	}

    public int Evo
    {
        get { return this.evo; }
    }

    /// <summary>
    /// The valid range is 1..configs.Count, with star used as the key. Example: with 5 rows, stars
    /// 1 to 5 return a row, while 0 or 6 return null.
    /// </summary>
    public HeroStarConfig StarConfig
    {
        get 
        {
            if (star > 0 && star <= ConfigMgr.Instance.HeroStar.configs.Count)
            {
                return ConfigMgr.Instance.HeroStar.configs[star];
            }
            return null; 
        }
    }

    /// <summary>
    /// Count of the bag item whose id is CardConfig.fra_id, or 0 when the bag has no such item.
    /// </summary>
    public int CardFraNum
    {
        get
        {
            BagItem item = BagManager.msInst.GetItemById((uint)CardConfig.fra_id);
            return item == null ? 0 : item.num;
        }
    }

    /// <summary>
    /// Pairs the fra_id bag item, which may be null, with the fra_growup amount that the current
    /// star needs; the result is null when StarConfig is null.
    /// </summary>
    public MaterialItem StarMaterilItem
    {
        get
        {
            if (this.StarConfig != null)
            {
                return new MaterialItem()
                {
                    item = BagManager.msInst.GetItemById((uint)CardConfig.fra_id),
                    needCount = StarConfig.fra_growup
                };
            }
            return null;
        }
    }

    /// <summary>
    /// True only when star is below the HeroStar row count and the bag holds at least fra_growup of
    /// the fra_id item. Example: 5 rows, star 3, fra_growup 40 and 40 items in the bag give true;
    /// star 5 gives false.
    /// </summary>
    public bool canStarUp
    {
        get
        {
            if (StarConfig != null)
            {
                // 最大星级
                if (star >= ConfigMgr.Instance.HeroStar.configs.Count)
                {
                    return false;
                }
                BagItem item = BagManager.msInst.GetItemById((uint)CardConfig.fra_id);
                if (item != null && StarConfig.fra_growup <= item.num)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }



    /// <summary>
    /// Needs a strengthen row for the current level, at least soul_immo of item 5000001, and a card
    /// level below the player's role level.
    /// </summary>
    public bool canLevelUp
    {
        get
        {
            if (this.StrengthenConfig != null)
            {
                BagItem item = BagManager.msInst.GetItemById(5000001u);//5000001灵魂结晶
                if (this.StrengthenConfig.soul_immo <= item.num && this.level < RoleManager.msInst.RoleInfo.level)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    /// <summary>
    /// Requires all six equipment slots filled and evo below the HeroStagecoef row count; a null
    /// slot or a missing array gives false. Example: with 10 rows, a card at evo 10 cannot evolve,
    /// which is the same threshold isMaxEvo uses.
    /// </summary>
    public bool canEvo
    {
        get
        {
            if (equipedItems == null)
            {
                return false;
            }
            foreach (BagEquipItem iter in equipedItems)
            {
                if (iter == null)
                {
                    return false;
                }
            }
            if (equipedItems != null && equipedItems.Length == 6)
            {
                if (evo >= ConfigMgr.Instance.HeroStagecoef.configs.Count)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Reading SlotEquipLib refreshes the slots first, so the states checked here match the current
    /// equipment and evo.
    /// </summary>
    public bool canEquip
    {
        get
        {
            foreach (SlotEquipItem item in SlotEquipLib.mSlotEquipList)
            {
                if (item.slotState == EEquipSlotState.CanEquip)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True when any equipment slot reports CanCompose, checked against the freshly refreshed
    /// slots.
    /// </summary>
    public bool hasComposeEquip
    {
        get
        {
            foreach (SlotEquipItem item in SlotEquipLib.mSlotEquipList)
            {
                if (item.slotState == EEquipSlotState.CanCompose )
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isShowTips
    {
        get
        {
            // The level-up check counts only while the role level is under 30. The operands are
            // evaluated left to right and stop at the first true one, so a read may rebuild both
            // slot libraries through canEquip, hasComposeEquip and SlotRuneLibrary.
            return (canStarUp || canEvo || (RoleManager.msInst.RoleInfo.level < 30 && canLevelUp) || (SlotRuneLibrary.hasCanEquip || canEquip) || hasComposeEquip);
        }
    }

    public bool isMaxEvo
    {
        get
        {
            // 检查当前阶是否为最大阶
            if (evo >= ConfigMgr.Instance.HeroStagecoef.configs.Count)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Keyed by the card level, and null when that level has no strengthen row; canLevelUp and
    /// StrengthenMaterialItem treat null as nothing to level.
    /// </summary>
    public HeroStrengthenConfig StrengthenConfig
    {
        get 
        {
            if (ConfigMgr.Instance.HeroStrengthen.configs.ContainsKey(level))
            {
                return ConfigMgr.Instance.HeroStrengthen.configs[level];
            }
            return null;
        }
    }

    /// <summary>
    /// Pairs item 5000001 with the soul_immo amount the current level needs, or null when there is
    /// no strengthen row.
    /// </summary>
    public MaterialItem StrengthenMaterialItem
    {
        get
        {
            if (this.StrengthenConfig != null)
            {
                return new MaterialItem()
                {
                    item = BagManager.msInst.GetItemById(5000001u),
                    needCount = this.StrengthenConfig.soul_immo
                };
            }
            return null;
        }
    }

    public EItemProfType ProfType
    {
        get
        {
            return (EItemProfType)mCardConfig.prof;
        }
    }

    // 卡牌的战力，在计算 Power 时，会在角色等级的基础上，在加上英雄的等级，装备的等级，符文的等级，四者做关联计算
    // 后期如果获得其他需要影响战力计算的部分，也可以做添加。
    public float power
    {
        get
        {
            // Trace: level plus twice the stage coef, then powercoef times manaLv for each filled
            // equipment slot, then the averaged equipment and rune levels and the rune power
            // terms, all scaled by 21 and the star coef. Example: level 10, stage coef 1, no
            // equipment or runes, star coef 1.5 gives (10 + 2) * 21 * 1.5 = 378.
            float value = (float)level + StagecoefConfig.coef * 2;  // 获得英雄等级
            float totalEquipLevle = 0;
            // 英雄身上的装备（这里是6件装备，默认都装备上）
            if (equipedItems != null)
            {         
                foreach (BagEquipItem tempItem in equipedItems)
                {
                    if (tempItem != null)
                    {
                        // 从表格数据里面加载到 EquipEquipConfig
                        totalEquipLevle += (float)tempItem.EquipConfig.level; // 把目前装备的等级累加
                        value += tempItem.EquipConfig.powercoef * (float)tempItem.manaLv;    // 装备的等级对英雄战力的影响（把关联的部分添加到英雄战力总和）
                    }
                }
            }
            float totalRuneLevel = 0;   // 符文总等级（这里是6个符文，默认都装备上）
            float totalRuneValue = 0;
            // 英雄身上的符文信息
            for (int i = 0; i < SlotRuneLibrary.GetItemCount(); i++)
            {
                SlotRuneItem slotItem = slotRuneLibrary.GetItemAtIndex(i);
                BagRuneItem bagItem = slotItem.bagRuneItem;
                if (bagItem != null)
                {
                    totalRuneLevel += (float)bagItem.RuneConfig.level;    // 把目前装备的等级累加
                    totalRuneValue += (float)bagItem.RuneConfig.powercoef * (float)bagItem.RuneLevel;   // 装备的等级对英雄战力的影响（把关联的部分添加到英雄战力总和）
                }
            }

            // The levels are divided by 6 rather than by the count of filled slots, so empty slots
            // lower the average: three equipment pieces of level 6 add 18 / 6 = 3.
            value = value + totalEquipLevle / 6 + totalRuneLevel / 6 + totalRuneValue;
            return value * 21 * StarConfig.coef;
        }
    }

    public string ProfName
    {
        get
        {
            // Each of the five profession types maps to a description id read through
            // Utility.getDescFromDef; any other value returns null.
            string desc = null;
            switch (ProfType)
            {
                case EItemProfType.zhanshi:
                    desc = Utility.getDescFromDef(200041);
                    break;        
                case EItemProfType.fashi:
                    desc = Utility.getDescFromDef(200042); 
                    break;        
                case EItemProfType.cike:
                    desc = Utility.getDescFromDef(200043);
                    break;        
                case EItemProfType.fuzhu:
                    desc = Utility.getDescFromDef(200044);
                    break;        
                case EItemProfType.gongjian:
                    desc = Utility.getDescFromDef(200045); 
                    break;
            }
            return desc;
        }
    }

    public SlotEquipItemLibrary SlotEquipLib
    {
        get
        {
            // The six slots are created once; the loop below then resets each slot on every read.
            if (mSlotEquipLib == null)
            {
                mSlotEquipLib = new SlotEquipItemLibrary();
                for (int i = 0; i < 6; i++)
                {
                    var item = new SlotEquipItem();
                    mSlotEquipLib.AddItem(item);
                }
            }
            for (int i = 0; i < 6; i++)
            {
                var item = mSlotEquipLib.mSlotEquipList[i];
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item.equipItem = equipedItems[i];
                }
                else
                {
                    item.equipItem = null;
                }
                // equipid is cleared first, so a stage with no matching HeroStage row shows no
                // equipment ids rather than the previous stage's ids.
                item.equipid = 0;
                item.cardItem = this;

            }
            foreach (HeroStageConfig heroConfig in ConfigMgr.Instance.HeroStage.configs.Values)
            {
                // Fills equipid from the HeroStage row for this hero and current evo, one slot per
                // entry in the row's equip array, which must not be longer than six.
                if (heroConfig.equip != null && heroConfig.id == this.id && heroConfig.stage == evo)
                {
                    for (int i = 0; i < heroConfig.equip.Length; i++)
                    {
                                mSlotEquipLib.mSlotEquipList[i].equipid = heroConfig.equip[i];
                    }
                }
            }
            return mSlotEquipLib;
        }
    }

    // 基础体力（核心偏体力，体力世界大师，包括装备，影响cardinfo界面物抗，魔抗，物暴，魔暴）
    public float staminaValue
    {
        get
        {
            // Base stamina is staminainit scaled by the stage coef, plus staminagrad per level;
            // every equipment item's stamina is then added. Example: init 10, coef 1.2, grad 2,
            // level 5 and one item with 4 give 12 + 10 + 4 = 26.
            float value = mCardConfig.staminainit * StagecoefConfig.coef + mCardConfig.staminagrad * (float)level;
            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.staminaValue;
                    }
                }
            }
            return value;
        }
    }

    // 基础力量（物理攻击、物理暴击偏力量，核心属性）
    public float forceValue
    {
        get
        {
            // Same scheme as staminaValue, using the force fields of the config and of each
            // equipment item.
            float value = mCardConfig.forceinit * StagecoefConfig.coef + mCardConfig.forcegrad * (float)level;
            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.forceValue;
                    }
                }
            }
            return value;
        }
    }

    // 基础智力（魔法攻击、魔法暴击偏智力，核心属性）
    public float intelligenceValue
    {
        get
        {
            // Same scheme as staminaValue, using the intelligence fields.
            float value = mCardConfig.intelligenceinit * StagecoefConfig.coef + mCardConfig.intelligencegrad * (float)level;
            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.intelligenceValue;
                    }
                }
            }
            return value;
        }
    }

    // 体力(影响物抗，魔抗)
    public float staminaGrowValue
    {
        get
        {
            // Growth values are scaled by the star coef, so StarConfig must be non-null here and
            // in the two getters below.
            return mCardConfig.staminagrow * StarConfig.coef;
        }
    }

    // 力量（体力，力量，影响物攻，物暴)
    public float forceGrowValue
    {
        get
        {
            return mCardConfig.forcegrow * StarConfig.coef;
        }
    }

    // 智力（体力，智力影响魔攻，魔暴） 
    public float intelligenceGrowValue
    {
        get
        {
            return mCardConfig.intelligencegrow * StarConfig.coef;
        }
    }

    //基础生命值
    public float hpValue
    {
        get
        {
            float runeCoef = 0;
            // 英雄身上装备的符文
            for (int i = 0; i < SlotRuneLibrary.GetItemCount(); i++)
            {
                SlotRuneItem slotItem = SlotRuneLibrary.GetItemAtIndex(i);
                if (slotItem == null)
                {
                    continue;
                }
                BagRuneItem bagItem = slotItem.bagRuneItem;
                if (bagItem != null)
                {
                    // Runes multiply the base value and do not add to it: each rune adds 1 +
                    // hpValue / 5 to runeCoef. Example: runes with hpValue 5 and 10 give (1 + 1) +
                    // (1 + 2) = 5. With no runes runeCoef stays 0, and the multiply below is
                    // skipped so the base is not zeroed.
                    runeCoef += 1 + bagItem.hpValue / 5.0f;     // 加上当前符文值对生命的影响
                }
            }
            // The base life value comes from stamina: base stamina times star-scaled growth times
            // the config's staminacoef.
            float value = staminaValue * staminaGrowValue * mCardConfig.staminacoef;
            if (runeCoef != 0)
            {
                value *= runeCoef;      // 对英雄生命的加成
            }
            
            // Equipment life is added after the rune multiplier, so runes do not scale it.
            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.hpValue;      // 加上装备本身的生命值增长信息
                    }
                }
            }
            return value;
        }
    }

    // 物理攻击力
    public float physicValue
    {
        get
        {
            float runeCoef = 0;
            // 卡牌身上装备的符文，runeCoef取值范围
            for (int i = 0; i < SlotRuneLibrary.GetItemCount(); i++)
            {                
                SlotRuneItem slotItem = SlotRuneLibrary.GetItemAtIndex(i);
                if (slotItem == null)
                {
                    continue;
                }
                BagRuneItem bagItem = slotItem.bagRuneItem;
                if (bagItem != null)
                {
                    // Same scheme as hpValue: rune factors of 1 + physicValue / 5 are summed and
                    // multiply the force-derived base, and equipment physic values are added
                    // afterwards without rune scaling.
                    runeCoef += 1 + bagItem.physicValue / 5.0f;
                }
            }
            float value = forceValue * forceGrowValue * mCardConfig.forcecoef;
            if (runeCoef != 0)
            {
                value *= runeCoef;          // 对英雄物理攻击力的加成
            }

            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.physicValue;   // 装备本身对攻击力的加成
                    }
                }
            }
            return value;
        }
    }

    // 魔力，魔法攻击
    public float magicValue
    {
        get
        {
            float runeCoef = 0;
            //英雄身上的符文
            for (int i = 0; i < SlotRuneLibrary.GetItemCount(); i++)
            {
                SlotRuneItem slotItem = SlotRuneLibrary.GetItemAtIndex(i);
                if (slotItem == null)
                {
                    continue;
                }
                BagRuneItem bagItem = slotItem.bagRuneItem;
                if (bagItem != null)
                {
                    // Same scheme as hpValue, applied to the intelligence-derived base.
                    runeCoef += 1 + bagItem.magicValue / 5.0f;  // 符文对于英雄智力的提升
                }
            }
            float value = intelligenceValue * intelligenceGrowValue * mCardConfig.intelligencecoef;
            if (runeCoef != 0)
            {
                value *= runeCoef;  // 英雄魔力加成
            }
            for (int i = 0; i < 6; i++)
            {
                BagEquipItem item = null;
                if (equipedItems != null && equipedItems.Length > i)
                {
                    item = equipedItems[i];
                    if (item != null)
                    {
                        value += item.magicValue;
                    }
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Created on the first read; later reads return the same instance.
    /// </summary>
    public CardSkillLibrary CardSkillLib
    {
        get
        {
            if (mCardSkillLib == null)
            {
                mCardSkillLib = new CardSkillLibrary();
            }
            return mCardSkillLib;
        }
    }
}
