/*
 * Shows a prompt when vitality or stamina runs short, offering either to use a potion already held
 * or to buy one and use it. ItemLessTip fills the panel: CheckItem picks which potion to use,
 * GetShopLinkId picks the item to buy and its shop entry, and the shown price depends on how often
 * that entry was bought before. Button clicks send use or buy requests and record which flow
 * started them in mBuyType or mUseType. Bag events received while the panel is enabled complete
 * the flow, and a buy in mode 2 chains straight into a use. Item-change events rebuild the panel
 * for the last requested type.
 */
using UnityEngine;

public class LessUseOrBuyUi : MonoBehaviour
{
	/// <summary>
    /// 描述
    /// </summary>
	public tk2dUILabel mDesc;
	/// <summary>
	/// 图标
	/// </summary>
	public tk2dSprite mIcon;
    /// <summary>
    /// 元宝消耗数量
    /// </summary>
	public tk2dUILabel mYuanBao;
    /// <summary>
    /// 当前拥有量
    /// </summary>
	public tk2dUILabel mCurHave;
    /// <summary>
    /// 使用按钮
    /// </summary>
	public tk2dUIItem mUseItem;
    /// <summary>
    /// 购买按钮
    /// </summary>
	public tk2dUIItem mBuyItem;
    /// <summary>
    /// 购买使用按钮
    /// </summary>
    public tk2dUIItem mBuyandUse;
    /// <summary>
    /// 关闭按钮
    /// </summary>
	public tk2dUIItem mCloseItem;
    /// <summary>
    /// 当前资源类型
    /// </summary>
    private ELessItemType mCurLIT;
    /// <summary>
    /// 当前计划使用的道具Id
    /// </summary>
    EItemSpecialId mCurUseITemId;
    /// <summary>
    /// 当前计划购买的道具Id
    /// </summary>
    EItemSpecialId mCurBuyITemId;

    /// <summary>
    /// 购买操作类型：0:未发起请求 1：纯购买 2：购买并使用
    /// </summary>
    private int mBuyType = 0;
    /// <summary>
    /// 使用操作类型：0:未发起请求 1：纯使用 2：购买并使用
    /// </summary>
    private int mUseType = 0;

