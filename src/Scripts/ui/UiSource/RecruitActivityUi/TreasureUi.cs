/*
 * Drives the treasure shop screen. Tabs pick a treasure library, its items go to an item
 * container, and buttons ask TreasureManager for a free, gold-paid or token-paid refresh. OnEnable
 * registers event listeners, a repeating countdown and a timer, and OnDisable removes them again.
 * Server replies and bag or role changes arrive as events, which re-request or redraw the library
 * held in mIndex.
 */
using System.Linq;
using UnityEngine;

public class TreasureUi : MonoBehaviour
{
    public tk2dUIToggleButtonGroup topGroup;
    public TreasurePanel treasurePanel;
    public tk2dUIItem closeObj;
    public tk2dUILabel leftTimeObj;
    public tk2dUILabel refreshObj;
    public tk2dUIItem tokenRefreshBtn;
    public tk2dUIItem goldRefreshBtn;
    public tk2dUIItem freeRefreshBtn;
    public ItemContainer itemContainer;
    public BaseItemUi materialItemUi;
    public tk2dUILabel materialItemObj;
    public BaseItemUi materialItemUi1;
    public GameObject[] lockBtns;
    public GameObject contentObj;

    /// <summary>
    /// Index of the library on show, which every request and redraw reads. Apart from the reset to
    /// 0 in OnEnable, it only moves to the tab of an open library.
    /// </summary>
    private int mIndex;
    public string buyItemSound = "sound_gmwp";


    /// <summary>
    /// While true, a gold refresh first asks for confirmation. Confirming clears it, and OnEnable
    /// or a switch to another library sets it again.
    /// </summary>
    private bool isShowIngot = true;

    void Start()
    {
        tokenRefreshBtn.OnClick += tokenRefreshBtnClick;
        goldRefreshBtn.OnClick += goldRefreshBtnClick;
        freeRefreshBtn.OnClick += freeRefreshBtnClick;
        closeObj.OnClick += closeObjClick;
        topGroup.OnChange += topGroupChange;
    }

