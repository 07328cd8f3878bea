/*
 * Tracks enhancement experience against per-level requirements and turns it into a progress-bar
 * fraction for the current level. Init sums the requirements into a cap. AddStrengthExt and
 * RemoveStrengthExt change the running total by an item's mana and recompute progress through
 * UpdateProgressValue, whose level fields the getters read.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseStrengthItemExp
{
    protected float progressValue;
    protected int strengthExt;
    private int levelStrengthExt;
    protected int targetStrengthExt;
    protected int minStrengthValue;
    protected int maxStrengthValue;
    protected List<int> strengthCountList = new List<int>();

    /// <summary>
    /// Copies requirements up to the first zero entry, appending to the existing list and cap; e.g.
    /// {10, 20, 0, 5} gives levels 10 and 20 and a cap of 30.
    /// </summary>
    protected void Init(int[] _exp)
    {
        for (int i = 0; i < _exp.Length; ++i)
        {
            int value = _exp[i];
            if (value == 0)
            {
                break;
            }

            maxStrengthValue += value;
            strengthCountList.Add(value);
        }

        UpdateProgressValue(strengthExt);
    }

    public bool AddStrengthExt(BagItem _bagItem)
    {
        if (null == strengthCountList || strengthCountList.Count <= 0)
        {
            throw new UnityException("enchantCounts 值为空");
        }

        if (GetStrengthFull())
        {
            return false;
        }

        strengthExt += _bagItem.ItemConfig.mana;
        // At the cap the bar is pinned to the last level while levelStrengthExt is left as it was;
        // GetStrengthExt still reports the target because GetStrengthFull is then true.
        if (strengthExt >= maxStrengthValue)
        {
            targetStrengthExt = strengthCountList[strengthCountList.Count - 1];
            progressValue = 1f;
        }
        else
        {
            UpdateProgressValue(strengthExt);
        }

        return true;
    }

    /// <summary>
    /// 移除强化材料
    /// </summary>
    /// <param name="_bagItem"></param>
    /// <returns></returns>
    public bool RemoveStrengthExt(BagItem _bagItem)
    {
        if (null == strengthCountList || strengthCountList.Count <= 0)
        {
            throw new UnityException("enchantCounts 值为空");
        }

        if (strengthExt <= minStrengthValue)
        {
            return false;
        }

        var tempStrengthExt = strengthExt;
        tempStrengthExt -= _bagItem.ItemConfig.mana;
        // An item worth more than the surplus clamps the total to the floor instead of going below
        // it.
        strengthExt = tempStrengthExt <= minStrengthValue ? minStrengthValue : tempStrengthExt;
        UpdateProgressValue(strengthExt);
        return true;
    }

    /// <summary>
    /// Subtracts each requirement in turn, and the first level the remainder fits in becomes
    /// current. With levels {10, 20} and 15 exp: 15-10=5, then 5-20=-15, so 5 of 20 and progress
    /// 0.25. Exactly 10 stops at the first level as 10 of 10, a full bar.
    /// </summary>
    protected void UpdateProgressValue(int _strengthExt)
    {
        for (int i = 0; i < strengthCountList.Count; ++i)
        {
            _strengthExt -= strengthCountList[i];
            if (_strengthExt <= 0)
            {
                levelStrengthExt = (_strengthExt + strengthCountList[i]);
                targetStrengthExt = strengthCountList[i];
                progressValue = (levelStrengthExt == 0 || targetStrengthExt == 0) ? 0f : ((float)levelStrengthExt / (float)targetStrengthExt);
                break;
            }
        }

        // Exp past every level forces a full bar and keeps the previous level and target.
        if (_strengthExt > 0)
        {
            progressValue = 1f;
        }
    }

    /// <summary>
    /// 获得进度条
    /// </summary>
    /// <returns></returns>
    public float GetProgressValue()
    {
        return progressValue;
    }

    public int GetStrengthExt()
    {
        return GetStrengthFull() || levelStrengthExt >= targetStrengthExt ? targetStrengthExt : levelStrengthExt;
    }

    public int GetTargetStrengthExt()
    {
        return targetStrengthExt;
    }

    public bool GetStrengthFull()
    {
        return strengthExt >= maxStrengthValue;
    }

}
