/*
 * Drives a drill-down compose panel for an item and the materials it lacks. In list, the first
 * entry is the target, and each later entry is a material that the entry before it is short of.
 * ShowData displays the last entry, either as a recipe in contentUi or as a source in jumpUi.
 * SetData starts the chain, ShowIdWillAdd and AddToList extend it, and ShowIdInList, RemoveLast
 * and ShowLast trim it. ComposeOneKey walks the recipe tree to build one batched fuse request, and
 * the fuse events pop or rebuild the chain.
 */
using System.Collections.Generic;
using UnityEngine;
using StorageNP.FuseOneKey;

public class CardEquipComposeUi : MonoBehaviour {
    public ItemContainer composeListContaier;
    public CardEquipJumpUi jumpUi;
    public CardEquipComposeContentUi contentUi;
    public CardEquipItemUi equipItemUi;
    public GameObject topListObj;
    public int money;

    /// <summary>
    /// Requests for one-key compose, in the order AddToList1 appends them: materials come before
    /// the item that consumes them.
    /// </summary>
    private List<RequestItem> oneKeyList = new List<RequestItem>();
    public Dictionary<int, int> MaterialDictOneKey = new Dictionary<int, int>();

    public Dictionary<int, int> MaterialWillDict = new Dictionary<int, int>();
    public Dictionary<int, int> MaterialDict = new Dictionary<int, int>();

    /// <summary>
    // 当前数据
    /// </summary>
    private List<BagItem> list = new List<BagItem>();
    private List<BagItem> list1 = new List<BagItem>();

    void Start() {

    }

