/*
 * Fills one hero cell of a card list from a BagCardItem and handles clicks on it. A nonzero ts
 * shows the owned view with level, stars, equipment slots and a red dot. A ts of 0 shows either
 * fragment progress or, once enough fragments are held, the summon button. A click on an unowned
 * card requests synthesis when fragments suffice and otherwise opens the jump panel for the
 * fragment item; a click on an owned card opens its detail in heroListUI.
 */
using System;
using UnityEngine;

public class HeroInfoUI : BaseItem
{
    // 英雄（已有卡片）
    public tk2dSprite heroIcon;                         // 英雄头像
    public tk2dUILabel heroLevel;                       // 英雄等级
    public tk2dSprite heroProfType;                     // 英雄职业类型
    public tk2dUILabel heroName;                        // 英雄名称
    public GameObject summonObject;                     // 召唤按钮
    public tk2dUILabel heroDebrisProgressLabel;         // 卡片进度
    public tk2dUIProgressBar heroDebrisProgress;        // 卡片碎片进度条
    public GameObject obtainCardObject;                 // 获得卡片对象
    public GameObject otherCardObject;                  // 其他卡片（未获得，不满足获得条件）
    public GameObject pointObject;                      // 红点图标
    public SpawnStar spawnStar;                         // 星级
    public tk2dSprite[]	slotEquipIconSprite;            // 装备图标
    public tk2dSprite[] slotEquipFrameSprite;           // 装备图标框
    public HeroListUI heroListUI;                       // 卡片列表界面

    /// <summary>
    /// Exposes the card passed to the last SetData call.
    /// </summary>
    public BagCardItem CurBagCardItem
    {
        get
        {
            return bagCardItem;
        }
    }

    /// <summary>
    /// Set only in the unowned branch of SetData and read by OnItemClick, so a click uses the count
    /// from the last refresh.
    /// </summary>
    private int fraItemNum = 0;                         // 碎片数量
    private BagCardItem bagCardItem;                    // 卡片数据

    /// <summary>
    /// The data must be a BagCardItem, or the cast throws.
    /// </summary>
    public override void SetData(System.Object data)
    {
        bagCardItem = (BagCardItem)data;

        bool haveEquipPoint = false;

        if (bagCardItem.ts != 0)
        {
            otherCardObject.SetActive(false);
            obtainCardObject.SetActive(true);
            summonObject.SetActive(false);

            if (bagCardItem.isShowTips)
            {
                haveEquipPoint = true;
            }

            // Slot i drives both sprite arrays at the same index. A slot that is null or whose
            // equip id is missing from the item config is skipped, so its sprites keep the state
            // from the previous data.
            for (int i = 0; i < bagCardItem.SlotEquipLib.GetItemCount(); i++)
            {
                SlotEquipItem slotEquipItem = bagCardItem.SlotEquipLib.GetItemAtIndex(i);
                if (slotEquipItem == null || !ConfigMgr.Instance.ItemItem.configs.ContainsKey(slotEquipItem.equipid))
                {
                    continue;
                }

                switch (slotEquipItem.slotState)
                {
                    case EEquipSlotState.Equiped:
                        slotEquipFrameSprite[i].gameObject.SetActive(false);
                        UIUtility.SetHeadSpriteName(slotEquipIconSprite[i], (uint)slotEquipItem.equipid, true);
                        break;
                    case EEquipSlotState.NotEquip:
                        slotEquipFrameSprite[i].SetSprite("Main_024");
                        slotEquipFrameSprite[i].gameObject.SetActive(true);
                        string tipHead = ConfigMgr.Instance.ItemItem.configs[slotEquipItem.equipid].head;
                        UIUtility.SetHeadSpriteName(slotEquipIconSprite[i], tipHead, EItemPrimaryType.Equip, false, 0, false);
                        break;
                    case EEquipSlotState.CanEquip:
                    case EEquipSlotState.CanCompose:
                        // Both states turn on the red dot and use the Main_025 frame; NotEquip
                        // uses Main_024, and Equiped and NoEquip hide the frame.
                        haveEquipPoint = true;
                        slotEquipFrameSprite[i].SetSprite("Main_025");
                        slotEquipFrameSprite[i].gameObject.SetActive(true);
                        string tipHead1 = ConfigMgr.Instance.ItemItem.configs[slotEquipItem.equipid].head;
                        UIUtility.SetHeadSpriteName(slotEquipIconSprite[i], tipHead1, EItemPrimaryType.Equip, false, 0, false);
                        break;
                    case EEquipSlotState.NoEquip:
                        slotEquipFrameSprite[i].gameObject.SetActive(false);
                        string tipHead2 = ConfigMgr.Instance.ItemItem.configs[slotEquipItem.equipid].head;
                        UIUtility.SetHeadSpriteName(slotEquipIconSprite[i], tipHead2, EItemPrimaryType.Equip, false, 0, false);
                        break;
                    default:
                        break;
                }
            }

            // The dot shows when the card has tips or when any slot could be equipped or composed.
            pointObject.SetActive(haveEquipPoint);
            heroLevel.text = "Lv." + bagCardItem.level;
            spawnStar.SetStar(bagCardItem.star);
        }
        else
        {
            fraItemNum = bagCardItem.CardFraNum;
            // Progress is fragments divided by fra_fuse: 12 of 30 gives 0.4 and the label "12 /
            // 30", while 30 of 30 gives 1 and shows the summon button instead.
            heroDebrisProgress.Value = fraItemNum == 0 ? 0f : (float)fraItemNum / (float)bagCardItem.StarConfig.fra_fuse;
            if (heroDebrisProgress.Value < 1f)
            {
                otherCardObject.SetActive(true);
                obtainCardObject.SetActive(false);
                summonObject.SetActive(false);

                heroDebrisProgressLabel.text = fraItemNum + " / " + bagCardItem.StarConfig.fra_fuse;
            }
            else
            {
                otherCardObject.SetActive(false);
                obtainCardObject.SetActive(false);
                summonObject.SetActive(true);
            }
        }

        // The owned state is passed as a flag, and the frame is derived from evo.
        UIUtility.SetHeadSpriteName(heroIcon, bagCardItem.Head, EItemPrimaryType.Card, (bagCardItem.ts != 0), UIUtility.GetFrameFromEvo(bagCardItem.evo), false);
        heroProfType.SetSprite(UIUtility.GetHeroProfTypeName(bagCardItem.ProfType));
        // An evo above 1 appends "+(evo − 1)", so evo 3 shows "Name +2" and evo 1 shows only the
        // name.
        heroName.text = bagCardItem.Name + (bagCardItem.evo > 1 ? " +" + (bagCardItem.evo - 1) : string.Empty);
    }

    private void OnItemClick()
    {
        if (bagCardItem.ts == 0)
        {
            // This uses the same threshold at which SetData switches to the summon button.
            if (fraItemNum >= bagCardItem.StarConfig.fra_fuse)
            {
                BagManager.msInst.RequestCardSynthetic((int)bagCardItem.id);
            }
            else
            {
                ItemJumpInfo info = new ItemJumpInfo();
                info.itemId = bagCardItem.CardConfig.fra_id;
                info.itemNum = fraItemNum;
                info.needCount = bagCardItem.StarConfig.fra_fuse;
                UiTransmit.msInst.ShowJump(info);
            }
        }
        else
        {
            if (heroListUI == null)
            {
                Debug.LogError("heroListUI value null");
                return;
            }

            heroListUI.SetCardDetail(bagCardItem);
        }
    }
}
