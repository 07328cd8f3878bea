/*
 * Splits the fragments held in the bag's other-items library into three sorted display lists,
 * chosen by the type of each fragment's linked item (card, equip or skill book), and sends fuse
 * requests to the server. RequestFragment_Fuse stores the id, shows the loading state, registers a
 * handler for "storage.fuse2" and sends the request. The callback hides loading and removes the
 * handler. On errno 0 it rebuilds the lists and dispatches the fused item; otherwise it shows an
 * error alert. RequestNewItem reuses list entries through each library's curIndex cursor, then
 * trims the leftovers and sorts so that fusable entries come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FragmentManager : MonoBehaviour {
    /// <summary>
    /// The callback receives only the response, so the requested id is kept here; a second request
    /// sent before the reply overwrites it.
    /// </summary>
    int mFuseId;
    FragmentShowLibrary mFragmentShow_CardItemLibrary = new FragmentShowLibrary();
    FragmentShowLibrary mFragmentShow_EquipItemLibrary = new FragmentShowLibrary();
    FragmentShowLibrary mFragmentShow_SkillItemLibrary = new FragmentShowLibrary();
    /// <summary>
    /// Set in Awake, so it stays null until an instance wakes, and the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    public static FragmentManager msInst = null;
    void Awake(){
        msInst = this;
    }

    public void ClearAll(){
        mFragmentShow_CardItemLibrary.ClearAll();
        mFragmentShow_EquipItemLibrary.ClearAll();
        mFragmentShow_SkillItemLibrary.ClearAll();
    }

    public FragmentShowLibrary FragmentShow_CardItemLibray{
        get{
            return mFragmentShow_CardItemLibrary;
        }
    }
    public FragmentShowLibrary FragmentShow_EquipItemLibray{
        get{
            return mFragmentShow_EquipItemLibrary;
        }
    }
    public FragmentShowLibrary FragmentShow_SkillItemLibray{
        get{
            return mFragmentShow_SkillItemLibrary;
        }
    }

    /// <summary>
    /// Returns false no matter what the libraries hold; per-library checks use hasFuseItem instead.
    /// </summary>
    public bool hasFragmentFuse{
        get{
            return false;
        }
    }

    //请求合成
    public void RequestFragment_Fuse(int id){
        mFuseId = id;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        // The handler is registered before the request goes out, so it is in place when the reply
        // arrives.
        Network.msInst.AddMsgListener("storage.fuse2", typeof(FragmentNP.Fuse.Response), RequestFragment_FuseCallback, this);
        FragmentNP.Fuse.Request msg = new FragmentNP.Fuse.Request(id);
        Network.msInst.SendMsg(msg);
    }

    void RequestFragment_FuseCallback(object msg){
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        // Removing the handler here means each request handles exactly one reply.
        Network.msInst.RemoveMsgListener(this, "storage.fuse2");
        FragmentNP.Fuse.Response msgRequest = (FragmentNP.Fuse.Response)msg;
        if (null != msgRequest){
            if (msgRequest.errno == 0){
                RequestNewItem();

                List<BagItem> items = new List<BagItem>();
                BagItem it = new BagItem();
                // The result item is the fragment's linkid, so fragment config 501 with linkid
                // 3001 yields one bag item with id 3001 and num 1.
                it.id = (uint)ConfigMgr.Instance.ItemItem.configs[mFuseId].linkid;
                it.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)it.id];
                it.num = 1;
                items.Add(it);
                
                Events.msInst.DispatchEvent(enumGameEvent.GE_Storage_Fuse, items.ToArray());
            }else{
                ManagerError error = new ManagerError();
                error.ErrorCode = msgRequest.errno;
                error.ProtocolApi = "storage.fuse2";

                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_OK_String, error.ErrorString());
                Utility.Log("Fragment_Fuse失败,errno=" + msgRequest.errno);
            }
        }
    }

    /// <summary>
    /// 将道具中的碎片显示出来 OtherLibrary
    /// </summary>
    public void RequestNewItem(){
        // Cursors restart at zero because existing entries are overwritten in place rather than
        // recreated.
        FragmentShow_CardItemLibray.curIndex = 0;
        FragmentShow_EquipItemLibray.curIndex = 0;
        FragmentShow_SkillItemLibray.curIndex = 0;
        for (int i=0; i<BagManager.msInst.OtherLibrary.GetItemCount(); i++){
            BagItem item = BagManager.msInst.OtherLibrary.GetItemAtIndex(i);
            // Non-fragment items are skipped; a fragment whose linked type is none of the three is
            // also dropped.
            if (item.ItemConfig.type == (int)EItem.fragment){
                int linkId = ConfigMgr.Instance.ItemItem.configs[(int)item.id].linkid;
                FragmentShowLibrary filterLibrary = null;
                if (ConfigMgr.Instance.ItemItem.configs[linkId].type == (int)EItem.card){
                    filterLibrary = mFragmentShow_CardItemLibrary;
                }
                else if (ConfigMgr.Instance.ItemItem.configs[linkId].type == (int)EItem.equip){
                    filterLibrary = mFragmentShow_EquipItemLibrary;
                }
                else if (ConfigMgr.Instance.ItemItem.configs[linkId].type == (int)EItem.skillbook){
                    filterLibrary = mFragmentShow_SkillItemLibrary;
                }
                if (null != filterLibrary){
                    // Returns the entry at curIndex, or appends a new one when curIndex equals the
                    // count, so every field below is rewritten.
                    FragmentShowItem item1 = filterLibrary.getItemAtIndexWillSetData(filterLibrary.curIndex);
                    item1.id = (int)item.id;
                    item1.num = item.num;
                    item1.bagItem = item;
                    filterLibrary.curIndex++;
                }
            }
        }
        // Drops entries left from the previous build: with 5 old entries and 3 fragments now,
        // indices 4 and 3 are removed.
        FragmentShow_CardItemLibray.removeAfterIndex(FragmentShow_CardItemLibray.curIndex);
        FragmentShow_EquipItemLibray.removeAfterIndex(FragmentShow_EquipItemLibray.curIndex);
        FragmentShow_SkillItemLibray.removeAfterIndex(FragmentShow_SkillItemLibray.curIndex);

        // Sorting happens after trimming so that stale entries take no part in the order.
        FragmentShow_CardItemLibray.Sort();
        FragmentShow_EquipItemLibray.Sort();
        FragmentShow_SkillItemLibray.Sort();
    }
}
/// <summary>
/// Its properties other than num, bagItem and id read the config tables by id on every access, so
/// nothing derived is cached.
/// </summary>
public class FragmentShowItem{
    public int num;
    public BagItem bagItem;
    public int id;          //id是Fragment表的id
    public int needCount{
        get{
            // The fuse cost comes from the ItemFuse table, keyed by the same id as the ItemItem
            // table.
            return ConfigMgr.Instance.ItemFuse.configs[id].num;
        }
    }
    public string name{
        get{
            return ConfigMgr.Instance.ItemItem.configs[id].name;
        }
    }
    //碎片可以变成什么
    public int fuseType{
        get{
            return fuseConfig.type;
        }
    }
    public ItemItemConfig fuseConfig{
        get{
            return ConfigMgr.Instance.ItemItem.configs[ConfigMgr.Instance.ItemItem.configs[id].linkid];
        }
    }
    public EquipEquipConfig fuseEquipConfig{
        get{
            return ConfigMgr.Instance.EquipEquip.configs[ConfigMgr.Instance.ItemItem.configs[id].linkid];
        }
    }
    public CardCardConfig fuseCardConfig{
        get{
            // Returns null for every item.
            return null;
        }
    }

    /// <summary>
    /// True only when the fragment makes a card and a card with the linked id is already in the
    /// card library.
    /// </summary>
    public bool isHasCard{
        get{
            if (fuseType == (int)EItem.card
                && BagManager.msInst.CardLibrary.hasSameCard(ConfigMgr.Instance.ItemItem.configs[id].linkid)){
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Needs enough fragments and no duplicate card: with num 10 and needCount 10 this gives true,
    /// unless the linked card is already owned.
    /// </summary>
    public bool canFuse{
        get{
            if (num >= needCount){
                if (fuseType == (int)EItem.card
                    && BagManager.msInst.CardLibrary.hasSameCard(ConfigMgr.Instance.ItemItem.configs[id].linkid)){
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}

public class FragmentShowLibrary{
    /// <summary>
    /// Write cursor used by FragmentManager.RequestNewItem during a rebuild; it is not used by the
    /// other methods here.
    /// </summary>
    public int curIndex;
    public List<FragmentShowItem> mFragmentShowList = new List<FragmentShowItem>();
    SortFragmentShowItem mSortItem = new SortFragmentShowItem();

    public FragmentShowItem GetItemAtIndex(int index){
        if (index >= mFragmentShowList.Count || index < 0){
            return null;
        }
        return mFragmentShowList[index];
    }

    public void AddItem(FragmentShowItem item){
        mFragmentShowList.Add(item);
    }

    /// <summary>
    /// Any index at or past Count appends at the end, so the new entry sits at Count;
    /// RequestNewItem keeps curIndex at or below Count.
    /// </summary>
    public FragmentShowItem getItemAtIndexWillSetData(int index){
        if (index < 0){
            Debug.LogError("FragmentShow getItemAtIndexWillSetData index<0");
            return null;
        }
        FragmentShowItem item = GetItemAtIndex(index);
        if (null == item){
            item = new FragmentShowItem();
            mFragmentShowList.Add(item);
        }
        return item;
    }

    public void removeAfterIndex(int index){
        if (index < 0){
            Debug.LogError("FragmentShow removeAfterIndex index<0");
            return;
        }
        // Removes from the end until Count equals index; when index is at or above Count, nothing
        // is removed.
        for (int i = mFragmentShowList.Count; i > index; i--){
            mFragmentShowList.RemoveAt(i - 1);
        }
    }

    public void ClearAll(){
        mFragmentShowList.Clear();
    }

    public int GetItemCount(){
        return mFragmentShowList.Count;
    }

    public List<FragmentShowItem> FilterItemByConditions(List<EItemProfType> profs, List<EItemEvaluationType> evaluations, List<EItemStarType> stars){
        List<FragmentShowItem> items = new List<FragmentShowItem>();
        // Entries that do not fuse into cards are always kept; card entries are kept when the prof
        // of their linked item's linked hero is in profs.
        foreach (var item in mFragmentShowList){
            //卡牌碎片按职业筛选
            if (item.fuseType != (int)EItem.card || profs.Contains((EItemProfType)ConfigMgr.Instance.HeroHero.configs[item.fuseConfig.linkid].prof)){
                items.Add(item);
            }
        }
        return items;
    }

    public bool hasFuseItem{
        get{
            // An empty list gives false.
            foreach (var item in mFragmentShowList) {
                if (item.canFuse) {
                    return true;
                }
            }
            return false;
        }
    }

    public void Sort(){
        mFragmentShowList.Sort(mSortItem);
    }
}

public class SortFragmentShowItem : IComparer<FragmentShowItem> { 
    /// <summary>
    /// Fusable entries come first, and among them the larger num comes first. Among non-fusable
    /// entries, those without an owned card come before those with one, then the larger num.
    /// Example: A fusable with num 3 and B not fusable with num 9 gives -1, so A comes first.
    /// </summary>
    public int Compare(FragmentShowItem a1, FragmentShowItem a2){
        if (a1.canFuse && a2.canFuse) {
            if (a1.num == a2.num) {
                return 0;
            } else if (a1.num > a2.num) {
                return -1;
            } else {
                return 1;
            }
        } else if (!a2.canFuse && !a1.canFuse) {
            if (a1.isHasCard && !a2.isHasCard){
                return 1;
            }
            if (a2.isHasCard && !a1.isHasCard){
                return -1;
            }
            if (a1.num == a2.num) {
                return 0;
            } else if (a1.num > a2.num) {
                return -1;
            } else {
                return 1;
            }
        } else if (!a2.canFuse) {
            return -1;
        } else {
            return 1;
        }
    }
}
