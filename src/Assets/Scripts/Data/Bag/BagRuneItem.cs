/*
 * Extends BagItem with rune state: experience, a level derived from it, mount status, an equipped
 * gid and server-sent extra attribute rolls (adds). Setting Exp recalculates runeLevel from the
 * RuneStrengthenConfig row chosen by the rune's quality, and that quality comes from the
 * RuneRuneConfig cached by id, so id must be set before Exp. Each Init method runs a base
 * initializer, which sets id, before assigning Exp. Every stat property adds the config's base
 * value, its per-level growth times runeLevel and the matching adds ratio. Two list properties
 * rebuild shared list instances on each read, one for config-based attributes and one for rolled
 * ones.
 */
using System.Collections.Generic;

public class BagRuneItem:BagItem
{
    int exp;
    int runeGid;//不为0，装备在英雄身上
    int mounted;
    int runeLevel;
    /// <summary>
    /// Filled lazily by RuneConfig on its first successful lookup.
    /// </summary>
    RuneRuneConfig runeConfig;
    /// <summary>
    /// Extra attribute entries from the server, each an attr code with a ratio; AddsValue and
    /// AddAttriList1 read them.
    /// </summary>
    StorageNP.Get.RuneItemAddData[] adds;
    /// <summary>
    /// Both lists are reused: AddAttriList and AddAttriList1 clear and refill them on every read,
    /// so a list returned earlier changes when the property is read again.
    /// </summary>
    List<CardRuneAddAttriItem> cardRuneAddAttriItemList = new List<CardRuneAddAttriItem>();
    List<CardRuneAddAttriItem> cardRuneAddAttriItemList1 = new List<CardRuneAddAttriItem>();

    public BagRuneItem():base()
    {
        // Writes the field rather than Exp, so runeLevel stays 0 and no strengthen table is looked
        // up.
        this.exp = 0;
    }

    public BagRuneItem(uint id, int level = 1, int num = 1)
        : base(id, 0, level, num)
	{
        exp = 0;
	}

    public override void InitWithItemChangeResp(ItemChangeNP.ResponseData itemData)
    {
        // The base call sets id first, which the Exp setter needs to reach the rune's quality and
        // strengthen table; runeGid is left as it was.
        base.InitWithItemChangeResp(itemData);
        this.adds = itemData.adds;
        this.Exp = itemData.exp;
        this.mounted = itemData.mounted;
    }

    public override void InitWithNetItem(StorageNP.Get.ItemData itemData)
	{
        // The argument is expected to be a RuneItemData; the as-cast gives null for any other
        // type.
        StorageNP.Get.RuneItemData runeItemData = itemData as StorageNP.Get.RuneItemData;
		
		base.InitWithNetItem(itemData);
        this.adds = runeItemData.adds;
        this.Exp = runeItemData.exp;
        // runeGid is copied from the same gid the base stores; a non-zero value marks the rune as
        // equipped, and such a rune is counted as a single item.
        this.runeGid = (int)runeItemData.gid;
        this.mounted = runeItemData.mounted;

        if (this.runeGid != 0)
        {
            this.num = 1;
        }
	}

    public void InitWithNetRival(StorageNP.Get.RuneItemData itemData)
    {
        base.InitWithNetItem(itemData);
        this.adds = itemData.adds;
        this.Exp = itemData.exp;
        // Opponent runes take runeGid from Utility.RequestId() instead of the server gid, and num
        // is not forced to 1.
        this.runeGid = (int)Utility.RequestId();
        this.mounted = itemData.mounted;
    }

