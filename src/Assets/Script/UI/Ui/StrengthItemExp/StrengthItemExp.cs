/*
 * Previews enhancement experience added on top of a committed amount. Init takes the committed exp
 * and cumulative per-star thresholds and derives per-star increments. AddStrengthExt and
 * RemoveStrengthExt only adjust a pending total and its overflow past the last threshold.
 * UpdateStrengthExt maps committed exp plus a given amount to a star level and the exp within it.
 * UpdateStrength folds the pending total into the committed amount, while Reset discards it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrengthItemExp
{
    private int strengthExt;
    private int addStrengthExt;
    private int targetStrengthExt;
    private int minStrengthValue;
    private int maxStrengthValue;
    private int strengthLevel;
    private int differenceValue;
    //每个星的经验值
    private List<int> strengthExpList = new List<int>();
    //每次提升的经验值
    private List<int> strengthCountList = new List<int>();

    public void Init(int _expValue, int[] _expList)
    {
        if (_expList == null)
        {
            Debug.LogError("_expList value null");
            return;
        }

        strengthExpList.Clear();
        strengthCountList.Clear();

        addStrengthExt = 0;
        differenceValue = 0;

        strengthExt = _expValue;
        minStrengthValue = _expValue;

        // The first threshold is always kept and is also the first increment. Later entries stop
        // at the first zero; e.g. {10, 30, 60} gives increments {10, 20, 30} and a cap of 60.
        int tempExpValue = _expList[0];
        maxStrengthValue = tempExpValue;

        strengthExpList.Add(tempExpValue);
        strengthCountList.Add(tempExpValue);

        for (int i = 1; i < _expList.Length; ++i)
        {
            int value = _expList[i];
            if (value == 0)
            {
                break;
            }
            maxStrengthValue = value;
            strengthExpList.Add(value);
            strengthCountList.Add(value - tempExpValue);
            tempExpValue = value;
        }

        UpdateStrengthExt(0);
    }

    public bool AddStrengthExt(int _strengthExtValue)
    {
        if (null == strengthCountList || strengthCountList.Count <= 0)
        {
            throw new UnityException("enchantCounts 值为空");
        }

        if (GetStrengthFull())
        {
            return false;
        }

        addStrengthExt += _strengthExtValue;

        // differenceValue holds how far the pending total overshoots the cap, so GetAddStrengthExt
        // reports only usable exp: committed 50, cap 60, adding 15 leaves 15 pending, overflow 5,
        // usable 10.
        if (addStrengthExt + minStrengthValue >= maxStrengthValue)
        {
            differenceValue = (addStrengthExt + minStrengthValue - maxStrengthValue);
        }

        return true;
    }

    /// <summary>
    /// 移除强化材料
    /// </summary>
    /// <param name="_strengthExtValue"></param>
    /// <returns></returns>
    public bool RemoveStrengthExt(int _strengthExtValue)
    {
        if (null == strengthCountList || strengthCountList.Count <= 0)
        {
            throw new UnityException("enchantCounts 值为空");
        }

        if (addStrengthExt <= 0)
        {
            return false;
        }

        addStrengthExt -= _strengthExtValue;

        // Overflow is cleared only once the total falls back under the cap.
        if (addStrengthExt + minStrengthValue < maxStrengthValue)
        {
            differenceValue = 0;
        }

        return true;
    }

    public void UpdateStrengthExt(int _strengthExt = 0)
    {
        if (null == strengthExpList || strengthExpList.Count == 0)
        {
            Debug.LogError("strengthExpList value null");
            return;
        }

        if (_strengthExt < 0)
        {
            Debug.LogError("_strengthExt value < 0");
            return;
        }

        // The level is the index of the first threshold still above the total. With thresholds
        // {10, 30, 60} and a total of 25, index 1 is chosen, giving exp 20 - (30 - 25) = 15 of
        // target 20. A total of 60 or more gives level 3, with exp and target both equal to the
        // last increment, 30.
        var tempStrengthValue = minStrengthValue + _strengthExt;
        if (tempStrengthValue >= strengthExpList[strengthExpList.Count - 1])
        {
            strengthLevel = strengthExpList.Count;
            strengthExt = targetStrengthExt = strengthCountList[strengthCountList.Count - 1];
            return;
        }

        for (int i = 0; i < strengthExpList.Count; ++i)
        {
            //经验判断
            if (tempStrengthValue < strengthExpList[i])
            {
                strengthLevel = i;
                strengthExt = strengthCountList[i] - (strengthExpList[i] - tempStrengthValue);
                targetStrengthExt = strengthCountList[i];
                break;
            }
        }
    }

    public int GetStrengthExt()
    {
        // Caps the reported exp at the current target so the displayed count never exceeds the
        // bar's maximum.
        return strengthExt >= targetStrengthExt ? targetStrengthExt : strengthExt;
    }

    public int GetTargetStrengthExt()
    {
        return targetStrengthExt;
    }

    public int GetMinStrengthValue()
    {
        return minStrengthValue;
    }

    public int GetMaxStrengthValue()
    {
        return maxStrengthValue;
    }

    public bool GetStrengthFull()
    {
        return (addStrengthExt + minStrengthValue) >= maxStrengthValue;
    }

    public int GetAddStrengthExt()
    {
        return addStrengthExt - differenceValue;
    }

    public int GetStrengthLevel()
    {
        return strengthLevel;
    }

    public void UpdateStrength()
    {
        // Commits the whole pending total, overflow included, and clears it. Until
        // UpdateStrengthExt runs again, strengthExt holds the cumulative value rather than the exp
        // within the level.
        minStrengthValue += addStrengthExt;
        strengthExt = minStrengthValue;
        addStrengthExt = 0;
        differenceValue = 0;
    }

    public void Reset()
    {
        differenceValue = 0;
        addStrengthExt = 0;
        strengthExt = minStrengthValue;
    }
}
