/*
 * Runs a popup for one exploration entry: ShowData fills the labels and reward list, then shows
 * the panel. The explore button sends a discovery request while attempts remain; at zero attempts
 * it offers to use a token, or to buy one. Results arrive as game events, registered in Start and
 * removed in OnDestroy. A discovery result decrements attempts and slides the panels, a token-use
 * result adds attempts, and a purchase result uses a token. Every handler reads mItem, so ShowData
 * must run first.
 */
using PVE.Discovery;
using System.Collections.Generic;
using UnityEngine;

public class ExploreUi : MonoBehaviour {

    public tk2dUILabel nameObj;
    public tk2dUILabel powerObj;
    public tk2dUILabel leftTimeObj;
    public tk2dUIItem exploreBtn;
    public tk2dUIItem closeBtn;
    public ItemContainer itemContainer;
    public GameObject[] rightPosObjs;
    public GameObject[] leftPosObjs;
    public GameObject leftObj;
    public GameObject rightObj;

    /// <summary>
    /// Set only when the buy prompt here is confirmed, so buyExploreTokenRes ignores GE_BAG_BUY
    /// events from other purchases; cleared after handling and on disable.
    /// </summary>
    private bool isBuyExploreToke = false;

    private GameEventCallBack mRetn;
    private ExploreItem mItem;
    /// <summary>
    /// Collects each non-null discovery response; emptied every time the panel is enabled.
    /// </summary>
    private List<ResponseData> list = new List<ResponseData>();

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
        exploreBtn.OnClick += exploreBtnClick;
        

        mRetn = new GameEventCallBack(getData);
        Events.msInst.AddEventListener(enumGameEvent.GE_PveDiscovery, mRetn);
        Events.msInst.AddEventListener(enumGameEvent.GE_UseExploreToken, useExploreTokenRes);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, buyExploreTokenRes);
    }

    void OnEnable()
    {
        // Resets the layout on each show: the left panel is hidden at its first position and the
        // right panel is shown at its first position.
        list.Clear();
        leftObj.SetActive(false);
        leftObj.transform.localPosition = leftPosObjs[0].transform.localPosition;
        rightObj.SetActive(true);
        rightObj.transform.localPosition = rightPosObjs[0].transform.localPosition;
    }

    void OnDisable()
    {
        isBuyExploreToke = false;
        this.gameObject.SetActive(false);
    }

    private void getData(object param)
    {
        // The count never drops below zero, so 3 becomes 2 and 0 stays 0.
        if (mItem.leftTimes>0)
        {
            mItem.leftTimes--;
        }
        ShowData(mItem);

        ResponseData data = (ResponseData)param;
        if (data != null)
        {
            list.Add(data);
            // Both panels move to their second position over 0.5 seconds using world positions,
            // whereas OnEnable places them by local position.
            iTween.MoveTo(leftObj.gameObject,leftPosObjs[1].transform.position,0.5f);
            iTween.MoveTo(rightObj.gameObject,rightPosObjs[1].transform.position,0.5f);
        }
        else
        {
            Utility.LogError("Pve discovery data is null");
        }
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(enumGameEvent.GE_PveDiscovery,mRetn);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_UseExploreToken, useExploreTokenRes);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_BAG_BUY, buyExploreTokenRes);
    }

    private void closeBtnClick()
    {
        this.gameObject.SetActive(false);
    }

    private void exploreBtnClick()
    {
        // Zero attempts: if a token is owned, confirm and use it; otherwise look up the token's
        // shop item so the buy prompt can show its price.
        if (mItem.leftTimes == 0) {
            if (BagManager.msInst.GetSpcialItemById(EItemSpecialId.ExploreToken).num > 0) {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100084, (retn) => {
                    if (retn == AlertReturnType.OK) {
                        useExploreToken();
                    }
                });
            } else {
                BagItem bagItem = new BagItem(5000037,0,1,1);
                ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById((int)bagItem.LinkId);
                if (shopItem == null) {
                    Debug.LogError("exploreBtnClick shopItem is null");
                    return;
                }
                UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100083,
                    (retn) => {
                        if (retn == AlertReturnType.OK) {
                            // The loading indicator stays up until buyExploreTokenRes receives the
                            // purchase result and hides it.
                            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
                            isBuyExploreToke = true;
                            BagManager.msInst.RequestBuySpecialItem(EItemSpecialId.ExploreToken, 1);
                        }
                    }, bagItem.Name, shopItem.GetPriceDesc(0));
            }           
        } else {
            exploreSend();
        }
    }

    private void buyExploreTokenRes(object param)
    {
        if (isBuyExploreToke) {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            useExploreToken();
            isBuyExploreToke = false;
        }
    }
    
    private void useExploreToken()
    {
        PveManager.msInst.RequestPVE_UseExploreToken(mItem.id);
    }

    private void useExploreTokenRes(object param)
    {
        // Adds the first usevalue of the config entry for the same item id used in the buy prompt;
        // for example, 0 attempts plus a usevalue of 5 gives 5.
        mItem.leftTimes += ConfigMgr.Instance.ItemItem.configs[5000037].usevalue[0];
        ShowData(mItem);
    }

    private void exploreSend()
    {
        // Only a cost strictly greater than the role's vitality opens the vitality prompt; equal
        // vitality is enough to send.
        if (mItem.config.vitality > RoleManager.msInst.RoleInfo.vitality) {
            UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
        } else {
            exploreSend1();
        }       
    }

    private void exploreSend1()
    {
        PveManager.msInst.RequestPVE_Discovery(mItem.id, mItem.config.vitality);
    }

    public void ShowData(ExploreItem item)
    {
        this.gameObject.SetActive(true);
        mItem = item;
        nameObj.text = mItem.config.name;
        powerObj.text = mItem.config.vitality.ToString();
        // Shown as remaining over total, for example "2/5".
        leftTimeObj.text = mItem.leftTimes+"/"+mItem.config.times;
        itemContainer.SetData(mItem.rewardList);
    }
}
