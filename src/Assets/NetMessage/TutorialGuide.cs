/*
 * Drives one tutorial guide through its steps, built from the configuration tables for a given
 * guide id. The constructor collects every step configuration whose guide id matches, and
 * `NextStep` then walks them by following each step's `next` id. `mNowStep` is both a list index
 * and a state flag: -1 means not started and -2 means a step id was requested by `SetNowStep` but
 * no step points to it. `SetNowStep`, `HaveNextStep` and `NextStep` share this state, so a caller
 * checks `HaveNextStep` before calling `NextStep`.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 新手引导相关.
/// </summary>
public class TutorialGuide
{
    private TutorialGuideConfig mGuideConfig;//引导声明.
    //界面提示位置.
    public TutorialDirection fingerDirection = TutorialDirection.Up;
    /// <summary>
    /// Screen size is read when the guide is constructed; `visiblePoint` starts at twice the screen
    /// width, past the right edge.
    /// </summary>
    public Vector3 fingerPoint = new Vector3(Screen.width, Screen.height, 0);
    public Vector3 visiblePoint = new Vector3(Screen.width * 2, 0, 0);
    public Vector3 visibleSize = Vector3.zero;
    public bool isShowBg = true;

    private List<TutorialStep> mTutorialSteps = new List<TutorialStep>();
    /// <summary>
    /// Index into `mTutorialSteps`, or -1 (not started) or -2 (jump pending to the step id in
    /// `nowStepSeted`).
    /// </summary>
    private int mNowStep = -1;

    /// <summary>
    /// Step id passed to `SetNowStep`, or -1 if none was set.
    /// </summary>
    private int nowStepSeted = -1;

    public TutorialGuide(int tutorialId)
    {
        Dictionary<int, TutorialGuideConfig> configs = ConfigMgr.Instance.TutorialGuide.configs;
        // An unknown id leaves `mGuideConfig` null and the step list empty.
        if (configs.ContainsKey(tutorialId))
        {
            mGuideConfig = configs[tutorialId];
            if (mGuideConfig.step > 0)
            {
                mTutorialSteps.Clear();

                Dictionary<int, TutorialStepConfig> stepConfigs = ConfigMgr.Instance.TutorialStep.configs;
                // Steps are added in the dictionary's enumeration order, so index 0, the entry
                // point used by `NextStep`, is whichever match comes first there.
                foreach (TutorialStepConfig stepConfig in stepConfigs.Values)
                {
                    if (stepConfig.guideid == tutorialId)
                    {
                        TutorialStep tutorialStep = new TutorialStep(stepConfig.id);
                        mTutorialSteps.Add(tutorialStep);
                    }
                }
            }
        }
    }

    public void ClearAll()
    {
        mNowStep = -1;
    }
    /// <summary>
    /// 重置当前步骤.
    /// </summary>
    public void RestNowStep()
    {
        mNowStep = -1;
    }

    /// <summary>
    /// 是否有下一步.
    /// </summary>
    /// <returns></returns>
    public bool HaveNextStep()
    {
        // Short-circuit order keeps the list from being indexed with -1 or -2; a `next` of 0 marks
        // the last step.
        if (mNowStep == -1 || (mNowStep == -2 && nowStepSeted != -1) || mTutorialSteps[mNowStep].mStepConfig.next != 0)
        {
            return true;
        }

        return false;
    }

    public TutorialStep NextStep()
    {
        // From the not-started state the first collected step is returned.
        if (mNowStep == -1)
        {
            mNowStep++;
            return mTutorialSteps[mNowStep];
        }
        else if (mNowStep == -2)
        {
            if (nowStepSeted != -1)
            {
                // Looks the requested id up directly, as no step has it as its `next`.
                for (int i = 0; i < mTutorialSteps.Count; i++)
                {
                    if (mTutorialSteps[i].mStepConfig.id == nowStepSeted)
                    {
                        mNowStep = i;
                        return mTutorialSteps[mNowStep];
                    }
                }
            }
        }

        if (mTutorialSteps[mNowStep].mStepConfig.next != 0)
        {
            // Linear search for the step whose id equals the current step's `next`. For example,
            // if the current step has next = 1003, the step with id 1003 becomes current; if no
            // step has that id, null is returned and the index is unchanged.
            for (int i = 0; i < mTutorialSteps.Count; i++)
            {
                if (mTutorialSteps[i].mStepConfig.id == mTutorialSteps[mNowStep].mStepConfig.next)
                {
                    mNowStep = i;
                    return mTutorialSteps[mNowStep];
                }
            }
        }

        return null;
    }

    public int NowStep()
    {
        return mNowStep;
    }

    public TutorialStep NowTutorialStep()
    {
        if (mNowStep >= 0 && mNowStep < mTutorialSteps.Count)
        {
            return mTutorialSteps[mNowStep];
        }

        return null;
    }

    /// <summary>
    /// Returns the first step at or after `start` whose `Identify` equals `keyStp`, or null when
    /// `start` is out of range or nothing matches.
    /// </summary>
    public TutorialStep QueryByIdentify(string keyStp, int start)
    {
        if (start >= 0 && start < mTutorialSteps.Count)
        {
            for (int i = start; i < mTutorialSteps.Count; i++)
            {
                if (mTutorialSteps[i].Identify == keyStp)
                {
                    return mTutorialSteps[i];
                }
            }
        }

        return null;
    }

    public void UpdateTutorialData(string keyStp, Vector3 finger, Vector3 visible, Vector3 visiblePoint)
    {
        // Every step with a matching `Identify` is updated, not only the first.
        foreach (TutorialStep step in mTutorialSteps)
        {
            if (step.Identify == keyStp)
            {
                step.fingerPoint = finger;
                step.visibleSize = visible;
                step.visiblePoint = visiblePoint;
            }
        }
    }
    public void UpdateTutorialShowBg(string keyStp, bool showed)
    {
        foreach (TutorialStep step in mTutorialSteps)
        {
            if (step.Identify == keyStp)
            {
                step.IsShowBg = showed;
            }
        }
    }
    public void UpdateTutorialMsg(string keyStp, string msg)
    {
        foreach (TutorialStep step in mTutorialSteps)
        {
            if (step.Identify == keyStp)
            {
                step.Msg = msg;
            }
        }
    }

    /// <summary>
    /// 新手引导ID.
    /// </summary>
    public int Id
    {
        get
        {
            return mGuideConfig.id;
        }
    }

    /// <summary>
    /// 最大触发次数.
    /// </summary>
    public int MaxNum
    {
        get
        {
            return mGuideConfig.total;
        }
    }

    /// <summary>
    /// 触发条件.
    /// </summary>
    public TutorialCondition Condition
    {
        get
        {
            // Casts the raw configured number to the enum without checking that it is defined.
            return (TutorialCondition)mGuideConfig.condition_id;
        }
    }
    /// <summary>
    /// 触发条件参数.
    /// </summary>
    public int ConditionParam
    {
        get
        {
            return mGuideConfig.condition_param;
        }
    }
    /// <summary>
    /// 触发界面.
    /// </summary>
    public string Ui
    {
        get
        {
            return mGuideConfig.ui;
        }
    }
    public int Weight
    {
        get
        {
            return mGuideConfig.weight;
        }
    }
    public TutorialGuideConfig GuideConfig
    {
        get
        {
            return mGuideConfig;
        }
    }

    /// <summary>
    /// Positions on the step whose `next` is `step`, so the following `NextStep` returns the step
    /// with that id. For example, if index 2 has next = 1003, `SetNowStep(1003)` sets `mNowStep` to
    /// 2. If no step points to it, the index becomes -2 and `NextStep` searches for the id
    /// directly.
    /// </summary>
    public void SetNowStep(int step)
    {
        nowStepSeted = step;
        for (int i = 0; i < mTutorialSteps.Count; i++)
        {
            if (mTutorialSteps[i].mStepConfig.next == step)
            {
                mNowStep = i;
                return;
            }
        }
        mNowStep = -2;
    }
}
