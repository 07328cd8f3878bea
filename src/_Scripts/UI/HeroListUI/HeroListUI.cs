/*
 * Drives the hero list screen. Awake builds a HeroLibrary in the order its rebuild needs, OnEnable
 * subscribes to game events and fills the grid, and OnDisable undoes both. Item changes rebuild
 * the library at once and reapply the current page and open card. Strength, star-up and evolution
 * events only raise updateCardList, so their rebuild waits until the detail view closes. Tutorial
 * prompts go through HeroListUITutorialEx, and isMask holds back the card-compose prompt while the
 * card-detail tutorial mask is up.
 */
using UnityEngine;


public class HeroListUI : MonoBehaviour {

    /// <summary>
    /// Static flag; this class only resets it to false in OnDisable.
    /// </summary>
    public static bool isReset = false;

    public GameObject stChgObj;
    public GameObject cardInfoObj;
    public GameObject cardDetailObj;
    public CardDetailUi cardDetail;
    public tk2dUIToggleButtonGroup toggleButtonGroup;
    public GridViewItemContainer gridViewItemContainer;

    public tk2dUIItem closeItem;
    public tk2dUIItem nextHeroClick;

    public HeroLibrary heroLibrary = new HeroLibrary();

    /// <summary>
    /// True between GE_UI_Mask and GE_UI_DisMask events carrying the CardDetail type.
    /// </summary>
    private bool isMask = false;
    /// <summary>
    /// Set by card upgrade events and consumed by OnCloseCardDetail.
    /// </summary>
    private bool updateCardList = false;

    private void Awake() {
        if (!toggleButtonGroup) {
            Utility.LogError("HeroListUI toggleButtonGroup value is null");
            return;
        }

        // ClearAll comes first so the owned and page lists start empty. Init fills the catalogue,
        // AddCard adds owned cards and SortAndUpdate moves them to the front. UpdateBagCardFra
        // runs last so summonable heroes end up ahead of them and CanSummonCount is set.
        heroLibrary.ClearAll();
        heroLibrary.Init();
        heroLibrary.AddCard(BagManager.msInst.CardLibrary.BagItems);
        heroLibrary.SortAndUpdate();
        heroLibrary.UpdateBagCardFra();
    }

