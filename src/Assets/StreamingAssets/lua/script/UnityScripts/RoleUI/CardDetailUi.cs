/*
 * Hosts the card detail screen and switches between the main panel, the skill list and the
 * attribute panel, all of which read the current card mCardItem. Star-up, evolution, strengthen
 * and slot-change events reload the card from BagManager's card library by id and push it into the
 * info and main panels. Star-up and evolution open their result panels with a clone whose star or
 * evo is reduced by one to show the before state. Evolution first flies copies of the six equip
 * icons to the model, then opens the result after 1.6 s.
 */
using UnityEngine;

/// <summary>
/// 卡牌详细界面
/// </summary>
public class CardDetailUi : MonoBehaviour {



	/// <summary>
	/// 关闭按钮
	/// </summary>
	public tk2dUIItem btnClose;
    /// <summary>
    /// 属性按钮
    /// </summary>
    public tk2dUIItem propertyBtn;
    /// <summary>
    /// 属性返回按钮
    /// </summary>
    public tk2dUIItem propertyRtnBtn;
    /// <summary>
    /// 技能按钮
    /// </summary>
    public tk2dUIItem skillBtn;
    /// <summary>
    /// 技能返回按钮
    /// </summary>
    public tk2dUIItem skillRtnBtn;
    /// <summary>
    /// 详细信息按钮
    /// </summary>
    public tk2dUIItem detailBtn;
    /// <summary>
    /// Current card; exposed through CardItem and cleared by OnCloseClick.
    /// </summary>
    BagCardItem mCardItem;
	/// <summary>
	/// 卡牌信息
	/// </summary>
	public CardDetailInfoUi infoUi;
	/// <summary>
	/// 主界面
	/// </summary>
	public CardDetailMainUi mainUi;
	/// <summary>
	/// 星星升级界面
	/// </summary>
	public CardStarUpUi starUpUi;
	/// <summary>
	/// 进化升级界面
	/// </summary>
	public CardEvoUpUi evoUpUi;
    /// <summary>
    /// 技能UI
    /// </summary>
    public HeroSkillListUI skillUi;
    /// <summary>
    /// 屬性UI
    /// </summary>
    public CardAttriUi AttriUi;
    /// <summary>
    /// Shown when the current card can evolve.
    /// </summary>
    public GameObject evoTipsObj;
    /// <summary>
    /// Raised for the evolution animation and lowered by ShowEvoUp.
    /// </summary>
    public GameObject maskObj;
    /// <summary>
    /// Icon copies for the six equip slots during the evolution animation, indexed by slot.
    /// </summary>
    private GameObject[] objs = new GameObject[6];
    /// <summary>
    /// 使用者是否点了关闭
    /// </summary>
    private bool isClickClose = true;

    /// <summary>
    /// Next objs entry for ShowObj to animate; reset to 0 at each evolution reply.
    /// </summary>
    int index;
	// Use this for initialization
	void Start () {
		btnClose.OnClick += OnCloseClick;
        propertyBtn.OnClick += propertyBtnClick;
        skillBtn.OnClick += skillBtnClick;
        propertyRtnBtn.OnClick += detailBtnClick;
        skillRtnBtn.OnClick += detailBtnClick;
        detailBtn.OnClick += detailBtnClick;
        maskObj.SetActive(false);
	}

