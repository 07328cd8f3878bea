/*
 * Models a bag equipment item and the attribute rows built from its config. CardAddAttriItem holds
 * one attribute's type, value, growth part and next value, and formats them as text. BagEquipItem
 * keeps an experience total and, whenever Exp is assigned, turns it into manaLv using the
 * threshold table of the strengthen config for its quality. Quality comes from the equip config
 * keyed by the item id, so the id must have an entry before Exp, canMana or any attribute getter
 * is used. The attribute lists are rebuilt from the equip config and manaLv on every read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One displayed attribute row; BagEquipItem fills one for each attribute whose value passes its
/// filter.
/// </summary>
public class CardAddAttriItem
{
    public AttriType type;
    private float mValue; //基础值，会受等级影响
    private float mLevelupValue; //受磨刀等级影响，可以为负数
    /// <summary>
    /// Written only through the nextValue setter and read only by getNextValueString.
    /// </summary>
    private float mNextValue;
    public bool isAdd;//是否为附加属性
    public CardAddAttriItem()
    {
    }

    public float value
    {
        get { return mValue; }
        set { mValue = value; }
    }

    public float levelupValue
    {
        get { return mLevelupValue; }
        set { mLevelupValue = value; }
    }

    /// <summary>
    /// 获取属性名称
    /// </summary>
    /// <returns></returns>
    public string getStringFromAttriType()
    {       
        return string.Empty;
    }

    /// <summary>
    /// Formats the current value with the same percent-or-integer rule as the next value.
    /// </summary>
    public string getValueString()
    {
        return getValueString(mValue);
    }

    /// <summary>
    /// Shows whatever nextValue last stored; the field stays 0 until it is set.
    /// </summary>
    public string getNextValueString()
    {
        return getValueString(mNextValue);
    }

    /// <summary>
    /// Defense, MagicDefense and Dodge are passed to UIUtility.GetPercentDesc; every other type is
    /// rounded to a whole number. Math.Round defaults to banker's rounding, so 2.5 shows as "2" and
    /// 3.5 as "4".
    /// </summary>
    private string getValueString(float f)
    {
        if(type == AttriType.Defense || type == AttriType.MagicDefense || type == AttriType.Dodge)
        {
            return UIUtility.GetPercentDesc(f); 
        }
        return System.Math.Round(f, 0).ToString();
    }

    /// <summary>
    /// The three percent-formatted types get the bare name; every other type also gets the text of
    /// description id 200075 appended.
    /// </summary>
    public string getStringFromAddAttriType()
    {
        if (type == AttriType.Defense || type == AttriType.MagicDefense || type == AttriType.Dodge)
        {
            return getStringFromAttriType();
        }       
        return getStringFromAttriType() + Utility.getDescFromDef(200075);     
    }

    /// <summary>
    /// Write-only; the stored value is read back only as text through getNextValueString.
    /// </summary>
    public float nextValue
    {
        set 
        { 
            mNextValue = value;
        }
    }

    /// <summary>
    /// Copies the type and the base value from item into this instance; levelupValue, the next
    /// value and isAdd keep their current values.
    /// </summary>
    public void Clone(CardAddAttriItem item)
    {
        this.type = item.type;
        this.mValue = item.mValue;
    }
}

public class BagEquipItem : BagItem
{
    // 磨刀级别，直接由exp转化而来。
    public int manaLv;
    // 联机装备的exp
    private int mExp;                          

    // 装备在原始等级的属性数组
    private List<CardAddAttriItem> mAddAttriList;
    /// <summary>
    /// Reused buffer for AddAttriList1.
    /// </summary>
    private List<CardAddAttriItem> mAddAttriList1;
    // 装备在原始磨刀下的属性数组
    private List<CardAddAttriItem> mAddAttriListAll;

    /// <summary>
    /// mExp is written directly, not through Exp, so manaLv stays at its default of 0 and no config
    /// lookup happens.
    /// </summary>
    public BagEquipItem()
        : base()
    {
         mExp = 0;
    }

    /// <summary>
    /// The id is passed on to the base constructor; as in the parameterless constructor, manaLv is
    /// left at 0.
    /// </summary>
    public BagEquipItem(uint id, int level = 1, int num = 1)
        : base(id, 0, level, num)
    {
        mExp = 0;
    }

    public int Exp
    {
        get
        {
            return mExp;
        }
        // Each assignment recomputes manaLv from scratch: it becomes the highest i + 1 whose
        // nonzero threshold exp[i] is at most the new exp. With thresholds 100, 300, 600 and exp
        // 350, i = 0 gives 1, i = 1 gives 2, and 600 fails, so manaLv = 2. Zero thresholds are
        // skipped. Exp below the first threshold leaves manaLv at 0.
        set
        {
            mExp = value;
            manaLv = 0;

            for (int i = 0; i < strengthenConfig.maxlevel; i++)
            {
                if (strengthenConfig.exp[i] != 0 && strengthenConfig.exp[i] <= mExp)
                {
                    manaLv = i + 1;
                }
            }
        }
    }

    /// <summary>
    /// The initializer sets mExp directly, so manaLv is copied rather than recomputed. Attribute
    /// lists are not copied because each getter rebuilds them.
    /// </summary>
    public override BagItem Clone()
    {
        BagEquipItem clone = new BagEquipItem
        {
            gid = this.gid,
            id = this.id,
            level = this.level,
            num = this.num,
            ts = this.ts,
            ItemConfig = this.mItemConfig,
            manaLv = this.manaLv,
            mExp = this.mExp
        };
        return clone;
    }

    /// <summary>
    /// 检查是否可以磨刀
    /// </summary>
    public bool canMana
    {
        get
        {
            // True while manaLv is below the config's maxlevel, which is also the highest level
            // the Exp setter can reach.
            return this.strengthenConfig.maxlevel > manaLv;
        }
    }

    /// <summary>
    /// 当前装备强化水晶配置
    /// </summary>
    public EquipStrengthenConfig strengthenConfig
    {
        get
        {
            // Indexed by Quality, so it fails the same way Quality does when the id has no equip
            // config.
            return ConfigMgr.Instance.EquipStrengthen.configs[this.Quality];
        }
    }

    public override void InitWithNetItem(StorageNP.Get.ItemData itemData)
    {
        // Exp is assigned after the base initialisation because its setter reaches the strengthen
        // config through Quality, and Quality reads this item's id.
        base.InitWithNetItem(itemData);
        // EquipItemData,  exp 装备综合
        StorageNP.Get.EquipItemData newData = itemData as StorageNP.Get.EquipItemData;
        // Items whose data is not EquipItemData keep their current exp and manaLv.
        if (newData != null)
        {
           Exp = newData.exp;
        }
    }

    public override void InitWithItemChangeResp(ItemChangeNP.ResponseData itemData)
    {
        // Only the base initialisation runs here, so exp and manaLv keep their previous values.
        base.InitWithItemChangeResp(itemData);        
    }

    public EquipEquipConfig EquipConfig
    {
        get
        {
            Dictionary<int, EquipEquipConfig> equipEquipConfigs = ConfigMgr.Instance.EquipEquip.configs;
            // Returns null when the id has no entry; Quality and the attribute getters then throw
            // NullReferenceException, because they dereference the result without a check.
            if (equipEquipConfigs.ContainsKey((int)this.id))
            {
                return ConfigMgr.Instance.EquipEquip.configs[(int)this.id];
            }
            return null;
        }
    }

    public int Quality
    {
        get { return EquipConfig.quality; }
    }
    // 装备在原始等级的属性数组
    public List<CardAddAttriItem> AddAttriList
    {
        // Each read clears the shared list and refills it with new objects, so a list returned
        // earlier changes on the next read. Each row is base + manaLv × growth, and levelupValue
        // holds only the growth part: defbasic 10, growth 2, manaLv 3 gives value 16 and
        // levelupValue 6. A row is included only when its base is above 0, so an attribute with
        // base 0 never appears, whatever its growth.
        get
        {
            if (mAddAttriList == null)
            {
                mAddAttriList = new List<CardAddAttriItem>();
            }
            mAddAttriList.Clear();
            if (EquipConfig.defbasic > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Defense;
                addItem.value = EquipConfig.defbasic + manaLv * EquipConfig.defbasic_grow;
                addItem.levelupValue = manaLv * EquipConfig.defbasic_grow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.magdefbasic > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.MagicDefense;
                addItem.value = EquipConfig.magdefbasic + manaLv * EquipConfig.magdefbasic_grow;
                addItem.levelupValue = manaLv * EquipConfig.magdefbasic_grow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.dodge > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Dodge;
                addItem.value = EquipConfig.dodge + manaLv * EquipConfig.dodgegrow;
                addItem.levelupValue = manaLv * EquipConfig.dodgegrow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.debuffdodge > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.DebuffDodge;
                addItem.value = EquipConfig.debuffdodge + manaLv * EquipConfig.debuffdodgegrow;
                addItem.levelupValue = manaLv * EquipConfig.debuffdodgegrow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.crit > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Crit;
                addItem.value = EquipConfig.crit + manaLv * EquipConfig.critgrow;
                addItem.levelupValue = manaLv * EquipConfig.critgrow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.cure > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Cure;
                addItem.value = EquipConfig.cure + manaLv * EquipConfig.curegrow;
                addItem.levelupValue = manaLv * EquipConfig.curegrow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.becured > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.BeCured;
                addItem.value = EquipConfig.becured + manaLv * EquipConfig.becuredgrow;
                addItem.levelupValue = manaLv * EquipConfig.becuredgrow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.atta_de > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.AttackBreak;
                addItem.value = EquipConfig.atta_de + manaLv * EquipConfig.atta_de_grow;
                addItem.levelupValue = manaLv * EquipConfig.atta_de_grow;
                mAddAttriList.Add(addItem);
            }
            if (EquipConfig.magic_de > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.MagicBreak;
                addItem.value = EquipConfig.magic_de + manaLv * EquipConfig.magic_de_grow;
                addItem.levelupValue = manaLv * EquipConfig.magic_de_grow;
                mAddAttriList.Add(addItem);   
            }
            return mAddAttriList;
        }
    }

    // ---------------------2.0 new-----------------
    // 体力
    public float staminaValue
    {
        // Base plus manaLv times the per-level step; the next five properties follow the same
        // formula with their own config fields.
        get { return EquipConfig.staminainit + manaLv*EquipConfig.staminagrad;}
    }

    // 生命值
    public float hpValue
    {
        get { return EquipConfig.hpbase + manaLv * EquipConfig.hpgrow; }
    }

    // 力量
    public float forceValue
    {
        get { return EquipConfig.forceinit + manaLv*EquipConfig.forcegrad;}
    }

    // 物理攻击力
    public float physicValue
    {
        get { return EquipConfig.phyatk + manaLv * EquipConfig.phyatkgrow;}
    }

    // 智力
    public float intelligenceValue
    {
        get { return EquipConfig.intelligenceinit + manaLv * EquipConfig.intelligencegrad;}
    }

    // 魔法攻击力
    public float magicValue
    {
        get { return EquipConfig.magicatk + manaLv * EquipConfig.magicatkgrow;}
    }

    public List<CardAddAttriItem> AddAttriList1
    {
        get
        {
            if (mAddAttriList1 == null)
            {
                mAddAttriList1 = new List<CardAddAttriItem>();
            }
            // Unlike AddAttriList, these rows are filtered on the total value: staminainit 0 with
            // staminagrad 5 at manaLv 2 gives 10, so the row is included.
            mAddAttriList1.Clear();

            if (staminaValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Stamina;
                addItem.value = staminaValue;
                // The growth part alone, matching what AddAttriList stores in levelupValue.
                addItem.levelupValue = manaLv * EquipConfig.staminagrad;
                mAddAttriList1.Add(addItem);
            }
            if (forceValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Force;
                addItem.value = forceValue;
                addItem.levelupValue = manaLv * EquipConfig.forcegrad;
                mAddAttriList1.Add(addItem);
            }

            if (intelligenceValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Intelligence;
                addItem.value = intelligenceValue;
                addItem.levelupValue = manaLv * EquipConfig.intelligencegrad;
                mAddAttriList1.Add(addItem);   
            }

            if (hpValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.HP;
                addItem.value = hpValue;
                addItem.levelupValue = manaLv * EquipConfig.hpgrow;
                mAddAttriList1.Add(addItem);   
            }
            
            if (physicValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Strength;
                addItem.value = physicValue;
                addItem.levelupValue = manaLv * EquipConfig.phyatkgrow;
                mAddAttriList1.Add(addItem);
            }

            if (magicValue > 0)
            {
                CardAddAttriItem addItem = new CardAddAttriItem();
                addItem.type = AttriType.Magic;
                addItem.value = magicValue;
                addItem.levelupValue = manaLv * EquipConfig.magicatkgrow;
                mAddAttriList1.Add(addItem);   
            }

            return mAddAttriList1;
        }
    }

    /// <summary>
    /// Rebuilds both source lists on each read and concatenates them, primary stats first and then
    /// the AddAttriList rows. The returned list holds the same row objects as those two lists until
    /// either one is read again.
    /// </summary>
    public List<CardAddAttriItem> AddAttriAllList
    {
        get
        {
            if (mAddAttriListAll == null)
            {
                mAddAttriListAll = new List<CardAddAttriItem>();
            }
            mAddAttriListAll.Clear();
            mAddAttriListAll.AddRange(AddAttriList1);
            mAddAttriListAll.AddRange(AddAttriList);
            return mAddAttriListAll;
        }
    }
}
