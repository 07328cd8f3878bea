/*
 * Holds the pending tutorial guides as a list kept in ascending `Weight` order, re-sorted on each
 * add. The front item, the lowest weight, is what `GetFirstGuide` reads and `Next` removes, so the
 * list acts as a priority queue. Other methods look guides up by id, trigger UI or first-step
 * identify, or pass step updates down to every guide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialGuideLibrary
{

    private List<TutorialGuide> mGuideItems = new List<TutorialGuide>();

    public void AddGuideItem(TutorialGuide tutorial)
    {
        mGuideItems.Add(tutorial);
        // `List.Sort` is not stable, so guides with equal weight may change relative order on each
        // add.
        mGuideItems.Sort(new TutorialGuideSorter());
    }
    /// <summary>
    /// 提示数量.
    /// </summary>
    /// <returns></returns>
    public int GetGuideCount()
    {
        return mGuideItems.Count;
    }

    public TutorialGuide GetFirstGuide()
    {
        if (mGuideItems.Count > 0)
        {
            return mGuideItems[0];
        }

        return null;
    }

    public TutorialGuide GetGuideByIndex(int index)
    {
        if (index >= 0 && index < mGuideItems.Count)
        {
            return mGuideItems[index];
        }

        return null;
    }

    public TutorialGuide GetGuideById(int tutorialId)
    {
        TutorialGuide guide = null;

        for (int i = 0; i < mGuideItems.Count; ++i)
        {
            // Only the first guide with the id is returned; null if none.
            if (mGuideItems[i].Id == tutorialId)
            {
                guide = mGuideItems[i];
                break;
            }
        }

        return guide;
    }

    public bool ExistGuide(int tutorialId)
    {
        return (null == GetGuideById(tutorialId) ? false : true);
    }

    public TutorialGuide QueryByUi(string ui)
    {
        System.Predicate<TutorialGuide> match = delegate(TutorialGuide item)
        {
            return item.Ui == ui;
        };

        // Returns the first matching guide in weight order, or null.
        return mGuideItems.Find(match);
    }

    public bool RemoveGuideById(int tutorialId)
    {
        TutorialGuide guide = null;

        for (int i = 0; i < mGuideItems.Count; ++i)
        {
            if (mGuideItems[i].Id == tutorialId)
            {
                guide = mGuideItems[i];
                break;
            }
        }

        if (guide != null)
        {
            // Removes just the first guide with the id, even if duplicates were added.
            return mGuideItems.Remove(guide);
        }

        return false;
    }

    public void UpdateTutorialData(string keyStp, Vector3 finger, Vector3 visible, Vector3 visiblePoint)
    {
        // The update reaches every guide and, within each, every step with the identify.
        foreach (TutorialGuide guide in mGuideItems)
        {
            guide.UpdateTutorialData(keyStp, finger, visible, visiblePoint);
        }
    }
    public void UpdateTutorialShowBg(string keyStp, bool showed)
    {
        foreach (TutorialGuide guide in mGuideItems)
        {
            guide.UpdateTutorialShowBg(keyStp, showed);
        }
    }

    public void ClearAll()
    {
        mGuideItems.Clear();
    }

    public List<TutorialGuide> GuideItems
    {
        get
        {
            // Returns the live list; items added through it are not sorted.
            return mGuideItems;
        }
    }

    public bool HaveNext()
    {
        bool have = mGuideItems.Count > 0;
        return have;
    }

    public TutorialGuide Next()
    {
        if (mGuideItems.Count > 0)
        {
            TutorialGuide tg = mGuideItems[0];
            // Pops the lowest-weight guide.
            mGuideItems.RemoveAt(0);
            return tg;
        }
        return null;
    }

    /// <summary>
    /// 当前.
    /// </summary>
    /// <returns></returns>
    public TutorialGuide GetGuideFromFrist(string keyStp)
    {
        foreach (TutorialGuide guide in mGuideItems)
        {
            // Compares against the guide's configured first step id, not its current step; guides
            // whose step id is missing from the step table are skipped.
            if (ConfigMgr.Instance.TutorialStep.configs.ContainsKey(guide.GuideConfig.step) 
                && ConfigMgr.Instance.TutorialStep.configs[guide.GuideConfig.step].identify == keyStp)
            {
                return guide;
            }
        }

        return null;
    }
}

public class TutorialGuideSorter : IComparer<TutorialGuide>{

     /// <summary>
     /// Orders by ascending `Weight`; equal weights compare as 0.
     /// </summary>
     public int Compare(TutorialGuide guide1, TutorialGuide guide2)
    {
        if (guide1.Weight > guide2.Weight)
        {
            return 1;
        }
        else if (guide1.Weight < guide2.Weight)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

}
