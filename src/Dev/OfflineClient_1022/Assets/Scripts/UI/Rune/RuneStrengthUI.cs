/*
 * Strengthening panel for one rune, built on the shared exp-strengthening base class.
 * SetStrengthItem loads the rune's exp, star level and material list. OnCommitStrengthInfo checks
 * money, collects the chosen material amounts and sends them through RuneManager. The
 * GE_Rune_Strength_Win event then refreshes the panel with the new level. Material exp comes from
 * each item's runesexp, the same value RuneManager uses when it applies the gain.
 */
using UnityEngine;
using System.Collections.Generic;
using RunesNP;
/// <summary>
/// 符文强化UI
/// </summary>
public class RuneStrengthUI : StrengthItemExpUI
{
    private BagRuneItem bagRuneItem;
    private List<Strength.Materials> strengthMaterials = new List<Strength.Materials>();

    private void OnEnable()
    {
        Reset();

        // GE_BAG_USE re-prices the panel; both listeners are dropped together in OnDisable.
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, OnUseItem, this);

        Events.msInst.AddEventListener(enumGameEvent.GE_Rune_Strength_Win, OnStrengthItemWin, this);
    }
    private void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }
    /// <summary>
    /// 使用物品
    /// </summary>
    /// <param name="msg"></param>
    private void OnUseItem(object msg)
    {
        UpdatePrice();
    }
    /// <summary>
    /// 设置强化物品
    /// </summary>
    /// <param name="_bagRuneItem">符文数据</param>
    public void SetStrengthItem(BagRuneItem _bagRuneItem)
    {
        bagRuneItem = _bagRuneItem;

        strengthItemExp.Init(bagRuneItem.Exp, bagRuneItem.StrengthenConfig.exp);

        SetItemInfo(bagRuneItem);

        SetStar(bagRuneItem.RuneLevel);

        UpdateStrengthExt(0);
        //赋值强化材料列表
        InitStrengthMaterialList();
    }
    /// <summary>
    /// 强化成功
    /// </summary>
    /// <param name="msg">强化后符文星级</param>
    private void OnStrengthItemWin(object msg)
    {
        UpdateStrength();

        SetStar((int)msg);

        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100138));
    }
    /// <summary>
    /// 符文强化
    /// </summary>
    public override void OnCommitStrengthInfo()
    {
        // The money check comes first, so a shortfall opens the money dialog even when no material
        // is chosen.
        if (priceValue > BagManager.msInst.GetMoneyNum())
        {
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
            return;
        }
        strengthMaterials.Clear();

        for (int i = 0; i < strengthMaterialLibrary.GetStrengthMaterialListCount(); i++)
        {
            StrengthMaterial _strengthMaterial = strengthMaterialLibrary.GetStrengthMaterial(i);

            // The amount sent is the gap between a material's max and current count; for example,
            // max 10 and current 7 sends 3. Materials with no gap are left out.
            if (_strengthMaterial.GetItemNum() < _strengthMaterial.GetMaxItemNum())
            {
                Strength.Materials _materials = new Strength.Materials();
                _materials.id = _strengthMaterial.GetItemID();
                _materials.gid = _strengthMaterial.GetItemGID();
                _materials.num = _strengthMaterial.GetMaxItemNum() - _strengthMaterial.GetItemNum();

                strengthMaterials.Add(_materials);
            }
        }
        // With no material chosen, an alert is shown and no request is made.
        if (strengthMaterials.Count == 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100140));

            return;
        }

        RuneManager.msInst.RequestRuneStrength((int)bagRuneItem.gid, strengthMaterials.ToArray());
    }
    /// <summary>
    /// 强化物品经验
    /// </summary>
    /// <param name="_strengthMaterial">背包物品</param>
    /// <returns></returns>
    protected override int GetStrengthExp(StrengthMaterial _strengthMaterial)
    {
        for (int i = 0; i < GetStrengthMaterialLibrary().Count; i++)
        {
            // Searches the rune material bag linearly by config id. The first match's runesexp is
            // returned, and an id not found in that bag gives 0.
            if (GetStrengthMaterialLibrary()[i].id == _strengthMaterial.GetItemID())
            {
                return GetStrengthMaterialLibrary()[i].ItemConfig.runesexp;
            }
        }

        return 0;
    }

    protected override List<BagItem> GetStrengthMaterialLibrary()
    {
        return BagManager.msInst.RuneStrengthMaterialLibrary.BagItems;
    }
}