    private void OnEnable() {
        // Listeners are registered with this as owner, so OnDisable can drop them all with one
        // RemoveEventListener call.
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnUpdateCardList_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STRENGTH, OnUpdateHeroInfo_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STARUP, OnUpdateHeroInfo_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_EVOLUTION, OnUpdateHeroInfo_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_StChg, OnStChg_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_Mask, MaskRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_UI_DisMask, DisMaskRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Card_Synthetic, CardFuseRes, this);
        closeItem.OnClick += OnCloseClick;
        toggleButtonGroup.OnChange += OnChangeShowHero;
        // The grid is filled before the loading indicator is turned off.
        UpdateHeroList();
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
    }

    private void OnDisable() {
        // Restores the state-change UI that OnStChg_Callback may have hidden.
        SetStChgActive(true);

        HeroListUITutorialEx.ClearTutorialData(this);
        HeroListUITutorialEx.ClearCardCompose(this);

        Events.msInst.RemoveEventListener(this);

        closeItem.OnClick -= OnCloseClick;
        toggleButtonGroup.OnChange -= OnChangeShowHero;

        isReset = false;
   }

    private void UpdateTutorialDataUI() {
        HeroListUITutorialEx.UpdateTutorialData(this);
    }

    private void OnUpdateHeroInfo_Callback(object _object) {
        updateCardList = true;
    }

    private void OnUpdateCardList_Callback(object _object) {
        // Same rebuild as Awake minus Init, because ClearAll keeps the catalogue.
        heroLibrary.ClearAll();
        heroLibrary.AddCard(BagManager.msInst.CardLibrary.BagItems);
        heroLibrary.SortAndUpdate();
        heroLibrary.UpdateBagCardFra();
        // 分页的列表和打开的英雄随重排更新
        if (heroLibrary.CardLocation != (int)HeroLibLocationEnum.All) heroLibrary.GetCardTargetLocation(heroLibrary.CardLocation);
        // The open card is looked up again by id in the bag, the source the rebuilt lists were
        // filled from, so its browse index matches the new order.
        if (null != cardDetail.CardItem) heroLibrary.SetOpenCardItem(BagManager.msInst.CardLibrary.GetItemById(cardDetail.CardItem.id) as BagCardItem);

        UpdateHeroList();
    }

    private void OnStChg_Callback(object msg) {
        // The state-change UI is visible only while the game state is GS_Hero.
        SetStChgActive(State.msInst.GetGameState() == enumGameState.GS_Hero);
    }

    /// <summary>
    /// 刷新显示的英雄列表
    /// </summary>
    private void UpdateHeroList() {
        if (!isMask) {
            HeroListUITutorialEx.SetCardCompose(this, heroLibrary.CanSummonCount > 0);
        }
        if (heroLibrary.CardLocation == (int)HeroLibLocationEnum.All) {
            // On the All page the line break falls after the owned plus summonable entries; 12
            // owned and 3 summonable give a NewLineIndex of 15, and MaxNumber is the catalogue
            // size. Other pages use 0.
            gridViewItemContainer.NewLineIndex = heroLibrary.HaveCardItemArray.Length + heroLibrary.CanSummonCount;
            gridViewItemContainer.MaxNumber = heroLibrary.BagCardItemArray.Length;
        } else {
            gridViewItemContainer.NewLineIndex = 0;
        }
        gridViewItemContainer.SetData(heroLibrary.UseCardItemArray);
    }

    /// <summary>
    /// 设置显示不同的卡片位置(ToggleButton)
    /// </summary>
    private void SetCardLocation(int _cardLocation) {
        if (_cardLocation == (int)HeroLibLocationEnum.All) {
            // Same grid bounds as UpdateHeroList. They do not depend on the page, so they can be
            // set before GetCardTargetLocation switches it.
            gridViewItemContainer.NewLineIndex = heroLibrary.HaveCardItemArray.Length + heroLibrary.CanSummonCount;
            gridViewItemContainer.MaxNumber = heroLibrary.BagCardItemArray.Length;
        } else {
            gridViewItemContainer.NewLineIndex = 0;
        }
        // The scroll offset is reset so the new page does not open at the old position.
        gridViewItemContainer.ResetContentContainerOffset();
        gridViewItemContainer.SetData(heroLibrary.GetCardTargetLocation(_cardLocation).ToArray());
    }

    /// <summary>
    /// 设置显示卡片详细信息
    /// </summary>
    /// <param name="_cardItem">Card item.</param>
    public void SetCardDetail(BagCardItem _cardItem) {
        if (null == _cardItem) {
            Debug.LogError("_cardItem value null");
            return;
        }

        // Hides the list panel, shows the detail panel and fills it, then records the card's index
        // so Last and Next browse from it.
        SetCardInfoActive(false);
        SetCardDetailActive(true);

        UpdateCardData(_cardItem);
        heroLibrary.SetOpenCardItem(_cardItem);
    }

    /// <summary>
    /// 上一张卡片
    /// </summary>
    private void LastCardDetail() {
        // Browses the list chosen by the current page, wrapping at both ends.
        UpdateCardData(heroLibrary.LastBagCardItem());
    }

    /// <summary>
    /// 下一张卡片
    /// </summary>
    private void NextCardDetail() {
        UpdateCardData(heroLibrary.NextBagCardItem());

    }

    /// <summary>
    /// 更新卡片信息
    /// </summary>
    private void UpdateCardData(BagCardItem _cardItem) {
        if (null == cardDetail) {
            Debug.LogError("cardDetail value null");
            return;
        }
        cardDetail.UpdateCardData(_cardItem);
    }

    /// <summary>
    /// 关闭卡牌详细信息
    /// </summary>
    private void OnCloseCardDetail() {
        // A deferred upgrade event triggers the full rebuild here, once, before the list panel
        // reappears.
        if (updateCardList) {
            updateCardList = false;
            OnUpdateCardList_Callback(null);
        }

        SetCardInfoActive(true);
        SetCardDetailActive(false);
    }

    /// <summary>
    /// 显示不同的卡片位置(ToggleButton)
    /// </summary>
    private void OnChangeShowHero(tk2dUIToggleButtonGroup _toggleButtonGroup) {
        // The toggle's SelectedIndex is used directly as the location value, and only index 0
        // shows the card-compose prompt.
        SetCardLocation(_toggleButtonGroup.SelectedIndex);
        if (_toggleButtonGroup.SelectedIndex == 0) {
            HeroListUITutorialEx.SetCardCompose(this, heroLibrary.CanSummonCount > 0);
        } else {
            HeroListUITutorialEx.ClearCardCompose(this);
        }
    }

    /// <summary>
    /// 设置状态改变的UI显示(rect+hero)
    /// </summary>
    private void SetStChgActive(bool _isActive) {
        if (null == stChgObj) {
            Debug.LogError("stChgObj value null");
            return;
        }
        stChgObj.SetActive(_isActive);
    }

    /// <summary>
    /// 设置英雄信息的UI显示
    /// </summary>
    private void SetCardInfoActive(bool _isActive) {
        if (null == cardInfoObj) {
            Debug.LogError("heroInfoObj value null");
            return;
        }
        cardInfoObj.SetActive(_isActive);
    }

    /// <summary>
    /// 设置英雄详细信息的UI显示
    /// </summary>
    private void SetCardDetailActive(bool _isActive) {
        if (null == cardDetailObj) {
            Debug.LogError("heroDetailObj value null");
            return;
        }
        cardDetailObj.SetActive(_isActive);
    }

    /// <summary>
    /// 关闭详细界面
    /// </summary>
    private void OnCloseClick() {
        // Leaves the hero state before destroying the screen; the destroy runs OnDisable's
        // cleanup.
        State.msInst.PopState();
        Destroy(gameObject);
    }

    private void MaskRes(object obj) {
        // The payload must be a boxed int, because unboxing anything else throws
        // InvalidCastException.
        ETutorialUIType _eUIType = (ETutorialUIType)(int)(obj);
        if (_eUIType == ETutorialUIType.CardDetail) {
            isMask = true;
            HeroListUITutorialEx.ClearCardCompose(this);
        }
    }

    private void DisMaskRes(object obj) {
        ETutorialUIType _eUIType = (ETutorialUIType)(int)(obj);
        if (_eUIType == ETutorialUIType.CardDetail) {
            isMask = false;
            HeroListUITutorialEx.SetCardCompose(this, heroLibrary.CanSummonCount > 0);
        }
    }

    private void CardFuseRes(object obj) {
        // Acts only when the Hero_Get_New step exists (getStep is not -1) and is not finished yet;
        // it then marks the step finished and clears the compose prompt.
        if (TutorialManager.msInst.getStep("Hero_Get_New") != -1 && !TutorialManager.msInst.IsFinishStep(TutorialManager.msInst.getStep("Hero_Get_New"))) {
            TutorialManager.msInst.SetFinishStep(TutorialManager.msInst.getStep("Hero_Get_New"), true, false, true);
            HeroListUITutorialEx.ClearCardCompose(this);
        }
    }
}
