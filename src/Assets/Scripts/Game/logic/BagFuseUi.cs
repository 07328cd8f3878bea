/*
 * Fuse confirmation panel. SetData looks up the fragment's ItemFuse config and shows the result
 * item, the owned and needed counts, and the gold price. The fuse button checks the count and then
 * the gold before sending the request, and GE_Storage_Fuse closes the panel.
 */
using UnityEngine;

//合成: 碎片 num 个 + 金币 money 合成 item
public class BagFuseUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUILabel numObj;
    public tk2dUILabel priceObj;
    public tk2dUIItem fuseBtn;
    public tk2dUIItem closeBtn;
    BagItem mItem;
    ItemFuseConfig mConfig;

    void Start()
    {
        fuseBtn.OnClick += fuseBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Storage_Fuse, FuseRes, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void FuseRes(object param)
    {
        gameObject.SetActive(false);
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void fuseBtnClick()
    {
        // The count is checked before gold, so with too few fragments this message shows even if
        // gold is also short.
        if (mItem.num < mConfig.num)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100080, null, mItem.Name);
            return;
        }
        if (BagManager.msInst.GetMoneyNum() < mConfig.money)
        {
            UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
            return;
        }
        BagManager.msInst.RequestStorage_Fuse((int)mItem.id);
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        // Indexer lookup: it throws KeyNotFoundException when the id has no fuse config.
        mConfig = ConfigMgr.Instance.ItemFuse.configs[(int)item.id];
        infoUi.SetData(BagManager.msInst.GetItemById((uint)mConfig.item));
        // Owning 3 of 5 gives "[D95E51]3[-]/5", which tints only the owned count. Owning 5 of 5
        // gives "5/5".
        numObj.text = (item.num >= mConfig.num ? item.num.ToString() : "[D95E51]" + item.num + "[-]") + "/" + mConfig.num;
        priceObj.text = mConfig.money.ToString();
    }
}