    void OnEnable()
    {
        isShowIngot = true;

        // Library 0 is requested on each opening. The screen is drawn at once from the manager's
        // current data and drawn again when the reply event arrives.
        TreasureManager.msInst.RequestTreasureGet(0);//先进来就请求服务器
        Events.msInst.AddEventListener(enumGameEvent.GE_TREASURE_GET, UpdateTreasureEventData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, UpdateTreasureChangeData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, UpdateTreasureChangeData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, RoleInfoUpdate, this);
        mIndex = 0;
        SetData(true);
        ShowTopGroup();
        InvokeRepeating("ShowLeftTime", 0, 0.5f);

        topGroup.SelectedIndex = 0;
        // The handler is called directly so the tab-0 request, the redraw and the collider rule
        // all run on every opening.
        topGroupChange(topGroup);

        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 1, TimeRes, true);
        if (!contentObj.activeSelf)
        {
            contentObj.SetActive(true);
        }

        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, StChgRes, this);
    }

    /// <summary>
    /// Hides the content whenever the game leaves the treasure state. On return it shows the
    /// content and redraws it without resetting the list.
    /// </summary>
    void StChgRes(object obj)
    {
        if (State.msInst.GetGameState() != enumGameState.GS_Treasure)
        {
            if (contentObj.activeSelf)
            {
                contentObj.SetActive(false);
            }
        }
        else
        {
            if (!contentObj.activeSelf)
            {
                contentObj.SetActive(true);
            }
            SetData(false);
        }
    }

    /// <summary>
    /// Timer callback; it redraws the tabs and items in the same way as an item or bag change.
    /// </summary>
    void TimeRes()
    {
        UpdateTreasureChangeData(null);
    }

    void OnDisable()
    {
        CancelInvoke("ShowLeftTime");
        Events.msInst.RemoveEventListener(this);
        TimerUtility.msInst.RemoveTimer(TimeRes);
    }

    private void topGroupChange(tk2dUIToggleButtonGroup group)
    {
        // A locked library brings up an alert built from its config's VIP and level values, and
        // the selection goes back to tab 0.
        if (TreasureManager.msInst.getTreasureLib(group.SelectedIndex).isOpen)
        {
            if (mIndex != group.SelectedIndex)
            {
                isShowIngot = true;
            }

            mIndex = group.SelectedIndex;
            TreasureManager.msInst.RequestTreasureGet(mIndex);

            SetData(true);
        }
        else
        {
            TreasureLibrary treaSureLib = TreasureManager.msInst.getTreasureLib(group.SelectedIndex);
            UiTransmit.msInst.GetAlertUi().Show(
                AlertType.MSG, Utility.GetFormatString(300068, treaSureLib.marketConfig.vip, treaSureLib.marketConfig.level));
            if (mIndex != 0)
            {
                isShowIngot = true;
            }
            group.SelectedIndex = 0;
        }

        // Only the tab after the selected one keeps its collider enabled, wrapping past the last.
        // For example, with two tabs and tab 1 selected, tempIndex is 2 and wraps to 0, so only
        // tab 0 stays clickable.
        int tempIndex = 0;
        tempIndex = group.SelectedIndex + 1;
        if (tempIndex >= group.ToggleBtns.Length)
        {
            tempIndex = 0;
        }

        for (int i = 0; i < group.ToggleBtns.Length; i++)
        {
            group.ToggleBtns[i].uiItem.gameObject.GetComponent<BoxCollider>().enabled = (tempIndex == i);
        }
    }

    void ShowTopGroup()
    {
        // lockBtns is indexed by tab, so it needs at least as many entries as there are toggle
        // buttons.
        for (int i = 0; i < topGroup.ToggleBtns.Length; i++)
        {
            lockBtns[i].SetActive(TreasureManager.msInst.Treasure_ItemLibrarys[i].isOpen == false);
        }
    }

    void ShowLeftTime()
    {
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        TreasureLibrary library = TreasureManager.msInst.getTreasureLib(mIndex);
        // Exactly one refresh button shows. Free shows when available; otherwise gold shows while
        // tokens are below cons_num, and token shows once they reach it. With cons_num 5 and 3
        // tokens, gold shows and the label reads (3/5).
        if (library.canFreeRefresh)
        {
            freeRefreshBtn.gameObject.SetActive(true);
            leftTimeObj.gameObject.SetActive(false);
            goldRefreshBtn.gameObject.SetActive(false);
            tokenRefreshBtn.gameObject.SetActive(false);
        }
        else
        {
            freeRefreshBtn.gameObject.SetActive(false);

            leftTimeObj.gameObject.SetActive(true);
            leftTimeObj.text = library.leftTime;
            int refreshTokenCount = library.refreshTokenCount;
            materialItemUi.numLabel.text = "(" + refreshTokenCount + "/" + library.marketConfig.cons_num + ")";
            goldRefreshBtn.gameObject.SetActive(refreshTokenCount < library.marketConfig.cons_num);
            if (goldRefreshBtn.gameObject.activeSelf)
            {
                materialItemUi1.numLabel.text = TreasureManager.msInst.getTreasureLib(mIndex).times + "/" + TreasureManager.msInst.VipRefreshTime;
            }

            tokenRefreshBtn.gameObject.SetActive(refreshTokenCount >= library.marketConfig.cons_num);
        }
    }

    private void tokenRefreshBtnClick()
    {
        BagItem bagItem = BagManager.msInst.GetSpcialItemById(EItemSpecialId.RefreshToken);
        if (bagItem == null || bagItem.num == 0)
        {
            return;
        }

        TreasureManager.msInst.RequestTreasureRefresh(mIndex, false);
    }

    private void goldRefreshBtnClick()
    {
        // Gold refreshes stop after VipRefreshTime uses. A shortfall of ingots raises the
        // pay-cancel alert instead of sending a request.
        if (TreasureManager.msInst.getTreasureLib(mIndex).times >= TreasureManager.msInst.VipRefreshTime)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100168);
            return;
        }

        if (TreasureManager.msInst.getTreasureLib(mIndex).refreshGold > BagManager.msInst.GetIngotNum())
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_CancelPay, null);
            return;
        }


        if (isShowIngot)
        {
            TreasureLibrary refreshLibrary = TreasureManager.msInst.getTreasureLib(mIndex);
            UiTransmit.msInst.GetAlertUi().Show(
                AlertType.CANCELANDOK,
                Utility.GetFormatString(300069, refreshLibrary.refreshGold + Utility.getDescFromDef(200027), refreshLibrary.times + "/" + TreasureManager.msInst.VipRefreshTime),
                (rtnType) =>
                {
                    if (rtnType == AlertReturnType.OK)
                    {
                        isShowIngot = false;
                        TreasureManager.msInst.RequestTreasureRefresh(mIndex, false);
                    }
                });
        }
        else
        {
            TreasureManager.msInst.RequestTreasureRefresh(mIndex, false);
        }
    }

    private void freeRefreshBtnClick()
    {
        TreasureManager.msInst.RequestTreasureRefresh(mIndex, true);
    }

    private void RoleInfoUpdate(object param)
    {
        TreasureManager.msInst.RequestTreasureGet(mIndex);
    }

    private void UpdateTreasureChangeData(object param)
    {
        ShowTopGroup();
        SetData(false);
    }

    private void UpdateTreasureEventData(object param)
    {
        // The event payload must be a boxed bool, which is passed on as the container's reset
        // flag; any other payload fails the cast.
        SetData((bool)param);
        Audio.msInst.PlayAudioEffect(buyItemSound);
    }

    #region UI Event

    private void closeObjClick()
    {
        State.msInst.PopState();
    }

    private void SetOtherData()
    {
        ShowLeftTime();
    }

    /// <summary>
    /// isReset is set on the container before its items are passed in. The count of bag item
    /// 5000003 shows as 0 when the bag lacks it.
    /// </summary>
    void SetData(bool isReset)
    {
        TreasureLibrary library = TreasureManager.msInst.getTreasureLib(mIndex);
        itemContainer.isReset = isReset;
        itemContainer.SetData(library.mTreasureList.ToArray());
        SetOtherData();
        BagItem bagItem = BagManager.msInst.GetItemById(5000003);
        materialItemObj.text = (bagItem == null ? 0 : bagItem.num).ToString();
    }

    #endregion
}
