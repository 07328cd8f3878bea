/*
 * List entry for one charge product that shows its name, price, reward text and icon, and starts a
 * charge request when clicked. It re-renders its stored item on item-change and role-info events,
 * and SetData with null or a non-MallItem hides the entry. First-time purchases show the
 * first-time reward text, with the first-purchase marker only for payConfig type 0.
 */
using UnityEngine;

public class MallPurchaseAdItemUi : BaseItem
{
    public tk2dUILabel nameObj;
    public tk2dUILabel priceObj;
    public tk2dUILabel descObj;
    public tk2dSprite iconObj;
    public GameObject firstObj;
    public MallPurchaseAdUi mallPurchaseAd;

    private MallItem mItem;
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, ShowData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, ShowData, this);
        ShowData(null);
    }

    void ShowData(object param)
    {
        if (mItem != null)
        {
            SetData(mItem, 0);
        }
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    public void OnItemClick()
    {
        MallPayInfo.isClickBuy = true;

        // Type 1 products are refused with an alert while the month-card data says they cannot be
        // bought.
        if (mItem.payConfig.type == 1 && !ActivityManager.msInst.monthCardData.canBuyMonth)//月卡不可购买
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.GetFormatString(300139, ActivityManager.msInst.monthCardData.buyDay));
            return;
        }

        // Records the current VIP level as lastVip before charging, unless lastVip already holds a
        // nonzero value.
        if (RoleManager.msInst.RoleInfo.lastVip == 0)
        {
            RoleManager.msInst.RoleInfo.lastVip = RoleManager.msInst.RoleInfo.vip;
        }

        // Raises the parent's blocking collider for about two seconds before the request is sent.
        mallPurchaseAd.OpenBoxCollider();
        ChargeManager.msInst.RequestCharge_Charge(mItem);
    }

    public override void SetData(object data, int index)
    {
        mItem = data as MallItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            nameObj.text = mItem.desc;
            priceObj.text = mItem.priceDesc;
            if (!mItem.isFristTime)
            {
                descObj.text = Utility.changeEnterString(mItem.payConfig.award_desc);
                firstObj.SetActive(false);
            }
            else
            {
                descObj.text = Utility.changeEnterString(mItem.payConfig.firstaward_desc);
                firstObj.SetActive(mItem.payConfig.type == 0);
            }
            // The icon is set only when the item config has the key; otherwise the previous sprite
            // stays.
            if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(mItem.icon))
            {
                string spriteName = ConfigMgr.Instance.ItemItem.configs[mItem.icon].head;
                UIUtility.SetHeadSpriteName(iconObj, spriteName, EItemPrimaryType.None);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    
}
