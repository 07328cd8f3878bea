/*
 * Lists the player's fragment items from three libraries: card, equip and skill. The list is shown
 * in one item container, and mIndex records which tab is showing. OnEnable subscribes getData to
 * item, fuse and bag events. Each event refreshes the list, the per-tab "new" markers and plays a
 * sound. The filter button saves the tab in mFilterIndex and builds the shared filter screen. On
 * Confirm, FilterUiCallback turns the checked indices back into enum lists and redraws. The filter
 * lists survive the trip to the filter screen, because they are cleared only by a tab click or by
 * closing.
 */
using UnityEngine;
using System.Collections.Generic;



public class FragmentShowUi : MonoBehaviour{
    public tk2dUIItem filterBtn;
    public tk2dUIItem closeBtn;
    public tk2dUIItem cardBtn;
    public tk2dUIItem equipBtn;
    public tk2dUIItem skillBtn;
    public ItemContainer itemContainer;
    public tk2dUIToggleButtonGroup btnGroup;

    public GameObject cardNewObj;
    public GameObject equipNewObj;
    public GameObject skillNewObj;

    /// <summary>
    /// Empty means no restriction on that attribute; GetFiltedItems then substitutes every value.
    /// </summary>
    List<EItemEvaluationType> mFiltedEvaluations;
    List<EItemStarType> mFiltedStars;
    List<EItemProfType> mFiltedProfs;

    /// <summary>
    /// -1 means nothing has been shown since the last enable, so the next tab draw always resets
    /// the container.
    /// </summary>
    int mIndex = -1;
    int mFilterIndex = -1; // 去筛选界面时的分页 (本界面那时被隐藏, mIndex 清掉)

    void Start(){
        filterBtn.OnClick += filterBtnClick;
        closeBtn.OnClick += closeBtnClick;
        cardBtn.OnClick += cardBtnClick;
        equipBtn.OnClick += equipBtnClick;
        skillBtn.OnClick += skillBtnClick;
    }

