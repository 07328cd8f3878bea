/*
 * Holds one grab target: the opponent's name, level, uid, npc flag and cards. The cards setter
 * copies server card data into cardList and reuses existing objects. icon, itemId and chance read
 * config tables on every access. chance turns the snatch config's ratetype and the level gap
 * between the player and this target into a description text.
 */
using UnityEngine;
using System.Collections.Generic;

public class DobkGrabCardItem
{
    public int id;
    public int star;
    public int evo;

    public string icon
    {
        // Looks up the item config keyed by this card's id at read time, so the icon follows the
        // current config.
        get { return ConfigMgr.Instance.ItemItem.configs[id].head; }
    }
}

public class DobkGrabItem
{
    public string name;
    public int level;
    public ulong uid;
    public bool npc;

    public List<DobkGrabCardItem> cardList = new List<DobkGrabCardItem>();

    /// <summary>
    /// Write-only. It syncs cardList in place by position, overwriting matching entries, appending
    /// new ones and trimming surplus ones. A null array leaves the list unchanged and an empty one
    /// clears it. Example: with 5 cards and a 3-item array, slots 0 to 2 are overwritten, then
    /// indices 4 and 3 are removed.
    /// </summary>
    public DobkNP.GrabGet.ResponseCardItemData[] cards
    {
        set
        {
            if (value == null) return;
            for (int i = 0; i < value.Length; i++)
            {
                DobkGrabCardItem cardItem = null;
                if (i < cardList.Count)
                {
                    cardItem = cardList[i];
                }
                else
                {
                    cardItem = new DobkGrabCardItem();
                    cardList.Add(cardItem);
                }

                cardItem.id = value[i].id;
                cardItem.evo = value[i].evo;
                cardItem.star = value[i].star;
            }

            if (cardList.Count > value.Length)
            {
                // Counts down from Count and removes i - 1, so items always come off the tail and
                // indices stay valid.
                for (int i = cardList.Count; i > value.Length; --i)
                {
                    cardList.RemoveAt(i - 1);
                }
            }
        }
    }

    public ChanceType chanceType
    {
        // Fixed value, independent of level or npc.
        get { return ChanceType.HIGH; }
    }

    public int itemId
    {
        // Keyed by DobkManager's current mId rather than by anything in this entry, so every entry
        // shares it. The config's linkid is the key into the SnatchSnatch table.
        get { return ConfigMgr.Instance.ItemItem.configs[DobkManager.msInst.mId].linkid; }
    }

    public string chance
    {
        get
        {
            SnatchSnatchConfig pConfig = ConfigMgr.Instance.SnatchSnatch.configs[itemId];

            // Player level minus target level; it is positive when the target is lower. Example: a
            // level 40 player against a level 28 target gives 12.
            int nLevel = RoleManager.msInst.RoleInfo.level - level;

            // Types 1 and 2 give text only for npcs; a player target falls through to an empty
            // string. Types 3 to 5 share the same player bands and differ only in their npc text.
            // Any other ratetype also returns empty.
            if (pConfig.ratetype == 1)
            {
                if (npc)
                {
                    return Utility.getDescFromDef(200073);
                }
            }
            else if (pConfig.ratetype == 2)
            {
                if (npc)
                {
                    return Utility.getDescFromDef(200073);
                }
            }
            else if (pConfig.ratetype == 3)
            {
                if (npc)
                {
                    return Utility.getDescFromDef(200071);
                }
                else
                {
                    // Bands are checked from the highest down, so each gap lands in one band: 16
                    // or more, 11 to 15, 6 to 10, 1 to 5, or 0 and below. A gap of 12 takes the
                    // second branch.
                    if (nLevel > 15)
                    {
                        return Utility.getDescFromDef(200069);
                    }
                    else if (nLevel > 10)
                    {
                        return Utility.getDescFromDef(200071);
                    }
                    else if (nLevel > 5)
                    {
                        return Utility.getDescFromDef(200072);
                    }
                    else if (nLevel > 0)
                    {
                        return Utility.getDescFromDef(200073);
                    }
                    else
                    {
                        return Utility.getDescFromDef(200074);
                    }
                }
            }
            else if (pConfig.ratetype == 4)
            {
                if (npc)
                {
                    return Utility.getDescFromDef(200070);
                }
                else
                {
                    if (nLevel > 15)
                    {
                        return Utility.getDescFromDef(200069);
                    }
                    else if (nLevel > 10)
                    {
                        return Utility.getDescFromDef(200071);
                    }
                    else if (nLevel > 5)
                    {
                        return Utility.getDescFromDef(200072);
                    }
                    else if (nLevel > 0)
                    {
                        return Utility.getDescFromDef(200073);
                    }
                    else
                    {
                        return Utility.getDescFromDef(200074);
                    }
                }
            }
            else if (pConfig.ratetype == 5)
            {
                if (npc)
                {
                    return Utility.getDescFromDef(200069);
                }
                else
                {
                    if (nLevel > 15)
                    {
                        return Utility.getDescFromDef(200069);
                    }
                    else if (nLevel > 10)
                    {
                        return Utility.getDescFromDef(200071);
                    }
                    else if (nLevel > 5)
                    {
                        return Utility.getDescFromDef(200072);
                    }
                    else if (nLevel > 0)
                    {
                        return Utility.getDescFromDef(200073);
                    }
                    else
                    {
                        return Utility.getDescFromDef(200074);
                    }
                }
            }

            return string.Empty;
        }
    }
}