    public int Exp
    {
        get
        {
            return exp;
        }

        set
        {
            exp = value ;
            // Reset before recounting, so a lower exp can lower the level.
            runeLevel = 0;

            // runeLevel counts entries from index 0 that are zero or not above exp, stopping at
            // the first non-zero threshold exp has not reached, and never exceeds maxlevel. E.g.
            // thresholds {0, 100, 250} with exp 120: index 0 is zero (level 1), 120 ≥ 100 (level
            // 2), 120 < 250 stops, so runeLevel is 2.
            for (int idx = 0; idx < StrengthenConfig.maxlevel; ++idx)
            {
                if (StrengthenConfig.exp[idx] != 0 && exp < StrengthenConfig.exp[idx])
                {
                    break;
                }
                ++runeLevel;
            }
        }
    }

    /// <summary>
    /// Read-only here; UseRune and the Init methods are the only writers in this class.
    /// </summary>
    public int Mounted
    {
        get
        {
            return mounted;
        }
    }
    
    // 自己计算的等级
    public int RuneLevel
    {
        get
        {
            return this.runeLevel;
        }
        // A direct write overrides the computed level until the next Exp assignment recalculates
        // it.
        set
        {
            this.runeLevel = value;
        }
    }

    public int Quality
    {
        get
        {
            // Returns 0 when the id has no rune row; StrengthenConfig treats 0 as having no
            // strengthen table.
            return RuneConfig != null ? RuneConfig.quality : 0;
        }
    }

    public void UseRune()
    { 
        this.mounted = 1;//正式的0未装备，1已装备
    }

    public RuneRuneConfig RuneConfig
    {
        get
        {
            // A null result is retried on each read, while a found row is kept and not refreshed
            // if id changes later.
            if (runeConfig == null)
            {
                Dictionary<int, RuneRuneConfig> dict = ConfigMgr.Instance.RuneRune.configs;
                if (dict.ContainsKey((int)id))
                {
                    runeConfig = ConfigMgr.Instance.RuneRune.configs[(int)id];
                }
            }
            return runeConfig;
        }
    }
    public RuneStrengthenConfig StrengthenConfig
    {
        get
        {
            // Indexes the strengthen table directly by quality, so every non-zero quality needs a
            // row there.
            return Quality == 0 ? null : ConfigMgr.Instance.RuneStrengthen.configs[Quality];
        }
    }

