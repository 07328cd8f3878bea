/*
 * Fills a detail panel for one instance: name, vitality cost, stars, drops, remaining tries and
 * cleanup token count. Each registered event redraws the panel from the stored item. On re-enable
 * with a stored item, it reloads the item by id from ChapterManager. Enable and disable send
 * GE_UI_Mask and GE_UI_DisMask with the InstanceDetail type, and ChapterUi.DisMaskRes listens for
 * the latter.
 */
using UnityEngine;
using ChapterNP;
using QuickFinish = ChapterNP.QuickFinish;

public class InstanceDetailItemUi : MonoBehaviour
{
    public tk2dUILabel nameObj;
    public tk2dUILabel powerObj;
    public tk2dUILabel cleanupTokenObj;
    public tk2dUILabel battleObj;
    public ItemContainer monsterItemContainer;
    public tk2dUIItem closeBtn;
    public GameObject []starObjs;
    /// <summary>
    /// SetData must have run before any listener fires, because every handler redraws from this
    /// item.
    /// </summary>
    private InstanceItem mItem;

    public InstanceJumpUI instanceJumpUI;

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        // Listeners are added per enable and removed together in OnDisable.
        Events.msInst.AddEventListener(enumGameEvent.GE_Instance_QuickFinish, CleanUpRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Instance_Refresh, InstanceRefreshRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, InstanceChangeRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, Bag_BuyRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, TeamSetRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_VITALITY_UPDATE, VitalityRes, this);

        //引导
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.InstanceDetail);
        Events.msInst.AddEventListener(enumGameEvent.GE_Chapter_History, InstanceChangeRes, this);
        //战斗回来: 次数和星级记在章节记录里
        if (mItem != null) SetData(ChapterManager.msInst.Query_Unlock_Instance(mItem.id));
    }

    void OnDisable()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.InstanceDetail);
        Events.msInst.RemoveEventListener(this);
    }
    void TeamSetRes(object obj)
    {
    }

    /// <summary>
    /// Redraws after a quick finish.
    /// </summary>
    void CleanUpRes(object obj)
    {
        QuickFinish.ResponseItemData[] itemDatas = obj as QuickFinish.ResponseItemData[];
        
        InstanceChangeRes(null);
    }

    /// <summary>
    /// Shows message 100005 before redrawing.
    /// </summary>
    void InstanceRefreshRes(object obj)
    {
        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100005);
        InstanceChangeRes(obj);
    }
    void InstanceChangeRes(object obj)
    {
        SetData(mItem);
    }
    void Bag_BuyRes(object obj)
    {
        // After a purchase it shows message 100005, clears the loading state and redraws.
        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100005);
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        SetData(mItem);
    }
    void closeBtnClick()
    {
        this.gameObject.SetActive(false);
    }
    void AlertCallback(AlertReturnType retn)
    {
        if (retn == AlertReturnType.OK)
        {

            int reset = mItem.reset + 1;
            if (mItem.reset + 1 > ConfigMgr.Instance.ChapterRefresh.configs.Count)
            {
                reset = ConfigMgr.Instance.ChapterRefresh.configs.Count;
            }
            var config = BagManager.msInst.GetSpcialItemById(EItemSpecialId.Ingot);
            if (config == null || config.num >= ConfigMgr.Instance.ChapterRefresh.configs[reset].price)
            {
                ChapterManager.msInst.RequestChapter_RefreshInstance(mItem.id);
            }
            else
            {
                Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay, null);
                return;
            }
        }
    }

    void VitalityRes(object param)
    {
        ShowPower();
    }

    void ShowPower()
    {
        // Shows the instance's vitality cost over the role's current vitality.
        powerObj.text = mItem.instanceConfig.vitality.ToString() + "/" + RoleManager.msInst.RoleInfo.vitality;
    }

    public void SetData(InstanceItem item)
    {
        mItem = item;

        ShowPower();
        // The first `star` objects are active; star 2 with three objects lights indices 0 and 1.
        for (int i = 0; i < starObjs.Length; ++i)
        {
            starObjs[i].SetActive((i <= item.star - 1));
        }
        monsterItemContainer.SetData(mItem.dropList.ToArray());
        battleObj.text = mItem.leftTimes + "/" + mItem.instanceConfig.times;
        nameObj.text = mItem.instanceConfig.name;
        var item2 = BagManager.msInst.GetSpcialItemById(EItemSpecialId.TreasureToken);
        // No token item in the bag shows 0.
        int nums = item2 == null ? 0 : item2.num;
        cleanupTokenObj.text = nums.ToString();
        instanceJumpUI.SetData(mItem);
        // Records the displayed instance id in PveManager.
        PveManager.msInst.mCurShowInstanceId = mItem.id;
    }
}
