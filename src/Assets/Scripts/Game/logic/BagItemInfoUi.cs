/*
 * Fills a detail panel for one BagItem with its icon, name, description, a count line, an
 * attribute or usage text block, and a sell price with its currency icon. Each widget reference is
 * checked for null before use, so panels that leave some unassigned still work. BagPropItemUi,
 * BagRuneItemUi, BagRuneSellUi and BagSellUi all fill their infoUi through SetData. The count line
 * depends on the item kind: a nonzero gid gives 1, a stack reads its live count from BagManager,
 * and fuse fragments show progress toward a configured fuse cost. Text is colored with bracketed
 * hex tags, each closed by [-].
 */
using System.Collections.Generic;
using UnityEngine;

//还是做成一个界面算了，需要显示的东西太多了
public class BagItemInfoUi : BaseItem
{
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel numObj;
    public tk2dUILabel descObj;
    public tk2dUILabel usedescObj;
    public tk2dUILabel priceObj;
    public tk2dBaseSprite priceIconObj;
    public GameObject goldIconObj;
    /// <summary>
    /// Magenta; tints the extra attribute lines of a rune.
    /// </summary>
    private Color additionalAttriColor = new Color(1f, 0f, 1f, 1f);
    /// <summary>
    /// Tints the growth bonus that follows a rune's base attribute value.
    /// </summary>
    private Color strengthAttriColor = Color.green;
    private Vector3 vOrign = Vector3.zero;
    public tk2dSlicedSprite useDescBackObj;

    void Awake()
    {
        if (descObj != null)
        {
            vOrign = descObj.transform.localPosition;
        }
    }

