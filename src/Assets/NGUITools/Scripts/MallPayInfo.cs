/*
 * Shows the player's VIP level and progress toward the next level, computed from the IngotSum
 * special item against the next level's point threshold. On each item-change event it compares the
 * level cached at the previous refresh with the current one, shows a level-up alert when they
 * differ, and then refreshes.
 */
using UnityEngine;

public class MallPayInfo : MonoBehaviour
{
    public tk2dTextMesh curVipObj;
    public tk2dUILabel progressValueObj;
    public tk2dUIProgressBar progressObj;
    public tk2dTextMesh nextVipObj;
    public tk2dUILabel needGemObj;
    public GameObject maxVipObj;
    private GameObject foreObj;

    public static bool isClickBuy = false;

    /// <summary>
    /// Static, so the last seen level is shared by all instances and kept across disabling; it
    /// holds -1 until the first UpdateData.
    /// </summary>
    private static int mLastVip = -1;

    void OnEnable()
    {
        UpdateData();
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, updateItemData);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void updateItemData(object param)
    {
        if (mLastVip != mVip)
        {
            // Looks up the new level's description at config key mVip - 1.
            UiTransmit.msInst.GetAlertUi().ShowVipLevelUp(ConfigMgr.Instance.VipVip.configs[mVip - 1].describe, mVip);
        }
        UpdateData();
    }

    private int mVip
    {
        get { return RoleManager.msInst.RoleInfo.vip; }
    }

    private void UpdateData()
    {
        mLastVip = mVip;
        if (mVip > 0)
        {
            this.curVipObj.gameObject.SetActive(true);
            this.curVipObj.text = mVip.ToString();
        }
        else
        {
            this.curVipObj.gameObject.SetActive(false);
        }

        if (ConfigMgr.Instance.VipVip.configs.ContainsKey(mVip + 1))// Vip_vip 从0级起
        {
            if (maxVipObj != null)
            {
                maxVipObj.SetActive(false);
            }

            nextVipObj.text = (mVip + 1).ToString();
            BagItem data = BagManager.msInst.GetSpcialItemById(EItemSpecialId.IngotSum);
            // Example: with 30 ingot-sum units and a next-level point of 100, the bar is 0.3, the
            // label reads 300/1000 and the remaining need is 700; displayed numbers are scaled by
            // ten.
            progressObj.Value = (1f * data.num) / (ConfigMgr.Instance.VipVip.configs[mVip + 1].point);
            progressValueObj.text = (data.num * 10) + "/" + (ConfigMgr.Instance.VipVip.configs[mVip + 1].point*10);
            needGemObj.text = (ConfigMgr.Instance.VipVip.configs[mVip + 1].point * 10 - data.num * 10).ToString();
        }
        else
        {
            if (maxVipObj != null)
            {
                maxVipObj.SetActive(true);
            }
            this.nextVipObj.gameObject.SetActive(false);
            BagItem data = BagManager.msInst.GetSpcialItemById(EItemSpecialId.IngotSum);
            progressObj.Value = 1.0f;
            progressValueObj.text ="MAX";
        }
    }
}
