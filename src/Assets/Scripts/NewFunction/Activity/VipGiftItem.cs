/*
 * Represents the one-time reward for reaching a VIP level. viplevelbonus is read at index level -
 * 1, and a 0 entry marks the reward as taken: isRecv is true for 0. canRecv is false for 0 and
 * also while the role's VIP is below this level. giftList rebuilds from the config's levelbonus
 * entries on each read.
 */
using System.Collections.Generic;

public class VipGiftItem
{
    public int level;
    private List<BagItem> mList;

    public VipVipConfig vipConfig { get { return ConfigMgr.Instance.VipVip.configs[this.level]; } }

    public bool isRecv
    {
        get
        {
            // A null or too-short array counts as not received; Length >= level keeps index level
            // - 1 in range for level 1 and up.
            if (RoleManager.msInst.RoleInfo.viplevelbonus != null && RoleManager.msInst.RoleInfo.viplevelbonus.Length >= this.level)
            {
                return RoleManager.msInst.RoleInfo.viplevelbonus[this.level - 1] == 0;
            }
            return false;
        }
    }
    public bool canRecv
    {
        get
        {
            if (RoleManager.msInst.RoleInfo.viplevelbonus != null && RoleManager.msInst.RoleInfo.viplevelbonus.Length >= this.level && RoleManager.msInst.RoleInfo.viplevelbonus[this.level - 1] == 0)
            {
                return false;
            }
            if (RoleManager.msInst.RoleInfo.vip < this.level)
            {
                return false;
            }
            return true;
        }
    }

    public List<BagItem> giftList
    {
        get
        {
            if (mList == null)
            {
                mList = new List<BagItem>();
            }
            // The shared list is cleared and refilled on every read, and entries with id 0 are
            // skipped.
            mList.Clear();
            foreach (var item in vipConfig.levelbonus)
            {
                if (item.id != 0)
                {
                    BagItem newItem = new BagItem((uint)item.id, 0, 1, item.num, 0);

                    mList.Add(newItem);
                }

            }
            return mList;
        }
    }
}
