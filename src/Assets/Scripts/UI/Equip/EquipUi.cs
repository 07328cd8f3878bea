/*
 * Controls the main equipment window and its sub-panels. OnEnable opens the base view, loads
 * EquipManager's current item and subscribes to the item, bag, select, strengthen and evolution
 * events; OnDisable and OnDestroy remove every listener owned by this object, and OnDisable also
 * destroys the effect objects. mState remembers whether the base/suit, strengthen or evolution
 * panel is open, so each SetData after an event reopens the same panel. Each panel entry switches
 * between the two close buttons and moves baseUi to basePosition[0] when a side panel is shown, or
 * to basePosition[1] when it is alone.
 */
using UnityEngine;

static public class EquipUiTutorialEx
{
    static public void ClearTutorialData(this EquipUi equipUi)
    {
    }

    /// <summary>
    /// Shows the current tutorial step only when a tutorial has been triggered.
    /// </summary>
    static public void UpdateTutorialData(this EquipUi equipUi)
    {
        if (TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi ui = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            ui.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }
}

public class EquipUi : MonoBehaviour
{
    public tk2dUIToggleButton lockToggleBtn;
    public tk2dUIItem strengthenBtn;
    public tk2dUIItem evolutionBtn;
    public tk2dUIItem unloadBtn;
    public tk2dUIItem detailBtn;

    public tk2dUIItem closeBtn1;
    public tk2dUIItem closeBtn2;
    public EquipEvolutionUi evolutionUi;
    public EquipStrengthenUi strengthenUi;
    public EquipBaseUi baseUi;
    public EquipBaseUi baseUi2;
    public EquipBaseUi baseUi3;
    public EquipSuitUi suitUi;

    public GameObject[] basePosition;

    public GameObject strengthEff;
    public GameObject evolutionEff;

    GameObject strengthObj = null;
    GameObject evolutionObj = null;

    int UpdateIndex = 0;
    enum EquipUiState
    {
        BaseUi,
        StrengthenUi,
        Evolution,
    }

    EquipUiState mState = EquipUiState.BaseUi;

    private EquipItem mItem;
    // Use this for initialization
    void Start()
    {
        strengthenBtn.OnClick += strengthenBtnClick1;
        evolutionBtn.OnClick += evolutionBtnClick1;
        unloadBtn.OnClick += unloadBtnClick;
        detailBtn.OnClick += detailBtnClcik;

        closeBtn1.OnClick += closeBtnClick;
        closeBtn2.OnClick += closeBtnClick;

        lockToggleBtn.uiItem.OnClick += lockBtnClick;
    }
    /// <summary>
    /// Plays only while baseUi is active. Any earlier effect instance is destroyed first, so at
    /// most one exists; the new one is parented to the icon at z -5.
    /// </summary>
    void strengthRes(object param)
    {
        EquipBaseUi ui = null;
        if (baseUi.gameObject.activeSelf)
        {
            ui = baseUi;
        }
        if (ui != null)
        {
            if (strengthObj != null)
            {
                Destroy(strengthObj);
                strengthObj = null;
            }
            GameObject heathEffect = Instantiate(strengthEff) as GameObject;
            heathEffect.transform.parent = ui.iconObj.transform;
            strengthObj = heathEffect;
            heathEffect.transform.localPosition = new Vector3(0, 0, -5);
        }
    }
    void evolutionRes(object param)
    {
        EquipBaseUi ui = null;
        if (baseUi.gameObject.activeSelf)
        {
            ui = baseUi;
        }
        if (ui != null)
        {
            if (evolutionObj != null)
            {
                Destroy(evolutionObj);
                evolutionObj = null;
            }
            GameObject heathEffect = Instantiate(evolutionEff) as GameObject;
            heathEffect.transform.parent = ui.iconObj.transform;
            evolutionObj = heathEffect;
            heathEffect.transform.localPosition = new Vector3(0, 0, -5);
        }
    }
    /// <summary>
    /// baseUiEnter runs before SetData, so it sees the item from the previous opening; on the first
    /// opening mItem is null and it only hides the strengthen and evolution panels. SetData then
    /// reruns it with the new item because mState is BaseUi.
    /// </summary>
    void OnEnable()
    {
        baseUiEnter();
        SetData(EquipManager.msInst.curEquipItem);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, OnItemChangeEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Select, OnSelectEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Strength, strengthRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Evolution, evolutionRes, this);
        UpdateIndex = 0;
    }

    void OnDisable()
    {
        EquipUiTutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
        if (strengthObj != null)
        {
            Destroy(strengthObj);
            strengthObj = null;
        }
        if (evolutionObj != null)
        {
            Destroy(evolutionObj);
            evolutionObj = null;
        }
    }

