/*
 * Keeps the hero list data as three lists: every displayable hero from config, the cards the
 * player owns, and the owned cards filtered to one location page. The screen builds it in a fixed
 * order: ClearAll, Init, AddCard, SortAndUpdate, then UpdateBagCardFra. Sorting moves the owned
 * cards to the front of the full list, and the fragment pass then pulls summonable heroes ahead of
 * them and counts them. cardLocation chooses which list UseCardItemArray returns and which list
 * openCardID indexes when browsing with LastBagCardItem and NextBagCardItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 卡片排序库
/// </summary>
public class HeroLibrary {

    /// <summary>
    /// Index of the open card in the owned list at location 0, otherwise in the filtered page list;
    /// it is -1 when SetOpenCardItem did not find the card.
    /// </summary>
    private int openCardID = 0;
    private int cardLocation = 0;
    private int canSummonCount = 0;

    /// <summary>
    /// Full catalogue list, filled by Init and never emptied by ClearAll; later passes only reorder
    /// it and swap owned cards into it.
    /// </summary>
    private List<BagCardItem> bagCardItemList = new List<BagCardItem>();
    private List<BagCardItem> haveCardItemList = new List<BagCardItem>();
    private List<BagCardItem> showCardItemList = new List<BagCardItem>();

    public int CardLocation { get { return cardLocation; } }
    public int CanSummonCount { get { return canSummonCount; } }

    public List<BagCardItem> BagCardItemList { get { return bagCardItemList; } }

    /// <summary>
    /// Each array property builds a new array from its list, so later reordering does not change
    /// it, though the card objects inside are shared.
    /// </summary>
    public BagCardItem[] BagCardItemArray { get { return bagCardItemList.ToArray(); } }
    public BagCardItem[] ShowCardItemArray { get { return showCardItemList.ToArray(); } }
    public BagCardItem[] HaveCardItemArray { get { return haveCardItemList.ToArray(); } }
    /// <summary>
    /// Location 0 uses the full catalogue, and any other location uses the filtered page.
    /// </summary>
    public BagCardItem[] UseCardItemArray { get { return cardLocation == 0 ? BagCardItemArray : ShowCardItemArray; } }

    /// <summary>
    /// 初始化将所有的英雄信息加载到库中
    /// </summary>
    public void Init() {
        Dictionary<int, HeroHeroConfig> heroHeroConfig = ConfigMgr.Instance.HeroHero.configs;
        foreach (KeyValuePair<int, HeroHeroConfig> config in heroHeroConfig) {
            // Entries built here carry the config id and the configured star, and only heroes
            // whose config show value equals Show are kept.
            BagCardItem bagCardItem = new BagCardItem((uint)config.Value.id, 0, 1, 0);
            bagCardItem.star = config.Value.star;

            //如果该英雄不需要显示则跳过检查
            if (bagCardItem.CardConfig.show != (int)HeroLibShowEnum.Show) {
                continue;
            }

            bagCardItemList.Add(bagCardItem);
        }
    }

    /// <summary>
    /// 添加卡片(不需要进行检查，因为库存Bag库存是不会有重复的卡片的)
    /// </summary>
    public void AddCard(BagCardItem _cardItem) {
        if (null == haveCardItemList) {
            Debug.LogError("haveCardItemList value null");
            return;
        }
        if (_cardItem.CardConfig.show == 0)
            return;
        haveCardItemList.Add(_cardItem);
    }

    /// <summary>
    /// 添加卡片(不需要进行检查，因为库存Bag库存是不会有重复的卡片的)
    /// </summary>
    public void AddCard(List<BagItem> _bagItemList) {
        if (null == _bagItemList) {
            Debug.LogError("_bagItemList value null");
            return;
        }

        for (int i = 0; i < _bagItemList.Count; i++) {
            // The cast throws InvalidCastException if the bag holds an item that is not a
            // BagCardItem.
            AddCard((BagCardItem)_bagItemList[i]);
        }
    }

    /// <summary>
    /// 设置打开的背包卡片ID
    /// </summary>
    public void SetOpenCardItem(BagCardItem _bagCardItem) {
        if (null == haveCardItemList) {
            Debug.LogError("haveCardItemList value null");
            return;
        }

        if (cardLocation == 0) {
            // IndexOf returns -1 when the card is absent, after which NextBagCardItem starts at 0
            // and LastBagCardItem wraps to the last entry.
            openCardID = haveCardItemList.IndexOf(_bagCardItem);
        } else {
            openCardID = showCardItemList.IndexOf(_bagCardItem);
        }
    }

    /// <summary>
    /// 对背包英雄卡片碎片进行重排
    /// </summary>
    public void UpdateBagCardFra() {
        if (null == bagCardItemList) {
            Debug.LogError("bagCardItemList value null");
            return;
        }

        // Recounted from zero on every call; UpdateHeroList adds it to the owned count to place
        // the grid's NewLineIndex.
        canSummonCount = 0;
        for (int i = 0; i < bagCardItemList.Count; i++) {
            // Entries with a nonzero ts are skipped, and so is a hero whose fragment item is
            // missing from the bag.
            if (bagCardItemList[i].ts != 0)
                continue;

            BagItem fraBagItem = GetBagCardFraItem(bagCardItemList[i].mCardConfig.fra_id);
            if (null == fraBagItem)
                continue;

            // A hero qualifies when the bag's fragment count reaches the star config's fra_fuse,
            // e.g. 30 fragments against a fra_fuse of 30. Moving it to index 0 shifts the already
            // checked entries up by one, so the loop index lands on the next unchecked entry.
            // Qualifying heroes end up in reverse order: A,B,C with B and C qualifying becomes
            // C,B,A.
            if (fraBagItem.num >= bagCardItemList[i].StarConfig.fra_fuse) {
                BagCardItem bagCardItem = bagCardItemList[i];
                canSummonCount++;
                bagCardItemList.RemoveAt(i);
                bagCardItemList.Insert(0, bagCardItem);
            }
        }
    }

    public void SortAndUpdate() {
        if (null == haveCardItemList) {
            Debug.LogError("haveCardItemList value null");
            return;
        }

        // Runs one full sort per HeroSortType value from 0 to 4. The final order is the one set by
        // the type 4 comparer, and because List.Sort is unstable, items that compare equal under
        // it may change places.
        for (int i = 0; i < 5; i++) {
            haveCardItemList.Sort(new HeroComparer((HeroComparer.HeroSortType)i));
        }

        // Writes the sorted owned cards into positions 0 to n-1 of the full list, replacing the
        // catalogue entry that has the same id. If no entry has that id, Remove finds nothing and
        // the owned card is still inserted, so the list grows by one.
        for (int i = 0; i < haveCardItemList.Count; i++) {
            BagCardItem cardItem = GetBagCardItem(haveCardItemList[i].id);
            bagCardItemList.Remove(cardItem);
            bagCardItemList.Insert(i, haveCardItemList[i]);
        }

        // The page is rebuilt only when one was showing. Unlike GetCardTargetLocation, it matches
        // the location exactly and does not group Fighter with Adviser.
        if (showCardItemList.Count == 0)
            return;

        showCardItemList.Clear();
        for (int i = 0; i < haveCardItemList.Count; i++) {
            if (haveCardItemList[i].CardConfig.location == cardLocation) {
                showCardItemList.Add(haveCardItemList[i]);
            }
        }
    }

    /// <summary>
    /// 清除所有的卡片信息
    /// </summary>
    public void ClearAll() {
        if (null == haveCardItemList) {
            Debug.LogError("bagCardItemList value null");
            return;
        }

        if (null == showCardItemList) {
            Debug.LogError("showCardItemList value null");
            return;
        }

        // The full catalogue is left intact; only owned and page data are cleared before AddCard
        // refills them.
        showCardItemList.Clear();
        haveCardItemList.Clear();
    }

    /// <summary>
    /// 获取卡片物品信息(根据Bag.id)
    /// </summary>
    private BagCardItem GetBagCardItem(uint _cardID) {
        if (null == bagCardItemList) {
            Debug.LogError("bagCardItemList value null");
            return null;
        }
        // Find returns the first entry with the id, or null when none matches.
        System.Predicate<BagCardItem> findPredicate = delegate(BagCardItem _bagCardItem) {
            return _bagCardItem.id == _cardID;
        };
        return bagCardItemList.Find(findPredicate);
    }

    /// <summary>
    /// 获取碎片物品信息(根据Cardfra_Id)
    /// </summary>
    private BagItem GetBagCardFraItem(int _cardFraID) {
        // Looks the fragment up in the bag's other-items library; a null result makes
        // UpdateBagCardFra skip the hero.
        return BagManager.msInst.OtherLibrary.GetItemById((uint)_cardFraID);
    }

    /// <summary>
    /// 获取上一个背包英雄卡片数据
    /// </summary>
    public BagCardItem LastBagCardItem() {
        // Moves back one entry and wraps to the end. On an empty list, indexing at -1 throws
        // ArgumentOutOfRangeException.
        openCardID--;

        if (cardLocation == 0) {
            if (openCardID < 0) {
                openCardID = haveCardItemList.Count - 1;
            }
            return haveCardItemList[openCardID];
        } else {
            if (openCardID < 0) {
                openCardID = showCardItemList.Count - 1;
            }

            return showCardItemList[openCardID];
        }
    }

    /// <summary>
    /// 获取下一个背包英雄卡片数据
    /// </summary>
    public BagCardItem NextBagCardItem() {
        // Moves forward one entry and wraps to 0. On an empty list, indexing at 0 throws
        // ArgumentOutOfRangeException.
        openCardID++;
        if (cardLocation == 0) {
            if (openCardID >= haveCardItemList.Count) {
                openCardID = 0;
            }

            return haveCardItemList[openCardID];
        } else {
            if (openCardID >= showCardItemList.Count) {
                openCardID = 0;
            }

            return showCardItemList[openCardID];
        }
    }

    /// <summary>
    /// 获取显示的英雄列表
    /// </summary>
    /// <returns>The card target location.</returns>
    /// <param name="_cardLocation">Card location.</param>
    public List<BagCardItem> GetCardTargetLocation(int _cardLocation) {
        if (null == showCardItemList) {
            Debug.LogError("showCardItemList value null");
            return null;
        }

        if (null == bagCardItemList) {
            Debug.LogError("haveCardItemList value null");
            return null;
        }

        // Stores the page before filtering, so UseCardItemArray and the browse methods follow it.
        cardLocation = _cardLocation;
        showCardItemList.Clear();

        if (_cardLocation == (int)HeroLibLocationEnum.All) {
            // The All page returns the live catalogue list, not a copy, and leaves the page list
            // empty.
            return bagCardItemList;
        } else {
            for (int i = 0; i < haveCardItemList.Count; i++) {
                bool showCard = haveCardItemList[i].CardConfig.location == _cardLocation;
                // Fighter and Adviser pages share their content: either one shows cards of both
                // locations.
                if (_cardLocation == (int)HeroLibLocationEnum.Fighter
                    || _cardLocation == (int)HeroLibLocationEnum.Adviser) {
                    showCard = haveCardItemList[i].CardConfig.location == (int)HeroLibLocationEnum.Fighter
                        || haveCardItemList[i].CardConfig.location == (int)HeroLibLocationEnum.Adviser;
                }
                if (showCard) {
                    showCardItemList.Add(haveCardItemList[i]);
                }
            }
        }

        return showCardItemList;
    }
}
