/*
 * Shows one fragment item: its name, icon, owned count, lock countdown, and the slot container
 * whose size matches the item's slot count. A compose click records the requested id and sends the
 * request. The compose result event then runs a timed effect sequence through Invoke, ending in
 * EndAllCompose, which shows the reward alert and clears the recorded id. A lock click either
 * locks straight away, or first offers to buy a stop-battle item and resumes the lock when the
 * bag-buy event arrives. Listeners and the one-second countdown refresh live only while the
 * component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class FragmentItemUi : MonoBehaviour
{
    public ItemContainer[] fragmentItemContainers;

	public tk2dUIItem composeBtn;
	public tk2dUIItem lockBtn;
	public tk2dUIItem itemBtn;
	public tk2dBaseSprite iconObj;
	public tk2dUILabel nameObj;
	public tk2dUILabel lockObj;
    public tk2dUILabel numObj;
	public GameObject beforeEff;
	public GameObject afterEff;
	public GameObject boxObj;
	public GameObject effObj1;
	public GameObject effObj2;
	
    /// <summary>
    /// Kept in a field so OnDestroy can remove the same delegate for GE_BAG_BUY.
    /// </summary>
    private GameEventCallBack mCallback;
    /// <summary>
    /// Set only after the player accepts a purchase in lockBtnClick, and cleared on the buy result
    /// or on disconnect, so bag-buy events from other purchases do not start a lock.
    /// </summary>
    private bool isBuyStopBattle = false;
    private FragmentItem mItem;
    /// <summary>
    /// Set by ShowFragmetItemContianer; the compose effect steps walk its items as a
    /// PageItemContainer, so it must be set before a compose result arrives.
    /// </summary>
    private ItemContainer curContainer;
	
 	// Use this for initialization
	void Awake () 
	{
		composeBtn.OnClick += new System.Action(composeBtnClick);
		lockBtn.OnClick += new System.Action(lockBtnClick);
        itemBtn.OnDown += new System.Action(itemBtnClick);
        mCallback = new GameEventCallBack(buyStopBattleRes);
        // effObj1 is the idle effect and effObj2 the compose effect; composeRes swaps them and
        // EndAllCompose swaps them back.
        effObj1.SetActive(true);
        effObj2.SetActive(false);
	}
	
	void OnEnable()
	{
        // Refreshes the lock countdown almost at once, then every second until OnDisable cancels
        // it.
        InvokeRepeating("LeftTime", 0.01f, 1f);
        if (mItem != null)
        {
            // States are re-applied from the current item so the buttons match any change made
            // while the panel was hidden.
            Utility.SetUIItemState(composeBtn, !mItem.canCompose);
            Utility.SetUIItemState(lockBtn, mItem.cantLock);
        }
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_BUY, mCallback, this);
        // A new delegate is made on each enable; OnDisable removes it by owner through
        // RemoveEventListener(this).
        Events.msInst.AddEventListener(enumGameEvent.GE_DOBK_COMPOSE, new GameEventCallBack(composeRes), this);
        Network.msInst.AddMsgListener("net.dis.connect", typeof(NetworkDefine.Error), new NetMsgListener(NetDisConnectListener), this);
	}

	void OnDisable()
	{
        Events.msInst.RemoveEventListener(this);
        Network.msInst.RemoveMsgListener(this, null);
        CancelInvoke("LeftTime");
	}
    private void NetDisConnectListener(object param)
    {
        isBuyStopBattle = false;
    }
    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(enumGameEvent.GE_BAG_BUY, mCallback);
    }
    void composeBtnClick()
    {
        if (mItem != null)
        {
            if (mItem.canCompose)
            {
                // A value other than -1 marks a pending compose from this panel; composeRes
                // ignores results while it is -1.
                mComposeId = mItem.itemId;
                DobkManager.msInst.RequestDobk_Compose(mItem.itemId);
            }
            else
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100030);
            }
        }
    }

	int mComposeId = -1;
    void composeRes(object param)
    {
        if (mComposeId != -1 && mItem != null)
        {
            boxObj.SetActive(true);
            effObj2.SetActive(true);
            effObj1.SetActive(false);
            // Timeline in seconds after the result: 0.125 flash, 0.708 shrinking copies that live
            // 0.708 (to about 1.416), 1.417 container refresh, 2.417 result picture that lives
            // 1.75 (to about 4.167), 4.17 cleanup just after it.
            Invoke("ShowShanDian", 0.125f);
            Invoke("ShowFragmentScale", 0.708f);
            Invoke("ShowFragmetItemContianer", 1.417f);
            Invoke("ShowComposePic", 2.417f);
            Invoke("EndAllCompose", 4.17f);
        }
    }

    void ShowShanDian()
    {
        foreach (BaseItem item in (curContainer as PageItemContainer).Items)
        {
            FragmentOneItemUi fragmentOneitem = item as FragmentOneItemUi;
            fragmentOneitem.effObj.GetComponent<EffLoad>().isQuentent = true;
            fragmentOneitem.effObj.SetActive(true);
        }
    }
    void ShowFragmentScale()
    {
        foreach (BaseItem item in (curContainer as PageItemContainer).Items)
        {
            FragmentOneItemUi fragmentOneitem = item as FragmentOneItemUi;
            // Each copy takes the fragment icon's world position and moves 3 units back on local z
            // to draw over it, then shrinks to 1% and is destroyed after the same 0.708 seconds.
            GameObject newObj = GameObject.Instantiate(fragmentOneitem.iconObj.gameObject) as GameObject;
            newObj.name = "ttttmp";
            newObj.transform.position = fragmentOneitem.iconObj.transform.position;
            Vector3 noScalePos = newObj.transform.localPosition;
            noScalePos.z -= 3f;
            newObj.transform.localPosition = noScalePos;
            iTween.ScaleTo(newObj, iTween.Hash("scale", Vector3.one * 0.01f, "easeType", iTween.EaseType.linear, "time", 0.708f));
            newObj.AddComponent<Destruct>().mfLife = 0.708f;
        }
    }

    void ShowComposePic()
    {
        GameObject newObj = new GameObject();
        newObj.AddComponent<tk2dSprite>();
        newObj.name = "itemobj";
        newObj.layer = LayerMask.NameToLayer("UILayer");
        // Copies the main icon's scale and position, 3 units in front on z, so the composed item
        // appears over the icon.
        newObj.transform.transform.localScale = iconObj.transform.localScale;
        UIUtility.SetHeadSpriteName(newObj.GetComponent<tk2dSprite>(), (uint)mItem.itemId, true);
        newObj.transform.position = iconObj.transform.position;
        Vector3 pos = newObj.transform.localPosition;

        pos.z -= 3f;
        newObj.transform.localPosition = pos;
        newObj.AddComponent<Destruct>().mfLife = 1.75f;
    }

    void EndAllCompose()
    {
        foreach (BaseItem item in (curContainer as PageItemContainer).Items)
        {
            FragmentOneItemUi fragmentOneitem = item as FragmentOneItemUi;
            fragmentOneitem.effObj.SetActive(false);
        }

        effObj2.SetActive(false);
        effObj1.SetActive(true);
        ShowCompose();
    }

    void ShowCompose()
    {
        List<BagItem> icons = new List<BagItem>();
        BagItem item = new BagItem();
        item.id = (uint)mComposeId;
        // Reset here so later compose events stay ignored until the next compose click.
        mComposeId = -1;
        item.ItemConfig = ConfigMgr.Instance.ItemItem.configs[(int)item.id];
        item.num = 1;
        icons.Add(item);
        UiTransmit.msInst.GetAlertUi().ShowIcon(icons.ToArray(), Utility.getMsgContentFromId(100023));
        DobkManager.msInst.isComposed = false;
        // Lets other listeners refresh item counts after the compose.
        Events.msInst.DispatchEvent(enumGameEvent.GE_ITEM_CHANGE);
        boxObj.SetActive(false);
    }

    private void buyStopBattleRes(object param)
    {
        if (isBuyStopBattle)
        {
            Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
            lockItem();
            isBuyStopBattle = false;
        }
    }

    void lockItem()
    {
        // When LockJudge returns true, alert 100031 asks for confirmation first; otherwise
        // lockCallback is called with OK and the request goes out directly.
        if (DobkManager.msInst.LockJudge(mItem.itemId))
            UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100031, new AlertUi.AlertCallback(lockCallback));
        else
            lockCallback(AlertReturnType.OK);
    }

    void lockBtnClick()
    {
        if (mItem != null)
        {
            if (DobkManager.msInst.StopBattleEngough)
                lockItem();
            else
            {
                // With no stop-battle item at hand, the shop price of item 5000004 is found
                // through its LinkId and a purchase is offered; on OK the loading screen is shown
                // and the buy request sent, and buyStopBattleRes continues the lock when
                // GE_BAG_BUY fires.
                BagItem item = new BagItem(5000004u, 0, 1);
                ShopItem shopItem = ShopManager.msInst.ShopItemLibray.GetItemById((int)item.LinkId);
                UiTransmit.msInst.GetAlertUi().Show(AlertType.CANCELANDOK, 100083, (retn) =>
                {
                    if (retn == AlertReturnType.OK)
                    {
                        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
                        isBuyStopBattle = true;
                        BagManager.msInst.RequestBuySpecialItem(EItemSpecialId.StopBattle, 1);
                    }
                }, item.Name, shopItem.GetPriceDesc(0));
            }
        }
        
    }

    void lockCallback(AlertReturnType retnType)
    {
        if (retnType == AlertReturnType.OK)
            DobkManager.msInst.RequestDobk_Lock(mItem.itemId);
    }

    void itemBtnClick()
    {
        if (mItem != null)
        {

            Vector3 outsize = Vector3.zero;

            // The tip anchor size is 56 units scaled by the icon scale, e.g. a scale of 0.5 gives
            // 28 by 28.
            outsize = outsize + new Vector3(56f * iconObj.transform.localScale.x, 56f * iconObj.transform.localScale.y);
            BagItem item = new BagItem((uint)mItem.itemId, 0, 1, 1);
            UiTransmit.msInst.ShowItemTips(iconObj.transform.position, outsize, ETipsShowAlign.Auto, item);
		}		
	}

    void ShowFragmetItemContianer()
    {
        for (int i = 0; i < fragmentItemContainers.Length; i++)
        {
            if (fragmentItemContainers[i] != null)
            {
                // Container i serves a slot count of i + 1, e.g. slotCount 3 shows element 2 and
                // hides the rest; null entries are skipped, and with no match curContainer keeps
                // its old value.
                if (i + 1 == mItem.slotCount)
                {
                    fragmentItemContainers[i].gameObject.SetActive(true);
                    curContainer = fragmentItemContainers[i];
                    fragmentItemContainers[i].SetData(mItem.fragmentOneList.ToArray());
                }
                else
                {
                    fragmentItemContainers[i].gameObject.SetActive(false);
                }
            }
        }
    }

	public void ShowItem(FragmentItem item)
	{
		mItem = item;
		if (mItem != null) 
		{
            Utility.SetUIItemState(lockBtn, mItem.cantLock);
            Utility.SetUIItemState(composeBtn, !mItem.canCompose);
            ShowFragmetItemContianer();
            iconObj.gameObject.SetActive(true);
			nameObj.text = mItem.name;
			BagItem cmpItem = BagManager.msInst.GetItemById((uint)mItem.itemId);
			// The count label is shown only when the bag holds at least one; the sprite's last
			// flag is true in that case and false otherwise.
			if(cmpItem != null && cmpItem.num>0)
			{
				numObj.gameObject.SetActive(true);
				numObj.text = cmpItem.num.ToString();
                UIUtility.SetHeadSpriteName(iconObj, (uint)mItem.itemId, true);
			}
			else
			{
				numObj.gameObject.SetActive(false);
				UIUtility.SetHeadSpriteName(iconObj, (uint)mItem.itemId, false);
			}
			if(mItem.isLock)
			{
				lockObj.gameObject.SetActive(true);
				lockObj.text = mItem.getLockTime;
			}
			else
			{
				lockObj.gameObject.SetActive(false);
			}
		} 
		else 
		{
            // With no item, every container and label is hidden and the name is cleared.
            for (int i = 0; i < fragmentItemContainers.Length; i++)
            {
                if (fragmentItemContainers[i] != null)
                {
                    fragmentItemContainers[i].gameObject.SetActive(false);
                }
            }
            iconObj.gameObject.SetActive(false);
            nameObj.text = string.Empty;
            lockObj.gameObject.SetActive(false);
            numObj.gameObject.SetActive(false);
        }
	}

	void LeftTime()
    {
        // Only locked items need their countdown text refreshed.
        if (mItem != null && mItem.isLock)
        {
            lockObj.text = mItem.getLockTime;
        }
    }
}