    //精力回复
    public float hpValue
    {
        get { 
        // Each stat is base + growth × runeLevel + the adds ratio for that stat's attr code, or 0
        // without a rune row. E.g. hpgrad 50, hpgrad_grow 5, runeLevel 3 and an adds entry with
        // attr 1 and ratio 12 give 50 + 15 + 12 = 77.
        return RuneConfig != null ? 
        RuneConfig.hpgrad + RuneConfig.hpgrad_grow * this.runeLevel +this.AddsValue(1)
        : 0f; }
    }
    //攻击
    public float physicValue
    {
        get { 
        return RuneConfig != null ?
        RuneConfig.phyatkgrad + RuneConfig.phyatkgrad_grow * this.runeLevel + this.AddsValue(2)
        : 0f; }
    }
    //内力
    public float magicValue
    {
        get { 
        return RuneConfig != null ? 
        RuneConfig.magicatkgrad + RuneConfig.magicatkgrad_grow * this.runeLevel + this.AddsValue(3)
        : 0f; }
    }
    //防御
    public float defbasicgradValue
    {
        get { 
        return RuneConfig != null ?
        RuneConfig.defbasicgrad + RuneConfig.defbasicgrad_grow * this.runeLevel + this.AddsValue(4)
        : 0f; }
    }
    //气防
    public float magdefbasicgradValue
    {
        get { 
        return RuneConfig != null ? 
        RuneConfig.magdefbasicgrad + RuneConfig.magdefbasicgrad_grow * this.runeLevel + this.AddsValue(5)
        : 0f; }
    }
    //暴击
    public float critgradValue
    {
        // The attr codes passed to AddsValue don't follow declaration order: crit 11, dodge 8,
        // debuff dodge 10, becured 12, hit 6, magic hit 7, debuff hit 9, and the two resistances
        // 13 and 14.
        get
        {
            return RuneConfig != null ?
            RuneConfig.critgrad + RuneConfig.critgrad_grow * this.runeLevel + this.AddsValue(11)
                : 0;
        }
    }
    //闪避
    public float dodgegradValue
    {
        get
        {
            return RuneConfig != null ?
             RuneConfig.dodgegrad + RuneConfig.dodgegrad_grow * runeLevel+ this.AddsValue(8)
                : 0;
        }
    }
    //抗控制
    public float debuffdodgegradValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.debuffdodgegrad + RuneConfig.debuffdodgegrad_grow * this.runeLevel + this.AddsValue(10)
                : 0;
        }
    }
    //成长属性大提升
    public float becuredgradValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.becuredgrad + RuneConfig.becuredgrad_grow * this.runeLevel + this.AddsValue(12)
                : 0;
        }
    }
    //物理命中
    public float hitgradValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.hitgrad + RuneConfig.hitgrad_grow * this.runeLevel + this.AddsValue(6)
                : 0;
        }
    }
    //魔法命中
    public float magichitgradValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.magichitgrad + RuneConfig.magichitgrad_grow * this.runeLevel + this.AddsValue(7)
                : 0;
        }
    }
    //效果命中
    public float debuffhitgradValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.debuffhitgrad + RuneConfig.debuffhitgrad_grow * this.runeLevel + this.AddsValue(9)
                : 0;
        }
    }
    //物理抗性 atta_de,atta_de_grow
    public float atta_deValue
    {
        get
        {
            return RuneConfig != null ?
           RuneConfig.atta_de + RuneConfig.atta_de_grow * this.runeLevel + this.AddsValue(13)
                : 0;
        }
    }
    //魔法抗性 magic_de,magic_de_grow
    public float magic_deValue
    {
        get
        {
            return RuneConfig != null ?
            RuneConfig.magic_de + RuneConfig.magic_de_grow * this.runeLevel + this.AddsValue(14)
                : 0;
        }
    }

    public float AddsValue(int _attr)
    {
        // Returns the ratio of the first entry whose attr matches, so a later entry with the same
        // code is ignored; null adds, empty adds or no match give 0.
        if (adds != null && adds.Length != 0)
        {
            for (int index = 0; index < adds.Length; ++index)
            {
                if (adds[index].attr == _attr)
                {
                    return adds[index].ratio;
                }
            }
            return 0;
        }
        return 0;
    }
    //符石除了基础属性增长外其余属性由策划录入,以及初始值
    public List<CardRuneAddAttriItem> AddAttriList
    {
        get
        {
            // Cleared before checking RuneConfig, so a missing row yields an empty list rather
            // than stale entries.
            this.cardRuneAddAttriItemList.Clear();
            if (RuneConfig == null)
            {
                return this.cardRuneAddAttriItemList;
            }
            // Only stats with a positive base are listed, in a fixed order from hp to magic
            // resistance; Value is OriginalValue plus GrowValue and, unlike the stat properties,
            // leaves out the adds ratio. E.g. phyatkgrad 30, growth 4 and RuneLevel 2 give
            // OriginalValue 30, GrowValue 8, Value 38.
            if (RuneConfig.hpgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Hpgrad;
                _hp.OriginalValue = this.RuneConfig.hpgrad;
                _hp.GrowValue = this.RuneConfig.hpgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.hpgrad + this.RuneConfig.hpgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.phyatkgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Phyatkgrad;
                _hp.OriginalValue = this.RuneConfig.phyatkgrad;
                _hp.GrowValue = this.RuneConfig.phyatkgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.phyatkgrad + this.RuneConfig.phyatkgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.magicatkgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Magicatkgrad;
                _hp.OriginalValue = this.RuneConfig.magicatkgrad;
                _hp.GrowValue = this.RuneConfig.magicatkgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.magicatkgrad + this.RuneConfig.magicatkgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.defbasicgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Defbasicgrad;
                _hp.OriginalValue = this.RuneConfig.defbasicgrad;
                _hp.GrowValue = this.RuneConfig.defbasicgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.defbasicgrad + this.RuneConfig.defbasicgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.magdefbasicgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Magdefbasicgrad;
                _hp.OriginalValue = this.RuneConfig.magdefbasicgrad;
                _hp.GrowValue = this.RuneConfig.magdefbasicgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.magdefbasicgrad + this.RuneConfig.magdefbasicgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.critgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Critgrad;
                _hp.OriginalValue = this.RuneConfig.critgrad;
                _hp.GrowValue = this.RuneConfig.critgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.critgrad + this.RuneConfig.critgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.dodgegrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Dodgegrad;
                _hp.OriginalValue = this.RuneConfig.dodgegrad;
                _hp.GrowValue = this.RuneConfig.dodgegrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.dodgegrad + this.RuneConfig.dodgegrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.debuffdodgegrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Debuffdodgegrad;
                _hp.OriginalValue = this.RuneConfig.debuffdodgegrad;
                _hp.GrowValue = this.RuneConfig.debuffdodgegrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.debuffdodgegrad + this.RuneConfig.debuffdodgegrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.becuredgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Becuredgrad;
                _hp.OriginalValue = this.RuneConfig.becuredgrad;
                _hp.GrowValue = this.RuneConfig.becuredgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.becuredgrad + this.RuneConfig.becuredgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.hitgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Hitgrad;
                _hp.OriginalValue = this.RuneConfig.hitgrad;
                _hp.GrowValue = this.RuneConfig.hitgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.hitgrad + this.RuneConfig.hitgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.magichitgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Magichitgrad;
                _hp.OriginalValue = this.RuneConfig.magichitgrad;
                _hp.GrowValue = this.RuneConfig.magichitgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.magichitgrad + this.RuneConfig.magichitgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.debuffhitgrad > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Debuffhitgrad;
                _hp.OriginalValue = this.RuneConfig.debuffhitgrad;
                _hp.GrowValue = this.RuneConfig.debuffhitgrad_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.debuffhitgrad + this.RuneConfig.debuffhitgrad_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.atta_de > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Atta_de;
                _hp.OriginalValue = this.RuneConfig.atta_de;
                _hp.GrowValue = this.RuneConfig.atta_de_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.atta_de + this.RuneConfig.atta_de_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            if (RuneConfig.magic_de > 0f)
            {
                CardRuneAddAttriItem _hp = new CardRuneAddAttriItem();
                _hp.type = ERuneAttriType.Magic_de;
                _hp.OriginalValue = this.RuneConfig.magic_de;
                _hp.GrowValue = this.RuneConfig.magic_de_grow * this.RuneLevel;
                _hp.Value = this.RuneConfig.magic_de + this.RuneConfig.magic_de_grow * this.RuneLevel;
                this.cardRuneAddAttriItemList.Add(_hp);
            }
            return this.cardRuneAddAttriItemList;
        }
    }
    //符石实际属性
    public List<CardRuneAddAttriItem> AddAttriList1
    {
        get
        {
            this.cardRuneAddAttriItemList1.Clear();
            if (this.adds != null)
            {
                // Each adds entry with a positive ratio is listed with its attr code cast straight
                // to ERuneAttriType and only Value set; OriginalValue and GrowValue keep their
                // defaults, and zero or negative ratios are skipped.
                for (int idx = 0; idx < this.adds.Length; idx++)
                {
                    if (this.adds[idx].ratio > 0f)
                    {
                        CardRuneAddAttriItem _cardRuneAddAttriItem = new CardRuneAddAttriItem();
                        _cardRuneAddAttriItem.type = (ERuneAttriType)this.adds[idx].attr;
                        _cardRuneAddAttriItem.Value = this.adds[idx].ratio;
                        this.cardRuneAddAttriItemList1.Add(_cardRuneAddAttriItem);
                    }
                }
            }
            return this.cardRuneAddAttriItemList1;
        }
    }
}
