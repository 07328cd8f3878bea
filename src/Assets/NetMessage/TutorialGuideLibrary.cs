using UnityEngine;
using System.Collections.Generic;

public class TutorialHistoryLibrary
{
    private List<RoleNP.Guide> mGuideItems = new List<RoleNP.Guide>();
    private List<int> finlist = new List<int>();
    private List<RoleNP.Guide> guideslist = new List<RoleNP.Guide>();
    public void SetData(RoleNP.GuideData guides)
    {
        if (TutorialManager.msInst.mGuidesTmp == null)
        {
            mGuideItems.Clear();
            if (guides != null && guides != null)
            {
                if (guides.fin != null)
                {
                    foreach (int inx in guides.fin)
                    {
                        RoleNP.Guide guid = new RoleNP.Guide();
                        guid.id = inx;
                        guid.finish = 1;
                        mGuideItems.Add(guid);
                    }
                }
                if (guides.guide != null)
                {
                    foreach (RoleNP.Guide guid in guides.guide)
                    {
                        mGuideItems.Add(guid);
                    }
                }
            }
            bool has5 = false;
            foreach (RoleNP.Guide guid in mGuideItems)
            {
                if (guid.id == 5)
                {
                    has5 = true;
                    Utility.LogWarning(">>>>>>>>>>>>>> curstep" + guid.curstep + " " + guid.finish);
                }
            }
            if (!has5)
            {
                Utility.LogWarning(">>>>>>>>>>>>>>>>>>is no Has 5");
            }
        } else {
            Utility.LogWarning(">>>>>>>>>>>>>>>>>>Guide Null");
        }
    }

    public RoleNP.GuideData SetCurFinishStep(int step, bool isFinished, bool isSkip)
    {
        int guideId = getGuideId(step);
        bool finded = false;
        foreach (RoleNP.Guide guid in mGuideItems)
        {
            if (guid.id == guideId)
            {
                finded = true;
                guid.curstep = step;
                guid.finish = isFinished ? 1 : 0;
				guid.skip = isSkip ? 1 : 0;
                break;
            }
        }

        if (!finded)
        {
            RoleNP.Guide guid = new RoleNP.Guide();
            guid.id = guideId;
            guid.curstep = step;
            guid.finish = isFinished ? 1 : 0;
			guid.skip = isSkip ? 1 : 0;
            mGuideItems.Add(guid);
        }

        finlist.Clear();
        guideslist.Clear();
        foreach (RoleNP.Guide guid in mGuideItems)
        {
            if (guid.finish == 1)
            {
                finlist.Add(guid.id);
            }
            else
            {
                guideslist.Add(guid);
            }
        }
        return new RoleNP.GuideData()
        {
            fin = finlist.ToArray(),
            guide = guideslist.ToArray()
        };
    }

    public bool isFinished(int guideId)
    {
        foreach (RoleNP.Guide guid in mGuideItems)
        {
			if (guid.skip == 1) return true;

            if (guid.id == guideId)
            {
                return guid.finish == 1;
            }
        }

        return false;
    }

    private int getGuideId(int step)
    {
        return ConfigMgr.Instance.TutorialStep.configs[step].guideid;
    }

    public bool isFinishStep(int step)
    {
        int guideId = getGuideId(step);
        foreach (RoleNP.Guide guid in mGuideItems)
        {
            if (guid.id == guideId)
            {
                if (step <= guid.curstep)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
}