    void OnEnable(){
        // The lists are still null only on the first enable, so filters chosen before leaving for
        // the filter screen are kept.
        if (null == mFiltedProfs) InitFilterData(); // 从筛选界面回来时保留筛选条件

        // Restores the tab that was open when the filter screen was entered. After a close,
        // mFilterIndex is -1, so the card tab (0) is selected.
        btnGroup.SelectedIndex = Mathf.Max(mFilterIndex, 0);
        mIndex = mFilterIndex;
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, getData);
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse, getData);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_GET, getData);
        getData(null);
    }
    void OnDisable(){
        // Drops the three subscriptions made in OnEnable, so hidden instances stop refreshing.
        Events.msInst.RemoveEventListener(this);
        mIndex = -1;
    }

    void closeBtnClick(){
        // Closing forgets both the filters and the remembered tab, so the next opening starts
        // unfiltered on the card tab.
        ClearFilterData();
        mFilterIndex = -1;
        State.msInst.PopState();
    }

    void getData(object param){
        // Only callers that pass a BagItem array trigger the gained-items alert; the null passed
        // from OnEnable skips it.
        BagItem[] items = param as BagItem[];
        if (null != items){
            UiTransmit.msInst.GetAlertUi().ShowIcon(items, Utility.getMsgContentFromId(100023));
        }
        FragmentManager.msInst.RequestNewItem();
        ShowData();

        // Each tab's marker mirrors its library's hasFuseItem flag after the refresh above.
        cardNewObj.SetActive(FragmentManager.msInst.FragmentShow_CardItemLibray.hasFuseItem);
        equipNewObj.SetActive(FragmentManager.msInst.FragmentShow_EquipItemLibray.hasFuseItem);
        skillNewObj.SetActive(FragmentManager.msInst.FragmentShow_SkillItemLibray.hasFuseItem);
        
        Audio.msInst.PlayAudioEffect("sound_hecheng");
    }

    void ShowData(){
        // -1 is treated like 0, so a fresh or reset screen shows cards.
        if (mIndex == -1 || mIndex == 0){
            cardBtnClick1();
        }else if (mIndex == 1){
            equipBtnClick1();
        }else if (mIndex == 2){
            skillBtnClick1();
        }
    }

    /// <summary>
    /// Switching tabs by hand discards the current filter, because the conditions differ per tab.
    /// </summary>
    void cardBtnClick(){
        ClearFilterData();
        cardBtnClick1();
    }
    void equipBtnClick(){
        ClearFilterData();
        equipBtnClick1();
    }
    void skillBtnClick(){
        ClearFilterData();
        skillBtnClick1();
    }

    void cardBtnClick1(){
        // isReset is true only when the tab actually changes, so an event refresh of the same tab
        // passes false. mIndex is updated after SetData so this comparison sees the previous tab.
        itemContainer.isReset = mIndex != 0;
        itemContainer.SetData(GetFiltedItems(FragmentManager.msInst.FragmentShow_CardItemLibray).ToArray());
        mIndex = 0;
    }
    void equipBtnClick1(){
        itemContainer.isReset = mIndex != 1;
        itemContainer.SetData(GetFiltedItems(FragmentManager.msInst.FragmentShow_EquipItemLibray).ToArray());
        mIndex = 1;
    }
    void skillBtnClick1(){
        itemContainer.isReset = mIndex != 2;
        itemContainer.SetData(GetFiltedItems(FragmentManager.msInst.FragmentShow_SkillItemLibray).ToArray());
        mIndex = 2;
    }
    void InitFilterData(){
        mFiltedEvaluations = new List<EItemEvaluationType>();
        mFiltedStars = new List<EItemStarType>();
        mFiltedProfs = new List<EItemProfType>();
    }
    void ClearFilterData(){
        if (null != mFiltedProfs){
            mFiltedProfs.Clear();
        }
        if (null != mFiltedEvaluations){
            mFiltedEvaluations.Clear();
        }
        if (null != mFiltedStars){
            mFiltedStars.Clear();
        }
    }
    public void filterBtnClick(){
        if (null == mFiltedProfs){
            InitFilterData();
        }
        // FilterUiCallback reads mFilterIndex later to know which tab's conditions it is
        // receiving. It is also the tab OnEnable restores after the filter screen closes.
        mFilterIndex = mIndex;
        State.msInst.SetGameState(enumGameState.GS_Filter);
        switch (mFilterIndex){
        case -1:
        case 0:
            ShowFilterCard();
            break;
        case 1:
            ShowFilterEquip();
            break;
        case 2:
            ShowFilterSkillbook();
            break;
        default:
            break;
        }
    }
    public void FilterUiCallback(FilterUi filter, FilterUiAction action){
        if (action == FilterUiAction.Confirm){
            switch (mFilterIndex){
            case -1:
            case 0:
                // The filterConditions indices must match the order the groups were added in
                // ShowFilterCard, ShowFilterEquip and ShowFilterSkillbook. For equip, stars come
                // first at 0 and professions second at 1.
                mFiltedProfs = Indices2Profs(filter.filterConditions[0].checkboxGroup.SelectedIndices());
                break;
            case 1:
                // Equip star checkboxes start at star value 3 and skillbook ones at 2. The same
                // base must be used in Stars2Indices when re-checking boxes.
                mFiltedStars = Indices2Stars(filter.filterConditions[0].checkboxGroup.SelectedIndices(), 3);
                mFiltedProfs = Indices2Profs(filter.filterConditions[1].checkboxGroup.SelectedIndices());
                break;
            case 2:
                mFiltedStars = Indices2Stars(filter.filterConditions[0].checkboxGroup.SelectedIndices(), 2);
                break;
            default:
                break;
            }
            // Only Confirm redraws; any other action leaves the stored filters untouched.
            ShowData();
        }
    }
    public void ShowFilterCard(){
        State.msInst.SetGameState(enumGameState.GS_Filter);
        // The filter screen is shared, so it is cleared, given this callback and rebuilt each time
        // before being pre-checked from the stored filter.
        FilterUi filterUi = UiTransmit.msInst.GetFilterTran().GetComponent<FilterUi>();
        filterUi.actionDelegate = FilterUiCallback;
        filterUi.ClearAll();
        FilterGroupUi filterGroup1 = filterUi.AddFilterCondition(FilterUiHelper.GetProfTitle(), FilterUiHelper.GetProfItems());
        filterGroup1.checkboxGroup.SetSelectedIndices(Profs2Indices(mFiltedProfs));
    }
    public void ShowFilterEquip(){
        FilterUi filterUi = UiTransmit.msInst.GetFilterTran().GetComponent<FilterUi>();
        filterUi.actionDelegate = FilterUiCallback;
        filterUi.ClearAll();
        FilterGroupUi filterGroup1 = filterUi.AddFilterCondition(FilterUiHelper.GetStarTitle(), FilterUiHelper.GetStarItems());
        FilterGroupUi filterGroup2 = filterUi.AddFilterCondition(FilterUiHelper.GetProfTitle(), FilterUiHelper.GetProfItems());
        filterGroup1.checkboxGroup.SetSelectedIndices(Stars2Indices(mFiltedStars, 3));
        filterGroup2.checkboxGroup.SetSelectedIndices(Profs2Indices(mFiltedProfs));
    }
    public void ShowFilterSkillbook(){
        FilterUi filterUi = UiTransmit.msInst.GetFilterTran().GetComponent<FilterUi>();
        filterUi.actionDelegate = FilterUiCallback;
        filterUi.ClearAll();
        FilterGroupUi filterGroup1 = filterUi.AddFilterCondition(FilterUiHelper.GetStarTitle(), FilterUiHelper.GetStarItemsSkillbook());
        filterGroup1.checkboxGroup.SetSelectedIndices(Stars2Indices(mFiltedStars, 2));
    }

    List<int> Profs2Indices(List<EItemProfType> profs){
        List<int> indices = new List<int>();
        foreach (var item in profs){
            // Profession values start at 1 and checkbox indices at 0; for example, value 1 maps to
            // index 0. Indices2Profs adds the 1 back.
            indices.Add((int)item - 1);
        }
        return indices;
    }
    List<EItemProfType> Indices2Profs(List<int> indices){
        List<EItemProfType> profs = new List<EItemProfType>();
        foreach (var item in indices){
            profs.Add((EItemProfType)item + 1);
        }
        return profs;
    }

    List<int> Evaluations2Indices(List<EItemEvaluationType> evalutions){
        List<int> indices = new List<int>();
        foreach (var item in evalutions){
            // The mapping is reversed: value 4 maps to index 0 and value 0 maps to index 4.
            // Because 4 - (4 - x) = x, the same formula inverts it in Indices2Evaluation.
            indices.Add(4 - (int)item);
        }
        return indices;
    }
    List<EItemEvaluationType> Indices2Evaluation(List<int> indices){
        List<EItemEvaluationType> evalutions = new List<EItemEvaluationType>();
        foreach (var item in indices){
            evalutions.Add((EItemEvaluationType)(4 - item));
        }
        return evalutions;
    }

    List<int> Stars2Indices(List<EItemStarType> stars, int baseStar){
        List<int> indices = new List<int>();
        foreach (var item in stars){
            // For equip (base 3), a star value of 5 maps to checkbox 2. Indices2Stars(2, 3) gives
            // 5 again.
            indices.Add((int)item - baseStar);
        }
        return indices;
    }
    List<EItemStarType> Indices2Stars(List<int> indices, int baseStar){
        List<EItemStarType> stars = new List<EItemStarType>();
        foreach (var item in indices){
            stars.Add((EItemStarType)item + baseStar);
        }
        return stars;
    }

    List<FragmentShowItem> GetFiltedItems(FragmentShowLibrary library){
        // A new list replaces an empty one rather than filling it, so the stored fields stay empty
        // and still mean "no filter".
        List<EItemEvaluationType> evaluations = mFiltedEvaluations;
        if (evaluations.Count == 0){
            evaluations = new List<EItemEvaluationType>();
            evaluations.Add(EItemEvaluationType.B);
            evaluations.Add(EItemEvaluationType.A);
            evaluations.Add(EItemEvaluationType.S);
            evaluations.Add(EItemEvaluationType.C);
        }
        List<EItemStarType> stars = mFiltedStars;
        if (stars.Count == 0){
            stars = new List<EItemStarType>();
            stars.Add(EItemStarType.two);
            stars.Add(EItemStarType.three);
            stars.Add(EItemStarType.four);
            stars.Add(EItemStarType.five);
        }
        List<EItemProfType> profs = mFiltedProfs;
        if (mFiltedProfs.Count == 0){
            profs = new List<EItemProfType>();
            profs.Add(EItemProfType.zhanshi);
            profs.Add(EItemProfType.fashi);
            profs.Add(EItemProfType.cike);
            profs.Add(EItemProfType.fuzhu);
            profs.Add(EItemProfType.gongjian);
        }
        // The library receives a full list for every attribute the user left unchecked.
        List<FragmentShowItem> items = library.FilterItemByConditions(profs, evaluations, stars);
        return items;
    }
}
