/*
 * Drives the popup for one rune slot of a card. It switches between a view layout, a choose-rune
 * layout and a strengthen layout by toggling child objects and moving baseItemInfoUI between three
 * preset points. OpenRuneInfo enters view mode for an equipped slot, OpenRuneList enters choose
 * mode for an empty one, and a pick made in MountedRuneUI arrives through SetUseRuneItem.
 * Committing sends a mount request through RuneManager. The mount and strength success events,
 * heard only while the popup is enabled, then update the rune, show alerts and rewards, and close
 * or return the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using RunesNP;

/// <summary>
/// 卡牌符文插槽UI
/// </summary>
public class CardRuneSlotUI : MonoBehaviour {
    /// <summary>
    /// 初始坐标
    /// </summary>
    public Vector3 beginPoint;
    /// <summary>
    /// 装配符文坐标
    /// </summary>
    public Vector3 mountedRunePoint;
    /// <summary>
    /// 强化符文坐标
    /// </summary>
    public Vector3 strengthRunePoint;
    /// <summary>
    /// 符文全局UI
    /// </summary>
    public BaseItemInfoUI baseItemInfoUI;
    /// <summary>
    /// 装配符文物体
    /// </summary>
    public GameObject mountedRuneObj;
    /// <summary>
    /// 选择符文状态物体
    /// </summary>
    public GameObject chooseRuneStateObj;
    /// <summary>
    /// 返回物体
    /// </summary>
    public GameObject backLastObj;
    /// <summary>
    /// 符文列表物体
    /// </summary>
    public GameObject bagRuneListObj;
    /// <summary>
    /// 详细关闭物体
    /// </summary>
    public GameObject itemInfoCloseObj;
    /// <summary>
    /// 插槽符文UI
    /// </summary>
    public SlotRuneUi slotRuneUi;
    /// <summary>
    /// 符文强化UI
    /// </summary>
    public RuneStrengthUI runeStrengthUI;
    private int lastGID;
    /// <summary>
    /// Picks the success text in OnMountedRune. It is set by ReplaceRune and cleared whenever the
    /// popup is opened.
    /// </summary>
    private bool isReplaceRune;
    /// <summary>
    /// Decides what OnClick does: true returns to the view layout, false closes the whole popup.
    /// </summary>
    private bool isOpenRuneInfo;//true：查看状态

    private List<BagItem> bagItemList = new List<BagItem>();
    /// <summary>
    /// The rune picked for mounting, as opposed to slotRuneItem.bagRuneItem, which is the rune
    /// already in the slot.
    /// </summary>
    private BagRuneItem bagRuneItem;
    private SlotRuneItem slotRuneItem;

    /// <summary>
    /// 强化音效名
    /// </summary>
    public string strengthUp = "sound_qhts";
    /// <summary>
    /// 装配声音
    /// </summary>
    public string mountedRuneSound = "sound_cdzb";
    /// <summary>
    /// Listeners are added on enable and removed in OnDisable, so strength and mount successes
    /// reach this popup only while it is shown. The tutorial mask for the CardRune screen is raised
    /// and lowered by the same pair.
    /// </summary>
    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Rune_Strength_Win, OnStrengthItemWin, this);

        Events.msInst.AddEventListener(enumGameEvent.GE_MountruneRune_Slot_Win, OnMountedRune, this);

        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.CardRune);
    }

    private void OnDisable()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.CardRune);

        Events.msInst.RemoveEventListener(this);
    }
    /// <summary>
    /// 打开符文详细
    /// </summary>
    /// <param name="_slotRuneItem">插槽符文数据</param>
    public void OpenRuneInfo(SlotRuneItem _slotRuneItem)
    {
        SetItemInfoCloseObjActive(true);

        isReplaceRune = false;
        //打开状态
        isOpenRuneInfo = true;

        slotRuneItem = _slotRuneItem;

        // bagRuneItem is read without a null check. The callers shown reach this point only after
        // the slot's rune is known to be non-null.
        lastGID = (int)slotRuneItem.bagRuneItem.gid;

        if (baseItemInfoUI)
        {
            baseItemInfoUI.gameObject.SetActive(true);
            baseItemInfoUI.SetShowItem(_slotRuneItem.bagRuneItem);
        }

        // Reset runs after the item is set, so the view layout shows it at beginPoint with the
        // list and strength panels hidden.
        Reset();

        gameObject.SetActive(true);
    }
    /// <summary>
    /// 打开符文列表
    /// </summary>
    /// <param name="_slotRuneItem">插槽符文数据</param>
    public void OpenRuneList(SlotRuneItem _slotRuneItem)
    {
        SetItemInfoCloseObjActive(false);

        isReplaceRune = false;

        //选择状态
        isOpenRuneInfo = false;

        slotRuneItem = _slotRuneItem;

        bagRuneListObj.SetActive(true);
        runeStrengthUI.gameObject.SetActive(false);
        baseItemInfoUI.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置欲使用的符文物品
    /// </summary>
    /// <param name="_bagRuneItem">符文背包数据</param>
    public void SetUseRuneItem(BagRuneItem _bagRuneItem)
    {
        // Called for each pick in the rune list. It shows the chosen rune at mountedRunePoint with
        // the mount object and hides the state and back objects.
        SetItemInfoCloseObjActive(false);

        bagRuneItem = _bagRuneItem;

        baseItemInfoUI.gameObject.SetActive(true);
        baseItemInfoUI.transform.localPosition = mountedRunePoint;
        baseItemInfoUI.SetShowItem(bagRuneItem);
        mountedRuneObj.SetActive(true);
        chooseRuneStateObj.SetActive(false);
        backLastObj.SetActive(false);
    }
    /// <summary>
    /// 替换符文
    /// </summary>
    private void ReplaceRune()
    {
        SetItemInfoCloseObjActive(false);

        isReplaceRune = true;

        // Only unmounted runes (Mounted == 0) can replace the current one. With none in the bag,
        // an alert is shown and the list is not opened.
        bool _isHaveRuneItem = false;
        List<BagItem> _bagRuneItemList = BagManager.msInst.RuneLibrary.BagItems;
        for (int i = 0; i < _bagRuneItemList.Count; i++)
        {
            BagRuneItem _tempBagRuneItem = (BagRuneItem)_bagRuneItemList[i];

            if (_tempBagRuneItem.Mounted == 0)
            {
                _isHaveRuneItem = true;
            }
        }

        if (!_isHaveRuneItem)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100132);
            return;
        }

        baseItemInfoUI.gameObject.SetActive(false);
        bagRuneListObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 强化符文成功
    /// </summary>
    /// <param name="msg"></param>
    private void OnStrengthItemWin(object msg)
    {
        if (slotRuneItem == null)
        {
            Debug.LogError("slotRuneItem value null");
            return;
        }

        if (slotRuneItem.bagRuneItem == null)
        {
            Debug.LogError("slotRuneItem.bagRuneItem value null");
            return;
        }

        if (baseItemInfoUI == null)
        {
            Debug.LogError("baseItemInfoUI value null");
            return;
        }

        // The payload is the level after strengthening, and the sound plays only on a rise. For
        // example, a stored level of 2 with a payload of 3 plays it, while exp added without a
        // level change does not.
        if ((int)slotRuneItem.bagRuneItem.RuneLevel < (int)msg)
        {
            Audio.msInst.PlayAudioEffect(strengthUp);
        }

        slotRuneItem.bagRuneItem.RuneLevel = (int)msg;

        baseItemInfoUI.SetShowItem(slotRuneItem.bagRuneItem);

        // Reaching the config's maxlevel leaves the strengthen layout and reopens the view layout,
        // matching StrengthenRune's refusal to strengthen a max-level rune.
        if (slotRuneItem.bagRuneItem.RuneLevel == slotRuneItem.bagRuneItem.StrengthenConfig.maxlevel)
        {
            OpenRuneInfo(slotRuneItem);
        }
    }
    /// <summary>
    /// 强化符文
    /// </summary>
    private void StrengthenRune()
    {
        if (slotRuneItem.bagRuneItem.RuneLevel == slotRuneItem.bagRuneItem.StrengthenConfig.maxlevel)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100016));

            return;
        }

        SetItemInfoCloseObjActive(false);

        backLastObj.SetActive(true);
        mountedRuneObj.SetActive(false);
        chooseRuneStateObj.SetActive(false);
        baseItemInfoUI.transform.localPosition = strengthRunePoint;
        runeStrengthUI.gameObject.SetActive(true);

        // The panel is activated before SetStrengthItem, so its OnEnable, which calls Reset, runs
        // before the rune data is set.
        runeStrengthUI.SetStrengthItem(slotRuneItem.bagRuneItem);
    }
    /// <summary>
    /// 提交装配符文
    /// </summary>
    private void OnCommitMountedRune()
    {
        if (slotRuneItem == null || bagRuneItem == null)
        {
            Debug.LogError("bagRuneItem value null");
            return;
        }

        // CheckSameRune receives the slot index and the rune's config id, not its gid. A true
        // result shows an alert and sends no request.
        if (slotRuneItem.bagCardItem.CheckSameRune(slotRuneItem.RuneSlotIndex, bagRuneItem.id))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100122));

            return;
        }

        // Nothing changes locally here; RuneManager updates the card slot when the reply arrives
        // and then raises the event handled by OnMountedRune.
        RuneManager.msInst.RequestMountrune((int)slotRuneItem.bagCardItem.id, (int)bagRuneItem.gid, slotRuneItem.RuneSlotIndex);
    }
    /// <summary>
    /// 符文装配成功
    /// </summary>
    private void OnMountedRune(object obj)
    {
        #region 显示装配成功文本
        // The alert and sound come before the null checks, so they play even when the later steps
        // are skipped.
        string showText = isReplaceRune ? Utility.getMsgContentFromId(100134) : Utility.getMsgContentFromId(100121);
        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, showText);
        #endregion

        #region 音效
        Audio.msInst.PlayAudioEffect(mountedRuneSound);
        #endregion

        if (bagRuneItem == null)
        {
            Debug.LogError("bagRuneItem value null");
            return;
        }

        if (bagItemList == null)
        {
            Debug.LogError("bagItemList value null");
            return;
        }

        bagItemList.Clear();

        RunesNP.HeroMountrune.ResponseData _responseData = (RunesNP.HeroMountrune.ResponseData)obj;

        if (_responseData != null && _responseData.items != null)
        {
            for (int i = 0; i < _responseData.items.Length;i++)
            { 
                // Each returned item is wrapped as a BagItem with its id and count, used only for
                // the reward popup below.
                bagItemList.Add(new BagItem((uint)_responseData.items[i].id, 0, 1, _responseData.items[i].num, 0));
            }
        }

        // Runs after RuneManager has already written the rune into the card slot; the slot UI is
        // refreshed and the popup closes after any reward popup is shown.
        bagRuneItem.UseRune();
        slotRuneUi.UpdateRuneSlot(null);

        //弹窗奖励
        if (bagItemList != null && bagItemList.Count > 0)
            UiTransmit.msInst.GetAlertUi().ShowItemsUi(bagItemList.ToArray(), Utility.getDescFromDef(200246));

        CloseObject();
    }

    /// <summary>
    /// 详细关闭物体Active
    /// </summary>
    /// <param name="_isActive"></param>
    private void SetItemInfoCloseObjActive(bool _isActive)
    {
        if (!itemInfoCloseObj)
        {
            Debug.LogError("itemInfoCloseObj value null");
            return;
        }
        itemInfoCloseObj.SetActive(_isActive);
    }
    /// <summary>
    /// 详细关闭按钮点击
    /// </summary>
    private void OnClick()
    {
        if (isOpenRuneInfo == true)
        {
            Reset();
        }
        else
        {
            CloseObject();
        }
    }
    /// <summary>
    /// 复位
    /// </summary>
    private void Reset()
    {
        backLastObj.SetActive(false);
        mountedRuneObj.SetActive(false);
        chooseRuneStateObj.SetActive(true);
        bagRuneListObj.SetActive(false);
        runeStrengthUI.gameObject.SetActive(false);
        baseItemInfoUI.gameObject.SetActive(true);
        baseItemInfoUI.transform.localPosition = beginPoint;
    }
    /// <summary>
    /// 关闭物体
    /// </summary>
    private void CloseObject()
    {
        gameObject.SetActive(false);
    }
}
