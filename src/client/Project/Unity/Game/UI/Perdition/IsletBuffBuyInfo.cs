/*
 * Pairs a buff ID with a purchase count and that ID's IsletBuff config row, fetched once in the
 * constructor. Shop cells read Num and BuffConfig to decide whether a hold-once buff is already
 * owned.
 */
using UnityEngine;

public class IsletBuffBuyInfo
{
    private int id;
    private int num;
    private IsletBuffConfig isletBuffConfig;

    public IsletBuffBuyInfo(int _id, int _num)
    {
        id = _id;
        num = _num;
        if (!ConfigMgr.Instance.IsletBuff.configs.ContainsKey(id))
        {
            return;
        }
        isletBuffConfig = ConfigMgr.Instance.IsletBuff.configs[id];
    }

    public void AddNum()
    {
        num += 1;
    }

    public void UpdateNum()
    {
        // Buffs whose single value is 0 keep their count; any other value resets it to zero.
        if (isletBuffConfig.single == 0)
        {
            return;
        }
        num = 0;
    }

    public int ID
    {
        get
        {
            return id;
        }
    }

    public int Num
    {
        get
        {
            return num;
        }
        set
        {
            num = value;
        }
    }

    public IsletBuffConfig BuffConfig
    {
        get
        {
            return isletBuffConfig;
        }
    }
}
