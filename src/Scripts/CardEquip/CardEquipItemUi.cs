/*
 * Shows one equipment slot of a card and chooses which action buttons are visible and where the
 * info panel sits. SetBtn derives the layout from the slot state, the bag count for the slot's
 * equipid and the isCompose and isMana flags. Click handlers either open the compose or enchant
 * sub-view, send an equip request, or reset the flags and rebuild the layout through rtnBtnClick.
 * Event callbacks re-run SetData with the stored mSlotEquipItem and mIndex, so those two fields
 * must be set before any click or event arrives.
 */
using UnityEngine;

public partial class CardEquipItemUi : MonoBehaviour {
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel numObj;
    public tk2dUILabel descObj;
    public tk2dUILabel usedescObj;
    public tk2dSlicedSprite useDescBackObj;
    public tk2dUILabel tipsObj;

    public tk2dUIItem composeBtn;
    public tk2dUIItem getBtn;
    public tk2dUIItem equipBtn;
    public tk2dUIItem manaBtn;
    public tk2dUIItem rtnBtn;
    public tk2dUIItem confirmBtn;

    public GameObject pos1Obj;
    public GameObject pos2Obj;
    public GameObject infoPanel;

    public EnchantListUI manaUi;
    public CardEquipComposeUi composeUi;
    public tk2dUIItem backBtn;
    public SpawnStar spawnStar;
    public CardDetailUi detailUi;
    public GameObject closeObj;
    public DebrisJumpUI debrisJump;

    /// <summary>
    /// Local position of descObj, captured in Awake before anything can move it.
    /// </summary>
    private Vector3 vOrign;
    private bool isMana;
    /// <summary>
    /// Starts true so that the first layout for a slot with none of its item in the bag opens the
    /// compose view directly instead of the compose or get button.
    /// </summary>
    private bool isCompose = true;
    private SlotEquipItem mSlotEquipItem;
    private int mIndex;


    private BagEquipItem equipItemTmp = new BagEquipItem();

    void Awake() {
        vOrign = descObj.transform.localPosition;
    }

    // Use this for initialization
    void Start() {
        // The get button and the compose button share one handler, so both open the compose view.
        composeBtn.OnClick += composeBtnClick;
        getBtn.OnClick += composeBtnClick;
        equipBtn.OnClick += equipBtnClick;
        manaBtn.OnClick += manaBtnClick;
        rtnBtn.OnClick += rtnBtnClick;
        backBtn.OnClick += backBtnClick;
        // Confirm is wired like back: it resets the layout and then hides the panel.
        confirmBtn.OnClick += backBtnClick;
        isCompose = true;
        isMana = false;
        manaUi.gameObject.SetActive(false);
    }

    void OnDisable() {
        // Dismisses the tutorial mask for this panel and drops every event listener registered by
        // this object, so no refresh callback reaches it while it is hidden.
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.CardEquip);
        this.ClearTutorialData();
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// Bag and item-change callbacks redraw the panel for the same slot and index that were last
    /// shown.
    /// </summary>
    private void StorageFuseItem(object obj) {
        SetData(mSlotEquipItem, mIndex);
    }

    private void ChangeItem(object obj) {
        SetData(mSlotEquipItem, mIndex);
    }

    private void equipSlotRes(object obj) {
        Audio.msInst.PlayAudioEffect("sound_cdzb");
        this.gameObject.SetActive(false);
    }

    private void backBtnClick() {
        // Runs first so the flags and buttons are back in their base state before the object is
        // deactivated.
        rtnBtnClick();
        this.gameObject.SetActive(false);
    }

