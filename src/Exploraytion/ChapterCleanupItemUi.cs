/*
 * Shows one entry of a chapter quick-finish result: its number, exp, gold, up to four dropped
 * items and an optional thief card. SetData keeps the response's items and passes the response to
 * Discovery, which fills the slots. Each slot button, bound in Start, shows a tip for its item. A
 * slot index past the items shows the thief config instead. The static isShow flag, set by
 * ChapterCleanupUi, decides whether the last entry shows the over marker.
 */
using System;
using UnityEngine;
using ChapterNP;

public class ChapterCleanupItemUi : BaseItem
{
    /// <summary>
    /// Set by ChapterCleanupUi when the final entry is added; only then can the last entry show
    /// overObj.
    /// </summary>
    public static bool isShow = false;
    public tk2dUILabel mExp;
    public tk2dUILabel mGold;	
    public tk2dBaseSprite[] mCItemstex;
    public tk2dUILabel[] mCItemsnum;
    public tk2dUIItem[] mCItemsbtn;

    public tk2dUILabel exploreIndexObj;
    public GameObject thiefObj;
    public GameObject noDropObj;
    public GameObject overObj;
    /// <summary>
    /// Drops of the current entry, read by the click handlers to build tips.
    /// </summary>
    public StorageNP.Get.ItemData[] mitems = null;
    /// <summary>
    /// Set in Discovery only when the response has a thief type found in the config; otherwise
    /// null, and clicks on empty slots do nothing.
    /// </summary>
    ThiefThiefConfig thiefConfig;
    void OnCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    void Start()
    {
        mCItemsbtn[0].OnDown += CItemBtnClick0;
        mCItemsbtn[1].OnDown += CItemBtnClick1;
        mCItemsbtn[2].OnDown += CItemBtnClick2;
        mCItemsbtn[3].OnDown += CItemBtnClick3;
    }
    void CItemBtnClick0()
    {
        // A click on a slot with no item shows the thief's tip, because Discovery puts the thief
        // in the slot right after the last drop.
        if (mitems == null || mitems.Length < 1)
        {
            if (thiefConfig != null)
            {
                ShowTips(thiefConfig, mCItemstex[0]);
            }
            return;
        }
        // The tip gets a temporary BagItem built from the drop's id and count.
        BagItem bagItem = new BagItem(mitems[0].id, 0, 1, mitems[0].num, 0);

        ShowTips(bagItem, mCItemstex[0]);
    }

    void CItemBtnClick1()
    {
        if(mitems.Length<2)
        {
            if (thiefConfig != null)
            {
                ShowTips(thiefConfig, mCItemstex[1]);
            }
            return;
        }
        BagItem bagItem = new BagItem(mitems[1].id, 0, 1, mitems[1].num, 0);
        ShowTips(bagItem, mCItemstex[1]);

    }
    void CItemBtnClick2()
    {
        if (mitems.Length < 3)
        {
            if (thiefConfig != null)
            {
                ShowTips(thiefConfig, mCItemstex[2]);
            }
            return;
        }
        BagItem bagItem = new BagItem(mitems[2].id, 0, 1, mitems[2].num, 0);
        ShowTips(bagItem, mCItemstex[2]);
    }
    void CItemBtnClick3()
    {
        if (mitems.Length < 4)
        {
            if (thiefConfig != null)
            {
                ShowTips(thiefConfig, mCItemstex[3]);
            }
            return;
        }
        BagItem bagItem = new BagItem(mitems[3].id, 0, 1, mitems[3].num, 0);
        ShowTips(bagItem, mCItemstex[3]);
    }

    void ShowTips(object item, tk2dBaseSprite baseIcon)
    {
        Vector3 pivotOffset = Vector3.zero;
        // The tip is anchored at the icon's world position, offset by 56 units per axis times the
        // icon's local scale; a scale of 0.5 gives (28, 28).
        pivotOffset += new Vector3(56 * baseIcon.transform.localScale.x, 56 * baseIcon.transform.localScale.y);
        UiTransmit.msInst.ShowItemTips(baseIcon.transform.position, pivotOffset, ETipsShowAlign.Auto, item);
    }

