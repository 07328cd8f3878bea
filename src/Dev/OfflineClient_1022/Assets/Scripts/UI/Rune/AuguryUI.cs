/*
 * While enabled, this listens for stage, win and item events, clears leftover augury items and
 * asks RuneManager for the current stage; the reply events refresh the labels. Stage and win
 * events both redraw the stage name, icon and price. An item change shows the first collected
 * augury item, then empties that collection so the next change starts fresh. Removing listeners by
 * owner on disable drops all three at once.
 */
using UnityEngine;

/// <summary>
/// 卜算界面: 当前关卡(Augury_augury)、价格、卜算所得
/// </summary>
public class AuguryUI : MonoBehaviour
{
    public tk2dUILabel lblStage;
    public tk2dUILabel lblPrice;
    public tk2dUILabel lblGain;
    public tk2dSprite sprStage;

    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Augury_Stage, OnStage, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Augury_Win, OnStage, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChange, this);
        BagManager.msInst.ClearAuguryBagItem();
        lblGain.text = "";
        RuneManager.msInst.RequestAuguryStage();
    }

    private void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// 关卡变化: 名字、图标、价格
    /// </summary>
    private void OnStage(object msg)
    {
        int stage = RuneManager.msInst.AuguryStage;
        if (ConfigMgr.Instance.AuguryAugury.configs.ContainsKey(stage))
        {
            AuguryAuguryConfig config = ConfigMgr.Instance.AuguryAugury.configs[stage];
            lblStage.text = config.name;
            sprStage.SetSprite(config.icon);
        }
        lblPrice.text = Utility.GetFormatString(StringsDefine.FORMAT_AuguryPrice, RuneManager.msInst.Money);
    }

    /// <summary>
    /// 卜算所得(卜算状态下BagManager收集的物品)
    /// </summary>
    private void OnItemChange(object msg)
    {
        BagItem item = BagManager.msInst.GetAuguryBagItem(0);
        if (item != null && item.ItemConfig != null)
        {
            lblGain.text = item.ItemConfig.name;
        }
        BagManager.msInst.ClearAuguryBagItem();
    }

    /// <summary>
    /// 卜算
    /// </summary>
    private void OnAuguryClick()
    {
        // The request is sent only when the price does not exceed the money held: a price of 100
        // with 100 money goes ahead, while with 99 the money alert opens instead.
        if (RuneManager.msInst.Money > BagManager.msInst.GetMoneyNum())
        {
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
            return;
        }
        RuneManager.msInst.RequestAugury();
    }

    private void OnCloseClick()
    {
        State.msInst.PopState();
    }
}
