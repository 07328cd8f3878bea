/*
 * Shows one rune slot of a card and routes its clicks. SetData reads the slot's state from a
 * SlotRuneItem and activates only the objects mapped to that state in slotRuneObjectList. A click
 * then opens the rune info or the rune list in CardRuneSlotUI, or shows an alert for a slot with
 * no rune to mount or one that is still locked.
 */
using UnityEngine;
using System.Collections.Generic;
using RunesNP;

/// <summary>
/// Pairs a slot state with the object shown in that state; it is serializable so the list can be
/// filled in the Inspector.
/// </summary>
[System.Serializable]
public class SlotRuneObject
{
    public ERuneSlotState runeSlotState;
    public GameObject runeStateObject;
}
/// <summary>
/// 插槽符文格子Ui
/// </summary>
public class SlotRuneCellUi : BaseItem
{
    /// <summary>
    /// 符文星级
    /// </summary>
    public SpawnStar spawnStar;
    /// <summary>
    /// 英雄头像精灵
    /// </summary>
    public tk2dSprite headSprite;
    /// <summary>
    /// 默认头像物体
    /// </summary>
    public GameObject defaultHeadObj;
    /// <summary>
    /// 开启等级Label
    /// </summary>
    public tk2dUILabel openLevelLabel;
    /// <summary>
    /// 插槽符文所有物体
    /// </summary>
    public List<SlotRuneObject> slotRuneObjectList = new List<SlotRuneObject>();
    /// <summary>
    /// 卡牌符文UI
    /// </summary>
    public CardRuneSlotUI cardRuneSlotUI;

    private GameObject slotRuneObject;
    /// <summary>
    /// Cached in SetData so the click handler acts on the state that is on screen, since
    /// SlotRuneItem recomputes its state on every read.
    /// </summary>
    private ERuneSlotState runeSlotState;
    private SlotRuneItem slotRuneItem;

    private void Awake()
    {
        // Until SetData runs, the cell shows the locked look.
        SetRuneSlotState(ERuneSlotState.NotOpenRune);
    }
    /// <summary>
    /// 插槽符文按钮点击
    /// </summary>
    private void OnClick()
    {
        switch (runeSlotState)
        {
            case ERuneSlotState.EquipedRune://已装配符文
                cardRuneSlotUI.OpenRuneInfo(slotRuneItem);
                break;
            case ERuneSlotState.CanEquipRune://可装配符文
                cardRuneSlotUI.OpenRuneList(slotRuneItem);
                break;
            case ERuneSlotState.NoRune://无装配符文
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100119));
                break;
            case ERuneSlotState.NotOpenRune://未开启符文
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300144, slotRuneItem.OpenLevel));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置物品Ui数据，可派生
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data)
    {
        slotRuneItem = data as SlotRuneItem;

        runeSlotState = slotRuneItem.RuneSlotState;

        SetRuneSlotState(runeSlotState);

        SetOpenLevel(slotRuneItem.OpenLevel);

        // Stars are set whenever a rune is present, independent of the state mapping.
        if (slotRuneItem.bagRuneItem != null)
        {
            spawnStar.SetStar(slotRuneItem.bagRuneItem.RuneLevel);
        }
        //已装配符文
        if (runeSlotState == ERuneSlotState.EquipedRune)
        {
            UIUtility.SetHeadSpriteName(headSprite, slotRuneItem.bagRuneItem.id, true);
        }
    }
    /// <summary>
    /// 设置插槽符文状态
    /// </summary>
    /// <param name="_state"></param>
    private void SetRuneSlotState(ERuneSlotState _state)
    {
        // Several entries may share a state, and each one is switched on or off. A state with no
        // entry leaves every state object hidden.
        for (int i = 0; i < slotRuneObjectList.Count; i++)
        {
            if (slotRuneObjectList[i].runeSlotState == _state)
            {
                slotRuneObjectList[i].runeStateObject.SetActive(true);
            }
            else
            {
                slotRuneObjectList[i].runeStateObject.SetActive(false);
            }
        }

        // The placeholder head is hidden only for an equipped slot, where headSprite shows the
        // rune icon instead.
        defaultHeadObj.SetActive(_state != ERuneSlotState.EquipedRune);
    }
    /// <summary>
    /// 设置开放等级
    /// </summary>
    /// <param name="_level"></param>
    private void SetOpenLevel(int _level)
    {
        if (null == openLevelLabel)
        {
            Debug.LogError("openLevelLabel value null");
            return;
        }

        openLevelLabel.text = Utility.GetFormatString(300128, _level);
    }
}