    public void SetData(BagItem item)
    {
        if (iconObj != null)
        {
            UIUtility.SetHeadSpriteName(iconObj, item.id, true);
        }
        if (nameObj != null)
        {
            nameObj.text = item.Name;
        }
        if (descObj != null)
        {
            descObj.text = item.Desc;
        }
        if (numObj != null)
        {
            int num = 0;
            // A nonzero gid gives a count of 1. Otherwise the count comes from BagManager's entry
            // for the same id and stays 0 if no entry is found.
            if (item.gid != 0)
            {
                num = 1;
            }
            else
            {
                BagItem itembyid = BagManager.msInst.GetItemById(item.id);
                if (itembyid != null)
                {
                    num = itembyid.num;
                }
            }

            if (item.DetailType != EItemPrimaryType.Fuse)
            {
                // The count goes into format string 300019 inside its own color tag; for example,
                // a count of 5 is inserted as " 5 ".
                numObj.text = "[533D30]" + Utility.GetFormatString(300019, "[-][018031] " + num + " [-][533D30]") + "[-]";
            }
            else
            {
                // There are two fuse cases: an ItemFuse config keyed by the item id, or a LinkId
                // that names a HeroHero config. If neither matches, an error is logged and numObj
                // keeps whatever text it had.
                if (ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)item.id))
                {
                    // A mismatch between the config's item and LinkId is only logged; the display
                    // still uses the config's num.
                    if (ConfigMgr.Instance.ItemFuse.configs[(int)item.id].item != item.LinkId)
                    {
                        Utility.LogError("ItemFuse id LinkId Error id = " + item.id + " LinkId = " + item.LinkId);
                    }
                    int fuseNum = ConfigMgr.Instance.ItemFuse.configs[(int)item.id].num;
                    // For example, with fuseNum 10 a count of 12 shows "(12/10)" in one color,
                    // while a count of 4 wraps the 4 in its own [D95E51] tag.
                    if (item.num >= fuseNum)
                    {
                        numObj.text = "[533D30](" + num + "/" + fuseNum + ")[-]";
                    }
                    else
                    {
                        numObj.text = "[533D30]" + "([-]" + "[D95E51]" + num + "[-]" + "[533D30]" + "/" + fuseNum + ")" + "[-]";
                    }
                }
                else if (ConfigMgr.Instance.HeroHero.configs.ContainsKey((int)item.LinkId))
                {
                    BagItem itemfuse = BagManager.msInst.GetItemById(item.id);
                    BagItem itemstar = BagManager.msInst.GetItemById(item.LinkId);
                    // If the linked hero item is already held with a count above 0, a plain
                    // fragment count is shown instead of progress.
                    if (itemstar != null && itemstar.num > 0)
                    {
                        numObj.text = "(" + Utility.GetFormatString(300019, itemfuse.num) + ")";
                    }
                    else
                    {
                        HeroHeroConfig herocf = ConfigMgr.Instance.HeroHero.configs[(int)item.LinkId];
                        // The number of fragments needed comes from the HeroStar row for the
                        // hero's star level (field fra_fuse).
                        int fuseNum = ConfigMgr.Instance.HeroStar.configs[herocf.star].fra_fuse;
                        if (itemfuse.num >= fuseNum)
                        {
                            numObj.text = "[533D30](" + itemfuse.num + "/" + fuseNum + ")[-]";
                        }
                        else
                        {
                            numObj.text = "[533D30]" + "([-]" + "[D95E51]" + itemfuse.num + "[-]" + "[533D30]" + "/" + fuseNum + ")" + "[-]";
                        }
                    }
                }
                else
                {
                    Utility.LogError("ItemFuse error id = " + item.id + " LinkId = " + item.LinkId);
                }
            }
        }
        if (usedescObj != null)
        {
            if (item.PrimaryType == EItemPrimaryType.Equip)
            {
                // The cast relies on an Equip primary type always being a BagEquipItem at runtime.
                BagEquipItem equip = (BagEquipItem)item;
                List<CardAddAttriItem> starList = equip.AddAttriList;
                List<CardAddAttriItem> extraEffectList = equip.AddAttriList1;
                List<CardAddAttriItem> mainList = new List<CardAddAttriItem>();
                // AddAttriList1 entries are listed before AddAttriList entries, with one line per
                // attribute and no newline after the last one.
                mainList.AddRange(extraEffectList);
                mainList.AddRange(starList);
                string desc = string.Empty;
                for (int i = 0; i < mainList.Count; i++)
                {
                    desc = desc + UIUtility.GetStringFromAttriType(mainList[i].type) + " +" + UIUtility.GetStringFromValue(mainList[i].type, mainList[i].value);
                    if (i != mainList.Count - 1)
                        desc += "\n";
                }

                usedescObj.text = desc;
                Vector2 newTextSize = usedescObj.getTextSize(desc);
            }
            else if (item.PrimaryType == EItemPrimaryType.Rune)
            {
                BagRuneItem runeItem = (BagRuneItem)item;
                List<CardRuneAddAttriItem> baseList = runeItem.AddAttriList;
                List<CardRuneAddAttriItem> extraList = runeItem.AddAttriList1;
                string desc = string.Empty;
                for (int i = 0; i < baseList.Count; i++)
                {
                    // Each base line reads "type +original". When GrowValue is positive, a green "
                    // +grow" is appended.
                    string str = baseList[i].GrowValue <= 0 ? string.Empty : Utility.setTextColor("  +" + UIUtility.GetStringFromRuneAttriValue(baseList[i].type, baseList[i].GrowValue), strengthAttriColor);
                    desc = desc + UIUtility.GetStringFromRuneAttriType(baseList[i].type) + " +" + UIUtility.GetStringFromRuneAttriValue(baseList[i].type, baseList[i].OriginalValue) + str;
                    if (i != baseList.Count)
                        desc += "\n";
                }
                for (int i = 0; i < extraList.Count; i++)
                {
                    // Extra attributes with a Value of zero or less are skipped; the ones shown
                    // are tinted magenta.
                    if (extraList[i].Value <= 0)
                    {
                        continue;
                    }
                    desc += Utility.setTextColor(UIUtility.GetStringFromRuneAttriType(extraList[i].type) + " +" + UIUtility.GetStringFromRuneAttriValue(extraList[i].type, extraList[i].Value), additionalAttriColor);
                    if (i != extraList.Count - 1)
                        desc += "\n";
                }
                usedescObj.text = desc;
                Vector2 newTextSize = usedescObj.getTextSize(desc);
            }
            else
            {
                // Items that are neither Equip nor Rune just show the usedesc text from their
                // config.
                usedescObj.text = item.ItemConfig.usedesc;
            }
        }
        // Only the first sell entry is used: its num sets the price, and its id selects the icon.
        if (item.ItemConfig.cansell==1)           
        {
            if (priceObj != null)
            {
                priceObj.gameObject.SetActive(true);
                priceObj.text = item.ItemConfig.sell[0].num.ToString();
            }
            // Id 6000001 turns on the separate goldIconObj; any other id has its sprite loaded
            // into priceIconObj.
            if (item.ItemConfig.sell[0].id == 6000001)
            {
                if (goldIconObj != null)
                    goldIconObj.SetActive(true);
                if (priceIconObj != null)
                    priceIconObj.gameObject.SetActive(false);
            }
            else
            {
                if (goldIconObj != null)
                    goldIconObj.SetActive(false);
                if (priceIconObj != null)
                {
                    priceIconObj.gameObject.SetActive(true);
                    UIUtility.SetHeadSpriteName(priceIconObj, item.ItemConfig.sell[0].id);
                }
            }
        }
        else if (priceObj != null)
        {
            // For unsellable items only the price label is hidden; the icons keep their current
            // active state.
            priceObj.gameObject.SetActive(false);
        }
    }
}