    void OnEnable() {
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse, StorageFuseItem, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse_OneKey, FuseOneKeyRes, this);
    }

    void OnDisable() {
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// After a single fuse, the chain steps back one level to the item that needed the fused
    /// material.
    /// </summary>
    private void StorageFuseItem(object obj) {
        RemoveLast();
    }

    private void CloseBtnClick() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// After a one-key fuse, trims the chain to the target only. If the bag now holds the target,
    /// the list is emptied and ShowLast closes the panel. Otherwise MaterialDict is cleared, the
    /// chain is rebuilt from the materials still short, and contentUi.composeBtnClick runs on the
    /// rebuilt view.
    /// </summary>
    private void FuseOneKeyRes(object param) {
        for (int i = list.Count; i > 1; i--) {
            list.RemoveAt(i - 1);
        }
        if (list.Count > 0) {
            BagItem item = BagManager.msInst.GetItemById(list[0].id);
            if (item != null && item.num > 0) {
                list.Clear();
                ShowLast();
            }
            else {
                MaterialDict.Clear();
                AddToList(list[0]);
                ShowLast();
                contentUi.composeBtnClick();
            }
        }
        else {

        }
    }

    /// <summary>
    /// Needs a non-empty list, since it starts from list[0]. Any requests gathered are sent whether
    /// or not the walk returns true. With none gathered, FuseOneKeyRes runs directly.
    /// </summary>
    public void ComposeOneKey() {
        oneKeyList.Clear();
        MaterialDictOneKey.Clear();
        money = 0;
        AddToList1(list[0]);
        if (oneKeyList.Count > 0) {
            BagManager.msInst.RequestStorage_FuseOneKey(oneKeyList);
        }
        else {
            FuseOneKeyRes(null);
        }
    }

    /// <summary>
    /// Depth-first walk that appends the requests needed to make item and returns whether it could.
    /// With an equip recipe, each material occurrence claims one unit. A short material must be
    /// composable, and its own walk must succeed. Then this item's coins are added, and its mode 1
    /// request follows those of its materials. Otherwise, the first item-fuse config that outputs
    /// item, has enough source units and fits the coins adds a mode 2 request for the source id.
    /// </summary>
    private bool AddToList1(BagItem item) {
        if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey((int)item.id)) {
            // Example: materials [5, 5, 7] with one unit of id 5 owned. The first 5 claims 1 of 1,
            // the second claims 2 of 1, so item 5 must itself be composed.
            foreach (int id in ConfigMgr.Instance.EquipFuse.configs[(int)item.id].material) {
                if (id > 0) {
                    BagItem item1 = BagManager.msInst.GetItemById((uint)id);
                    if (!MaterialDictOneKey.ContainsKey((int)item1.id)) {
                        MaterialDictOneKey.Add((int)item1.id, 0);
                    }
                    MaterialDictOneKey[(int)item1.id] += 1;
                    if (item1.num < MaterialDictOneKey[(int)item1.id]) {
                        if (!hasCompose(item1)) {
                            return false;
                        }
                        if (!AddToList1(item1)) {
                            return false;
                        }
                    }
                }
            }
            money += ConfigMgr.Instance.EquipFuse.configs[(int)item.id].money;
            // Coins accumulate over the whole walk, so each check compares the running total with
            // the player's coins.
            if (money <= BagManager.msInst.GetMoneyNum()) {
                RequestItem item1 = new RequestItem();
                item1.id = (int)item.id;
                item1.mode = 1;
                oneKeyList.Add(item1);
                return true;
            }
        }
        else {
            foreach (ItemFuseConfig config in ConfigMgr.Instance.ItemFuse.configs.Values) {
                if (config.item == (int)item.id) {
                    BagItem item1 = BagManager.msInst.GetItemById((uint)config.id);
                    if (!MaterialDictOneKey.ContainsKey((int)item1.id)) {
                        MaterialDictOneKey.Add((int)item1.id, 0);
                    }
                    MaterialDictOneKey[(int)item1.id] += config.num;
                    if (item1.num >= MaterialDictOneKey[(int)item1.id]) {
                        money += config.money;
                        if (money <= BagManager.msInst.GetMoneyNum()) {
                            RequestItem item2 = new RequestItem();
                            item2.id = (int)item1.id;
                            item2.mode = 2;
                            oneKeyList.Add(item2);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Extends list downward, following only the first short material at each level. A short
    /// material is appended only if it is composable, but the descent still runs on it. The loop
    /// then returns, so later materials are not checked.
    /// </summary>
    private void AddToList(BagItem item) {
        if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey((int)item.id)) {
            foreach (int id in ConfigMgr.Instance.EquipFuse.configs[(int)item.id].material) {
                if (id > 0) {
                    BagItem item1 = BagManager.msInst.GetItemById((uint)id);
                    if (!MaterialDict.ContainsKey((int)item1.id)) {
                        MaterialDict.Add((int)item1.id, 0);
                    }
                    MaterialDict[(int)item1.id] += 1;
                    if (item1.num < MaterialDict[(int)item1.id]) {
                        if (hasCompose(item1)) {
                            list.Add(item1);
                        }
                        AddToList(item1);
                        return;
                    }
                }
            }
        }
        else {
            foreach (ItemFuseConfig config in ConfigMgr.Instance.ItemFuse.configs.Values) {
                if (config.item == (int)item.id) {
                    BagItem item1 = BagManager.msInst.GetItemById((uint)config.id);
                    if (item1.num < config.num) {
                        if (hasCompose(item1)) {
                            list.Add(item1);
                        }
                        AddToList(item1);
                        return;
                    }
                }
            }
        }
    }

    private bool hasCompose(BagItem item) {
        if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey((int)item.id)) {
            return true;
        }
        foreach (ItemFuseConfig config in ConfigMgr.Instance.ItemFuse.configs.Values) {
            if (config.item == (int)item.id) {
                return true;
            }
        }
        return false;
    }

    public void SetData(uint id) {
        list.Clear();
        BagItem item = new BagItem(id, 0, 1, 1);
        list.Add(item);
        ShowData();
    }

    /// <summary>
    /// Expects a non-empty list. The last entry goes to jumpUi when its type is Fuse or when
    /// nothing can make it. Otherwise it goes to contentUi, which is told whether that entry is the
    /// chain's root.
    /// </summary>
    private void ShowData() {
        composeListContaier.SetData(list.ToArray());
        bool bHasCompose = false;
        if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey((int)list[list.Count - 1].id)) {
            bHasCompose = true;
        }
        else {
            foreach (ItemFuseConfig config in ConfigMgr.Instance.ItemFuse.configs.Values) {
                if (config.item == (int)list[list.Count - 1].id) {
                    bHasCompose = true;
                    break;
                }
            }
        }
        if (list[list.Count - 1].DetailType == EItemPrimaryType.Fuse || !bHasCompose) {
            jumpUi.gameObject.SetActive(true);
            contentUi.gameObject.SetActive(false);
            jumpUi.SetData(list[list.Count - 1]);
        }
        else {
            jumpUi.gameObject.SetActive(false);
            contentUi.gameObject.SetActive(true);
            contentUi.SetData(list[list.Count - 1], list.Count == 1);
        }
    }

    /// <summary>
    /// Keeps entries up to and including the first one with this id. If the id is absent, the whole
    /// chain stays.
    /// </summary>
    public void ShowIdInList(uint id) {
        list1.Clear();
        foreach (BagItem item in list) {
            list1.Add(item);
            if (item.id == id) {
                break;
            }
        }
        list.Clear();
        list.AddRange(list1.ToArray());
        ShowData();
    }

    public void ShowIdWillAdd(uint id) {
        BagItem item = new BagItem(id, 0, 1, 1);
        list.Add(item);
        ShowData();
    }

    /// <summary>
    /// Pops the last entry by re-showing the one before it. From a one-entry chain it closes
    /// instead, through equipItemUi when that is set, otherwise by hiding this object.
    /// </summary>
    public void RemoveLast() {
        if (list.Count == 1) {
            list.Clear();
            if (equipItemUi != null) {
                equipItemUi.rtnBtnClick();
            }
            else {
                gameObject.SetActive(false);
            }
            return;
        }
        ShowIdInList(list[list.Count - 2].id);
    }

    /// <summary>
    /// Re-shows the last entry, or closes when the list is empty. ShowIdInList cuts at the first
    /// match, so an earlier entry with the same id becomes the end of the chain.
    /// </summary>
    public void ShowLast() {
        if (list.Count == 0) {
            if (equipItemUi != null) {
                equipItemUi.rtnBtnClick();
            }
            else {
                gameObject.SetActive(false);
            }
            return;
        }
        ShowIdInList(list[list.Count - 1].id);
    }
}