    /// <summary>
    /// UpdateIndex counts up to 3 and then stops, so the tutorial step is shown once, on the second
    /// LateUpdate after each enable.
    /// </summary>
    void LateUpdate()
    {
        if (UpdateIndex <= 2)
        {
            UpdateIndex++;
            if (UpdateIndex == 2)
            {
                this.UpdateTutorialData();
            }
        }
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(this);
    }
    /// <summary>
    /// Refreshes only while active, first asking EquipManager to update its current item.
    /// </summary>
    void OnItemChangeEvent(object param)
    {
        if (gameObject.activeSelf)
        {
            EquipManager.msInst.UpdateCurEquip();
            SetData(EquipManager.msInst.curEquipItem);
        }
    }
    void OnSelectEvent(object param)
    {
        SetData(EquipManager.msInst.curEquipItem);
    }
    void lockBtnClick()
    {
    }
    void strengthenBtnClick1()
    {
        if (mItem.isMaxLevel)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100015);
        }
        else{
            strengthenBtnClick();
        }
    }
    /// <summary>
    /// Also called from SetData to refresh an open strengthen panel. At max level the panel is
    /// hidden and baseUi is shown alone; strengthenUi.SetData runs in either case.
    /// </summary>
    void strengthenBtnClick()
    {
        mState = EquipUiState.StrengthenUi;
        if (!mItem.isMaxLevel)
        {
            if (!strengthenUi.gameObject.activeSelf)
            {
                strengthenUi.gameObject.SetActive(true);
            }
        }
        else
        {
            strengthenUi.gameObject.SetActive(false);
        }
        if (strengthenUi.gameObject.activeSelf)
        {
            closeBtn1.gameObject.SetActive(true);
            closeBtn2.gameObject.SetActive(false);
            baseUi.gameObject.transform.localPosition = basePosition[0].transform.localPosition;
        }
        else
        {
            closeBtn1.gameObject.SetActive(false);
            closeBtn2.gameObject.SetActive(true);
            baseUi.gameObject.transform.localPosition = basePosition[1].transform.localPosition;
        }
        strengthenUi.SetData(mItem);

        evolutionUi.gameObject.SetActive(false);
        suitUi.gameObject.SetActive(false);
    }
    void evolutionBtnClick1()
    {
        if (mItem.isMaxEvolution)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100016);
        }
        else{
            evolutionBtnClick();
        }
    }
    /// <summary>
    /// Unlike the strengthen path, evolutionUi.SetData runs only when the panel is visible.
    /// </summary>
    void evolutionBtnClick()
    {
        mState = EquipUiState.Evolution;
        if (!mItem.isMaxEvolution)
        {
            if (!evolutionUi.gameObject.activeSelf)
            {
                evolutionUi.gameObject.SetActive(true);
            }
        }
        else
        {
            evolutionUi.gameObject.SetActive(false);
        }
        if (evolutionUi.gameObject.activeSelf)
        {
            closeBtn1.gameObject.SetActive(true);
            closeBtn2.gameObject.SetActive(false);
            evolutionUi.SetData(mItem);
            baseUi.gameObject.transform.localPosition = basePosition[0].transform.localPosition;
        }
        else
        {
            closeBtn1.gameObject.SetActive(false);
            closeBtn2.gameObject.SetActive(true);
            baseUi.gameObject.transform.localPosition = basePosition[1].transform.localPosition;
        }

        strengthenUi.gameObject.SetActive(false);
        suitUi.gameObject.SetActive(false);
    }

    /// <summary>
    /// The suit panel is shown only for suit pieces with a non-zero gid, and is hidden for a piece
    /// with gid 0. With a null mItem, only the strengthen and evolution panels are hidden.
    /// </summary>
    void baseUiEnter()
    {
        mState = EquipUiState.BaseUi;
        if (mItem != null)
        {
            if (mItem.isSuit)
            {
                if (!suitUi.gameObject.activeSelf)
                {
                    if (mItem.gid != 0)
                    {
                        suitUi.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (mItem.gid == 0)
                    {
                        suitUi.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                suitUi.gameObject.SetActive(false);
            }
            if (suitUi.gameObject.activeSelf)
            {
                closeBtn1.gameObject.SetActive(true);
                closeBtn2.gameObject.SetActive(false);
                suitUi.SetData(mItem);
                baseUi.gameObject.transform.localPosition = basePosition[0].transform.localPosition;
            }
            else
            {
                closeBtn1.gameObject.SetActive(false);
                closeBtn2.gameObject.SetActive(true);
                baseUi.gameObject.transform.localPosition = basePosition[1].transform.localPosition;
            }
        }

        strengthenUi.gameObject.SetActive(false);
        evolutionUi.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends a delete request for the current gid, resets mState so the next opening shows the base
    /// view, and closes the window.
    /// </summary>
    void unloadBtnClick()
    {
        EquipManager.msInst.RequestDel(mItem.gid);
        mState = EquipUiState.BaseUi;
        Events.msInst.DispatchEvent(enumGameEvent.GE_Show_Equip, false);
    }

    void detailBtnClcik()
    {
        baseUiEnter();
    }

    void closeBtnClick()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Show_Equip, false);
    }

    /// <summary>
    /// Slot items show every action button except lock. Other show types never show unload, and
    /// show lock, strengthen, evolution, detail and the base panel only for owned pieces (non-zero
    /// gid). The panel recorded in mState is then reopened with the new item.
    /// </summary>
    public void SetData(EquipItem data)
    {
        mItem = data;
        if (mItem.showType == EquipItem.EquipShowType.Slot)
        {
            lockToggleBtn.gameObject.SetActive(false);
            strengthenBtn.gameObject.SetActive(true);
            evolutionBtn.gameObject.SetActive(true);
            unloadBtn.gameObject.SetActive(true);
            detailBtn.gameObject.SetActive(true);
            baseUi.gameObject.SetActive(true);
            baseUi.SetData(mItem);
        }
        else
        {
            lockToggleBtn.gameObject.SetActive(data.gid != 0);
            strengthenBtn.gameObject.SetActive(data.gid != 0);
            evolutionBtn.gameObject.SetActive(data.gid != 0);
            unloadBtn.gameObject.SetActive(false);
            detailBtn.gameObject.SetActive(data.gid != 0);
            baseUi.gameObject.SetActive(data.gid != 0);
            if (data.gid != 0)
            {
                baseUi.SetData(mItem);
            }
        }



        if (mState == EquipUiState.BaseUi)
        {
            baseUiEnter();
        }
        else if (mState == EquipUiState.StrengthenUi)
        {
            strengthenBtnClick();
        }
        else if (mState == EquipUiState.Evolution)
        {
            evolutionBtnClick();
        }
    }
}