    public override void SetData(System.Object data, int index)
    {
        mIndex = index;
        // Entries are numbered from 1, so index 0 is shown as entry 1.
        this.exploreIndexObj.text = Utility.GetFormatString(300052, index + 1);

        ChapterNP.QuickFinish.ResponseItemData resp = data as ChapterNP.QuickFinish.ResponseItemData;
        // The items are kept for the slot click handlers.
        mitems = resp.items;
        Discovery(resp);
    }

    public void Discovery(ChapterNP.QuickFinish.ResponseItemData resp)
    {
        this.mExp.text = resp.exp.ToString();
        this.mGold.text = resp.money.ToString();

        var i = 0;


        // All slot buttons are hidden first, so slots from a previous entry do not stay visible.
        for (i = 0; i < 5; i++)
        {
            mCItemsbtn[i].gameObject.SetActive(false);
        }

        thiefConfig = null;
        if (resp.items != null)
        {
            for (i = 0; i < resp.items.Length; i++)
            {
                // Only non-null drops with a positive id in the first four positions get a slot. A
                // drop missing from the item config logs an error, but its button is still shown.
                if (resp.items[i] != null && resp.items[i].id > 0 && i < 4)
                {
                    ItemItemConfig tmpItemItemConfig = null;
                    if (ConfigMgr.Instance.ItemItem.configs.TryGetValue((int)resp.items[i].id, out tmpItemItemConfig))
                    {
                        UIUtility.SetHeadSpriteName(mCItemstex[i], resp.items[i].id);
                        // The count label shows only for stacks above 1.
                        if (resp.items[i].num > 1)
                        {
                            mCItemsnum[i].gameObject.SetActive(true);
                            mCItemsnum[i].text = resp.items[i].num.ToString();
                        }
                        else
                        {
                            mCItemsnum[i].gameObject.SetActive(false);

                        }
                    }
                    else
                    {
                        Utility.LogError("Not existed pve-discovery item: " + resp.items[i].id);
                    }
                    mCItemsbtn[i].gameObject.SetActive(true);
                }
            }
        }
        thiefObj.SetActive(false);
        thiefObj.SetActive(resp.thief != null );
        if (resp.thief != null  && ConfigMgr.Instance.ThiefThief.configs.ContainsKey(resp.thief.ttype))
        {
            var thief = ConfigMgr.Instance.ThiefThief.configs[resp.thief.ttype];

            thiefConfig = thief;
            // The thief takes the slot right after the drops: two drops put it in slot 2, and no
            // drops put it in slot 0.
            mCItemsbtn[resp.items == null ? 0 : resp.items.Length].gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(mCItemstex[resp.items == null ? 0 : resp.items.Length], thief.head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(thief.star));
            mCItemsnum[resp.items == null ? 0 : resp.items.Length].gameObject.SetActive(false);

            // The thief marker moves horizontally over its slot icon and keeps its own y and z.
            thiefObj.transform.position = new Vector3(mCItemstex[resp.items == null ? 0 : resp.items.Length].transform.position.x,
                thiefObj.transform.position.y,thiefObj.transform.position.z);
        }
        // The no-drop marker shows only when there are neither items nor a thief.
        if (resp.items == null ||resp.items.Length == 0)
        {
            if (resp.thief == null )
            {
                noDropObj.SetActive(true);
            }
            else
            {
                noDropObj.SetActive(false);
            }
        }
        else
        {
            noDropObj.SetActive(false);
        }
        // overObj marks the final entry: it shows only when isShow is set and this item is the
        // container's last index.
        if (isShow )
        {
            overObj.SetActive(mIndex == mItemCount - 1);
        }
        else
        {
            overObj.SetActive(false);
        }

     }
}