    private void composeBtnClick() {
        isCompose = true;
        composeBtn.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);
        rtnBtn.gameObject.SetActive(true);
        composeUi.gameObject.SetActive(true);
        composeUi.SetData((uint)mSlotEquipItem.equipid);
        // While a sub-view is open, the info panel moves to pos2 and the close object is hidden;
        // the base layout uses pos1 and shows the close object.
        infoPanel.transform.localPosition = pos2Obj.transform.localPosition;
        closeObj.SetActive(false);
    }

    private void CleanUpRes(object param) {
        if (mSlotEquipItem != null) {
            BagItem item = BagManager.msInst.GetItemById((uint)mSlotEquipItem.equipid);
            // Redraws only when the bag still holds at least one of the slot's equipment; a
            // missing item or a count of 0 leaves the current view unchanged.
            if (item != null && item.num != 0) {
                SetData(mSlotEquipItem, mIndex);
            }
        }
    }

    private void equipBtnClick() {
        // Only a CanEquip slot sends the equip request; any other unequipped state shows a message
        // formatted with the level from that equipment's EquipEquip config.
        if (mSlotEquipItem.slotState == EEquipSlotState.CanEquip) {
            CardManager.msInst.RequestHero_Equip((int)mSlotEquipItem.cardItem.id, mIndex);
        }
        else {
            EquipEquipConfig config = ConfigMgr.Instance.EquipEquip.configs[mSlotEquipItem.equipid];
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300061, config.level));
        }
    }

    private void manaBtnClick() {
        isMana = true;
        manaBtn.gameObject.SetActive(false);
        rtnBtn.gameObject.SetActive(true);
        manaUi.gameObject.SetActive(true);
        manaUi.SetEnchantEquip((int)mSlotEquipItem.cardItem.id, mIndex, mSlotEquipItem.equipItem);
        infoPanel.transform.localPosition = pos2Obj.transform.localPosition;
        closeObj.SetActive(false);
    }

    public void rtnBtnClick() {
        // Clearing both flags makes SetBtn build the base layout instead of reopening a sub-view.
        isCompose = false;
        isMana = false;
        SetBtn();
        // The null check runs after SetBtn, so the layout is rebuilt even when debrisJump is
        // unset.
        if (null == debrisJump) {
            Debug.LogError("debrisJump value null");
            return;
        }
    }

    /// <summary>
    /// Three cases: equipped (enchant or confirm), unequipped with stock in the bag (equip), and
    /// unequipped with none (compose view, compose button or get button).
    /// </summary>
    private void SetBtn() {
        if (mSlotEquipItem.slotState == EEquipSlotState.Equiped) {
            composeBtn.gameObject.SetActive(false);
            equipBtn.gameObject.SetActive(false);
            getBtn.gameObject.SetActive(false);
            // Enchanting is possible while manaLv is below maxlevel; for example, maxlevel 5 and
            // manaLv 3 shows the mana button, while manaLv 5 leaves only the confirm button.
            if (mSlotEquipItem.equipItem.strengthenConfig.maxlevel > mSlotEquipItem.equipItem.manaLv) {
                confirmBtn.gameObject.SetActive(false);
                if (isMana) {
                    manaBtn.gameObject.SetActive(false);
                    rtnBtn.gameObject.SetActive(true);
                    infoPanel.transform.localPosition = pos2Obj.transform.localPosition;
                    closeObj.SetActive(false);
                }
                else {
                    manaBtn.gameObject.SetActive(true);
                    rtnBtn.gameObject.SetActive(false);
                    manaUi.gameObject.SetActive(false);
                    composeUi.gameObject.SetActive(false);
                    infoPanel.transform.localPosition = pos1Obj.transform.localPosition;
                    closeObj.SetActive(true);
                }
            }
            else {
                confirmBtn.gameObject.SetActive(true);
                manaBtn.gameObject.SetActive(false);
                rtnBtn.gameObject.SetActive(false);
                manaUi.gameObject.SetActive(false);
                composeUi.gameObject.SetActive(false);
                infoPanel.transform.localPosition = pos1Obj.transform.localPosition;
                closeObj.SetActive(true);
            }
        }
        else {
            BagItem item = BagManager.msInst.GetItemById((uint)mSlotEquipItem.equipid);
            // A missing bag entry counts as zero, which leads to the compose or get branch.
            int num = item != null ? item.num : 0;
            confirmBtn.gameObject.SetActive(false);
            if (num > 0) {
                composeBtn.gameObject.SetActive(false);
                getBtn.gameObject.SetActive(false);
                equipBtn.gameObject.SetActive(true);
                manaBtn.gameObject.SetActive(false);
                rtnBtn.gameObject.SetActive(false);
                manaUi.gameObject.SetActive(false);
                composeUi.gameObject.SetActive(false);
                infoPanel.transform.localPosition = pos1Obj.transform.localPosition;
                closeObj.SetActive(true);
            }
            else {
                equipBtn.gameObject.SetActive(false);
                manaBtn.gameObject.SetActive(false);
                // With no stock, isCompose chooses between opening the compose view immediately
                // and showing a button that opens it.
                if (isCompose) {
                    composeBtn.gameObject.SetActive(false);
                    getBtn.gameObject.SetActive(false);
                    rtnBtn.gameObject.SetActive(true);
                    infoPanel.transform.localPosition = pos2Obj.transform.localPosition;
                    composeUi.gameObject.SetActive(true);
                    composeUi.SetData((uint)mSlotEquipItem.equipid);
                    closeObj.SetActive(false);
                }
                else {
                    manaUi.gameObject.SetActive(false);

                    bool bHasCompose = false;
                    // An item counts as composable when EquipFuse has an entry keyed by its
                    // equipid, or when any ItemFuse config produces it; that second check is a
                    // linear scan that stops at the first match.
                    if (ConfigMgr.Instance.EquipFuse.configs.ContainsKey(mSlotEquipItem.equipid)) {
                        bHasCompose = true;
                    }
                    else {
                        foreach (ItemFuseConfig config in ConfigMgr.Instance.ItemFuse.configs.Values) {
                            if (config.item == mSlotEquipItem.equipid) {
                                bHasCompose = true;
                                break;
                            }
                        }
                    }
                    // Without any recipe, only the get button is offered; otherwise the compose
                    // button replaces it.
                    if (!bHasCompose) {
                        getBtn.gameObject.SetActive(true);
                        composeBtn.gameObject.SetActive(false);
                    }
                    else {
                        getBtn.gameObject.SetActive(false);
                        composeBtn.gameObject.SetActive(true);
                    }

                    composeUi.gameObject.SetActive(false);
                    rtnBtn.gameObject.SetActive(false);
                    infoPanel.transform.localPosition = pos1Obj.transform.localPosition;
                    closeObj.SetActive(true);
                }
            }
        }
    }

}