    private void OnEnable()
    {
        RegisterEvents();
    }
    private void OnDisable()
    {
        // DisMask for CardDetail is dispatched before this panel's listeners are removed.
        CardDetailUiTutorialEx.ClearTutorialData(this);
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.CardDetail);
        Events.msInst.RemoveEventListener(this);
    }
    private void RegisterEvents()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STARUP, CardStarUpRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_EVOLUTION, CardEvoUpRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_CARD_STRENGTH, CardStrengthRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Slot, CardItemChangeRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MountruneRune_Slot_Win, CardItemChangeRes,this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ehat_Win, CardItemChangeRes,this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Rune_Strength_Win, CardItemChangeRes, this);
    }
	void CardStarUpRes(object obj)
	{
        Audio.msInst.PlayAudioEffect("sound_yxsx");
		// Reloaded by id so the panels show the upgraded card.
		mCardItem = BagManager.msInst.CardLibrary.GetItemById(mCardItem.id) as BagCardItem;
        
        CardItemChangeRes(null);
        // The clone with one star fewer stands for the card before the upgrade and is shown next
        // to the updated card.
        BagCardItem mClonedItem = mCardItem.Clone() as BagCardItem;
        mClonedItem.star--;
		starUpUi.gameObject.SetActive (true);
		starUpUi.SetItem (mClonedItem, this.mCardItem);
        
	}
    void ShowEvoUp()
    {
        maskObj.SetActive(false);
        if (TutorialManager.msInst.ContainTutorialStep("Equip3_Evo_Click"))
        {
            TutorialManager.msInst.ContinueTutorial();
        }
        BagCardItem mClonedItem = mCardItem.Clone() as BagCardItem;
        // The clone carries the equipment stored in CardManager.Equips, which is then cleared.
        mClonedItem.equipedItems = CardManager.msInst.Equips;
        CardManager.msInst.Equips = null;
        mClonedItem.evo--;
        evoUpUi.gameObject.SetActive(true);
        evoUpUi.SetItem(mClonedItem, this.mCardItem);
    }
	void CardEvoUpRes(object obj)
	{
        Audio.msInst.PlayAudioEffect("sound_yxjj");
        // isInEvo is cleared first so that CardItemChangeRes at the end of this method actually
        // refreshes the panels.
        CardManager.msInst.isInEvo = false;

        maskObj.SetActive(true);
         index = 0;
        if (TutorialManager.msInst.ContainTutorialStep("Equip3_Evo_Click"))
        {
            TutorialManager.msInst.PauseTutorial();
        }
        // Each slot icon is copied with a z offset of -50, and its flight is scheduled at i*0.1 s
        // (0 to 0.5 s). ShowEvoUp follows at 1.6 s, after the last one-second flight ends at 1.5
        // s.
        for (int i = 0; i < 6; i++)
        {
            SlotEquipCellUi cell = mainUi.slotEquipUi.slotItemContainer.getBaseItem(i) as SlotEquipCellUi;
            GameObject obj1 = Object.Instantiate(cell.iconObj.gameObject) as GameObject; 
            obj1.transform.position = cell.iconObj.transform.position + new Vector3(0, 0, -50);
            objs[i] = obj1;
            Invoke("ShowObj",i*0.1f);
        }  

        Invoke("ShowEvoUp", 1.6f);

		mCardItem = BagManager.msInst.CardLibrary.GetItemById(mCardItem.id) as BagCardItem;
        CardItemChangeRes(obj);
		
	}
    /// <summary>
    /// Animates objs[index] and then advances index, so the scheduled calls must run in order. The
    /// copy gets a Destruct with mfLife 1 and moves, shrinking to half size, to 80 units above the
    /// model over one second.
    /// </summary>
    void ShowObj()
    {
        objs[index]. AddComponent<Destruct>().mfLife = 1f;
        iTween.MoveTo(objs[index], iTween.Hash("position", infoUi.modelObj.transform.position + new Vector3(0, 80, -50), "easeType", iTween.EaseType.linear, "time", 1f));
        iTween.ScaleTo(objs[index], iTween.Hash("scale", Vector3.one * 0.5f, "easeType", iTween.EaseType.linear, "time", 1f));
        index++;
    }

	void CardStrengthRes(object obj)
	{
       CardItemChangeRes(obj);
	   Audio.msInst.PlayAudioEffect("sound_yxsj");
	}
	void CardItemChangeRes(object obj)
	{
        // Skipped while an evolution is in progress.
        if (CardManager.msInst.isInEvo)
            return;
		mCardItem = BagManager.msInst.CardLibrary.GetItemById(mCardItem.id) as BagCardItem;
		infoUi.SetCardInfoData(mCardItem);
		mainUi.SetData (mCardItem);
        
        evoTipsObj.SetActive(mCardItem.canEvo);
	}

   
    void propertyBtnClick()
    {
        // The property and skill buttons swap with their return buttons, and detailBtn is shown
        // whenever the main panel is hidden.
        mainUi.gameObject.SetActive(false);
        propertyRtnBtn.gameObject.SetActive(true);
        propertyBtn.gameObject.SetActive(false);
        skillRtnBtn.gameObject.SetActive(false);
        skillBtn.gameObject.SetActive(true);
        detailBtn.gameObject.SetActive(true);
        skillUi.gameObject.SetActive(false);
        AttriUi.gameObject.SetActive(true);
        AttriUi.SetData(mCardItem);
        
       
    }

    void skillBtnClick()
    {
        skillUi.gameObject.SetActive(true);
        mainUi.gameObject.SetActive(false);
        skillRtnBtn.gameObject.SetActive(true);
        skillBtn.gameObject.SetActive(false);
        detailBtn.gameObject.SetActive(true);
        propertyBtn.gameObject.SetActive(true);
        propertyRtnBtn.gameObject.SetActive(false);
        skillUi.SetBagCardItem(mCardItem);
        AttriUi.gameObject.SetActive(false);
    }

    void detailBtnClick()
    {
        // Restores the main panel and reloads it with the current card, since it may be stale
        // after a change made while hidden.
        detailBtn.gameObject.SetActive(false);
        skillRtnBtn.gameObject.SetActive(false);
        propertyRtnBtn.gameObject.SetActive(false);
        skillBtn.gameObject.SetActive(true);
        propertyBtn.gameObject.SetActive(true);
        mainUi.gameObject.SetActive(true);
        skillUi.gameObject.SetActive(false);
        mainUi.SetData(mCardItem);
        AttriUi.gameObject.SetActive(false);
    }

	/// <summary>
	/// 卡牌数据
	/// </summary>
	/// <value>The card item.</value>
	public BagCardItem CardItem
	{
		get{ return mCardItem;}
		set{
			mCardItem = value;
		}
	}
	/// <summary>
	/// 更新卡牌数据
	/// </summary>
	/// <param name="cardItem">Card item.</param>
	public void UpdateCardData(BagCardItem cardItem)
	{
        // Only child panels that are active are refreshed; a hidden one gets the new card when its
        // button opens it.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
		mCardItem = cardItem;
		infoUi.SetCardInfoData (cardItem);
        if (AttriUi.gameObject.activeSelf)
        {
            AttriUi.SetData(cardItem);
        }
        if (skillUi.gameObject.activeSelf)
        {
            skillUi.SetBagCardItem(cardItem);
        }
        if (mainUi.gameObject.activeSelf)
        {
            mainUi.SetData(cardItem);
        }
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
         evoTipsObj.SetActive(mCardItem.canEvo);

        FlyUi.msInst.ClearAll();
	}
	void OnCloseClick()
	{
        this.isClickClose = true;
		gameObject.SetActive (false);
		mCardItem = null;
	}
   
}