	// Use this for initialization
	void Start ()
    {
		// Button handlers are attached once in Start, while the bag listeners below are added
		// again on every enable.
		mUseItem.OnClick += OnUseItem;
		mBuyItem.OnClick += OnBuyItem;
        mCloseItem.OnClick += OnCloseItem;
        mBuyandUse.OnClick += OnBuyAndUseItem;
	}
    void OnEnable()
    {
        // The listeners exist only while enabled; OnDisable removes every listener registered with
        // this as owner, so a reply arriving after the panel closes is not handled here.
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, OnBagBuyEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, OnBagUseEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnItemChangeEvent, this);
    }
    void OnDisable()
    {
        // Clearing mBuyType stops a buy reply that arrives later from triggering a use or a
        // message; only mBuyType is cleared here.
        mBuyType = 0;
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// 购买成功事件处理
    /// </summary>
    private void OnBagBuyEvent(object param)
    {
        // A mode of 0 means this panel started no purchase, so buy events caused elsewhere are
        // ignored. The loading indicator was shown by OnBuyItem or OnBuyAndUseItem before the
        // request.
        if (mBuyType > 0)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            // In buy-and-use mode the bought item is used at once through OnUseItem, which uses
            // mCurUseITemId; when nothing was held, CheckItem left that set to the medium potion,
            // the same id GetShopLinkId chose to buy.
            if (mBuyType == 2)
            {
                OnUseItem();
            }
            else
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG,100005);
            }
            // Reset after handling so a later buy event is only acted on after another click.
            mBuyType = 0;
        }
    }
    /// <summary>
    /// 使用成功事件处理
    /// </summary>
    private void OnBagUseEvent(object param)
    {
        // Only uses started by OnUseItem are handled; the panel is closed before the message
        // describing the restored amount is shown.
        if (mUseType > 0)
        {
            mUseType = 0;
            gameObject.SetActive(false);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, GetUseDesc());
        }
    }

    /// <summary>
    /// 道具改变通知前台需要刷新显示界面
    /// </summary>
    /// <param name="param"></param>
    private void OnItemChangeEvent(object param)
    {
        // Rebuilds the panel for the same resource type so count, buttons and price follow the new
        // bag state; ItemLessTip also re-activates the game object.
        ItemLessTip(mCurLIT);
    }

    /// <summary>
    /// 确认使用
    /// </summary>
	void OnUseItem()
    {
        // Marks that the next use reply belongs to this panel, so OnBagUseEvent closes it and
        // reports the result.
        mUseType = 1;
        BagManager.msInst.RequestUse((uint)mCurUseITemId, 0);
    }
    /// <summary>
    /// 确认购买
    /// </summary>
	void OnBuyItem()
    {
        // The mode is set before the canBuy check, so after a refused purchase it stays 1 until
        // the next buy event or OnDisable.
        mBuyType = 1;
        // A temporary BagItem for the buy item with quantity 1 is built only to read its LinkId,
        // the shop entry passed to canBuy.
        BagItem data = new BagItem((uint)mCurBuyITemId, 0, 1);
        int shopid = (int)data.LinkId;
        if (!ShopManager.msInst.canBuy(shopid))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100094);
            return;
        }
        // The loading indicator stays up until OnBagBuyEvent hides it; exactly one unit is
        // requested.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        BagManager.msInst.RequestBuySpecialItem(mCurBuyITemId, 1);
    }
    /// <summary>
    /// 确认购买并使用
    /// </summary>
    void OnBuyAndUseItem()
    {
        // Same steps as OnBuyItem except mode 2, which makes OnBagBuyEvent follow a successful
        // purchase with OnUseItem.
        mBuyType = 2;
        BagItem data = new BagItem((uint)mCurBuyITemId, 0, 1);
        int shopid = (int)data.LinkId;
        if (!ShopManager.msInst.canBuy(shopid))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100094);
            
            return;
        }
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        BagManager.msInst.RequestBuySpecialItem(mCurBuyITemId, 1);
    }
    /// <summary>
    /// 取消直接关闭界面
    /// </summary>
	void OnCloseItem()
    {
        // Closing only deactivates the object; OnDisable then drops the listeners and clears
        // mBuyType.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 道具不足提示
    /// </summary>
    /// <param name="lit">当前不足的道具类型</param>
    public void ItemLessTip(ELessItemType lit)
    {
        // Activating first runs OnEnable, so the event listeners are in place before any button on
        // the panel can send a request.
        gameObject.SetActive(true);
        mCurLIT = lit;

        // CheckItem sets mCurUseITemId as a side effect, and the icon below reads it, so this call
        // must come first.
        BagItem curItem = CheckItem(lit);
        //显示图标
        UIUtility.SetHeadSpriteName(mIcon, (int)mCurUseITemId);
        //显示描述
        mDesc.text = GetLessDesc();

        //显示当前拥有数量
        if (curItem != null)
        {
            // When a potion is held only the plain use button is shown; the buy-only button is
            // hidden in both branches.
            mCurHave.text = curItem.num.ToString();
            //使用按钮可见
            mBuyandUse.gameObject.SetActive(false);
            mUseItem.gameObject.SetActive(true);
            mBuyItem.gameObject.SetActive(false);
        }
        else
        {
            // With none held only buy-and-use is offered.
            mCurHave.text = "0";
            //z172-17294.(580-600)-【优化】提升资源购买整体体验小金库存量为0需要购买并使用步骤骤减
            //购买按钮可见
            mBuyandUse.gameObject.SetActive(true);
            mUseItem.gameObject.SetActive(false);
            mBuyItem.gameObject.SetActive(false);
        }
        //消耗元宝
        int shoplinkid = GetShopLinkId(lit);
        // GetShopLinkId has also set mCurBuyITemId, which both buy buttons request.
        ShopItem shop = ShopManager.msInst.ShopItemLibray.GetItemById(shoplinkid);
        ShopBuyLog buyLog = ShopManager.msInst.BuyLogLibrary.QueryBuyLog(shoplinkid);
        // Price is for the next purchase: with no buy log the count is 1, otherwise times + 1, so
        // after 3 earlier buys the price for the 4th is shown.
        int buyct = buyLog == null ? 1 : buyLog.times + 1;
        mYuanBao.text = shop.GetPriceWithTimes(buyct).ToString();
    }

    /// <summary>
    /// 检查道具是否足够
    /// </summary>
    /// <param name="lit"></param>
    private BagItem CheckItem(ELessItemType lit)
    {
        // Tries the small, then medium, then large potion of the resource and returns the first
        // one the bag holds, leaving mCurUseITemId set to that id.
        BagItem curItem = null;
        if (lit == ELessItemType.LIT_Vitality)
        {
            mCurUseITemId = EItemSpecialId.Vitality_ImmoS;
            //检查小型体力药剂
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //检查中型体力药剂
            mCurUseITemId = EItemSpecialId.Vitality_ImmoM;
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //检查大型体力药剂
            mCurUseITemId = EItemSpecialId.Vitality_ImmoL;
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //设置默认购买为中
            mCurUseITemId = EItemSpecialId.Vitality_ImmoM;
        }
        else if (lit == ELessItemType.LIT_Stamina)
        {
            mCurUseITemId = EItemSpecialId.Stamina_ImmoS;
            //检查小型体力药剂
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //检查中型体力药剂
            mCurUseITemId = EItemSpecialId.Stamina_ImmoM;
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //检查大型体力药剂
            mCurUseITemId = EItemSpecialId.Stamina_ImmoL;
            curItem = BagManager.msInst.PropLibrary.GetItemById((uint)mCurUseITemId);
            if (curItem != null)
            {
                return curItem;
            }
            //设置默认购买为中
            mCurUseITemId = EItemSpecialId.Stamina_ImmoM;
        }
        // Reached when none is held; mCurUseITemId is then the medium potion, or unchanged from
        // the previous call for any other type.
        return null;
    }
    /// <summary>
    /// 获取商城link
    /// </summary>
    /// <param name="lit"></param>
    /// <returns></returns>
    private int GetShopLinkId(ELessItemType lit)
    {
        //设置购买的道具
        if (lit == ELessItemType.LIT_Vitality)
        {
            // The item bought is always the medium potion of the resource, whichever size is held;
            // other types keep the previous mCurBuyITemId.
            mCurBuyITemId = EItemSpecialId.Vitality_ImmoM;
        }
        else if (lit == ELessItemType.LIT_Stamina)
        {
            mCurBuyITemId = EItemSpecialId.Stamina_ImmoM;
        }

        // The item config's linkid selects the shop config, and that shop config's own id is what
        // is returned.
        ItemItemConfig curItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)mCurBuyITemId];
        ShopShopConfig curShop = ConfigMgr.Instance.ShopShop.configs[(int)curItemConfig.linkid];
        return curShop.id;
    }

    #region 辅助get
    private string GetLessDesc()
    {
        // Each resource type has its own text id; any other type falls back to a plain string
        // naming the enum value.
        if (mCurLIT == ELessItemType.LIT_Vitality)
        {
            return Utility.getDescFromDef(200147);
        }
        else if (mCurLIT == ELessItemType.LIT_Stamina)
        {
            return Utility.getDescFromDef(200148);
        }
        else
        {
            return "Unknown ELessItemType " + mCurLIT;
        }
    }

    private string GetUseDesc()
    {
        // Reads the config of the potion actually used, for example the large one if only that was
        // held, and formats its first usevalue into the message.
        ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[(int)mCurUseITemId];
        if (mCurLIT == ELessItemType.LIT_Vitality)
        {

            return Utility.GetFormatString(300050, config.usevalue[0]);
        }
        else if (mCurLIT == ELessItemType.LIT_Stamina)
        {
            return Utility.GetFormatString(300051, config.usevalue[0]);
        }
        else
        {
            return "Unknown ELessItemType " + mCurLIT;
        }
    }
    #endregion
}
