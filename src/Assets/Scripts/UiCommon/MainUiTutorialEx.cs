/*
 * Extension methods on MainUi that drive the non-forced main-city tutorials through
 * TutorialManager. The Set methods mark conditions as met (Level, MiniLevel and LevelAndVip2 for
 * the "main" key, MiniLevel alone for "mainexpand"), start the first guide when that key has one,
 * and advance the tutorial data. The Clear methods mark the same conditions unmet, then either
 * clear the tutorial overlay or advance the tutorials still triggered. ScrollContent can finish
 * the Treasure_Main step and then advances whichever switch or activity step is current.
 */
using UnityEngine;

public static partial class MainUiTutorialEx
{

    # region 主界面引导相关

    //移除当前主城功能引导
    private static string tmp = "mainuituorialex";
    /// <summary>
    /// Conditions are changed before HaveTriggeredTutorial is checked; when nothing is triggered
    /// the tutorial UI is given a null item, and otherwise UpdateTutorialData advances what
    /// remains.
    /// </summary>
    public static void ClearMainNotForceData(this MainUi mainUi)
    {
        // 提前设置进入主城不能引导的条件
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.Level, "main", false);
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.MiniLevel, "main", false);
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.LevelAndVip2, "main", false);

        if (!TutorialManager.msInst.HaveTriggeredTutorial())
        {
            //如果触发库里没有功能引导，设置没有功能引导动作
            TutorialUi tuUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tuUi.ShowItem(null);
        }
        else
        {
            UpdateTutorialData(mainUi);
        }
    }

    //设置主城功能引导
    public static void SetMainNotForceData(this MainUi mainUi)
    {
        //1、提前设置主城功能引导条件
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.Level, "main", false);
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.MiniLevel, "main", false);
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.LevelAndVip2, "main", false);
        
        // Starts a guide only when the "main" key has one, so entering the city without matching
        // tutorials changes nothing beyond the conditions.
        if(TutorialManager.msInst.HaveTutorialGuild("main"))
        {
            //2、开始第一个功能引导
            TutorialManager.msInst.StartFirstTutorialGuide(true);

            //3、更新引导数据 推动引导到下一个
            UpdateTutorialData(mainUi);
        }
    }
    #endregion

    #region 扩展按钮引导
    public static void SetMainExpandNotForceData(this MainUi mainUi)
    {
        // 提前设置进入主城引导的条件
        TutorialManager.msInst.SetMeetCondition(TutorialCondition.MiniLevel, "mainexpand", false);

        if (TutorialManager.msInst.HaveTutorialGuild("mainexpand"))
        {
            //2、开始第一个功能引导
            TutorialManager.msInst.StartFirstTutorialGuide(true);

            // When the LevelGift_Main guide is also the first triggered guide, RestNowStep is
            // called on it before the tutorial data is updated.
            TutorialGuide guide = TutorialManager.msInst.TriggeredLibrary.GetGuideFromFrist("LevelGift_Main");
            if (guide!=null && guide == TutorialManager.msInst.TriggeredLibrary.GetFirstGuide())
            {
                guide.RestNowStep();
            }
            //3、更新引导数据 推动引导到下一个
            UpdateTutorialData(mainUi);
        }
    }

    public static void ClearMainExpandNotForceData(this MainUi mainUi)
    {
        // 提前设置进入主城不能引导的条件
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.MiniLevel, "mainexpand", false);

        if (!TutorialManager.msInst.HaveTriggeredTutorial())
        {
            //如果触发库里没有功能引导，设置没有功能引导动作
            TutorialUi tuUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tuUi.ShowItem(null);
        }
        else
        {
            UpdateTutorialData(mainUi);
        }
    }


    /// <summary>
    /// 滚动内容区域
    /// </summary>
    /// <param name="ui"></param>
    public static void ScrollContent(this MainUi ui)
    {
        // A scroll value other than 1 routes through OnUIItemClick1 first; both handlers receive a
        // null object.
        if (ui.sclContent.Value != 1f)
        {// 切换控件没有点过
            OnUIItemClick1(ui, null);
        }
        OnUIItemClick(ui, null);
    }

    /// <summary>
    /// 监听开始滚动
    /// </summary>
    /// <param name="ui"></param>
    /// <param name="obj"></param>
    private static void OnUIItemClick1(this MainUi ui, object obj)
    {
        if (TutorialManager.msInst.isCurTutorialStep("Treasure_Main"))
        {
            // Removes the listeners registered with the tmp string as owner before the step is
            // finished.
            Events.msInst.RemoveEventListener(tmp);
            TutorialStep segStep = TutorialManager.msInst.QueryByKeyStep("Treasure_Main");
            // Marks the Treasure_Main step finished by its config id, then advances the data and
            // shows the new current step.
            TutorialManager.msInst.SetFinishStep(segStep.mStepConfig.id, true, false, true);

            //更新触发库 推动引导到下一个
            UpdateTutorialData(ui);

            //更新ui显示 显示当前引导
            TutorialUi tuUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tuUi.ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }

    /// <summary>
    /// 监听被点击
    /// </summary>
    /// <param name="ui"></param>
    /// <param name="obj"></param>
    private static void OnUIItemClick(this MainUi ui, object obj)
    {
        // obj is null when this is called from ScrollContent, so uiItem is null on that path.
        tk2dUIItem uiItem = obj as tk2dUIItem;
        // Each activity step is paired with ui.btnActivity and each main step with the menu's
        // switch item, and every check runs in turn rather than as an else-if chain.
        if (TutorialManager.msInst.isCurTutorialStep("LevelGift2_Activity"))
        {
            OnUIItemClickOne(ui, uiItem, ui.btnActivity, "LevelGift2_Activity");
        }

        if (TutorialManager.msInst.isCurTutorialStep("LevelGift2_Main"))
        {
            OnUIItemClickOne(ui, uiItem, ui.menuUi.switchUiItem, "LevelGift2_Main");
        }

        #region 任务引导
        if (TutorialManager.msInst.isCurTutorialStep("Task_Activity"))
        {
            OnUIItemClickOne(ui, uiItem, ui.btnActivity, "Task_Activity");
        }

        if (TutorialManager.msInst.isCurTutorialStep("Task_Main"))
        {
            OnUIItemClickOne(ui, uiItem, ui.menuUi.switchUiItem, "Task_Main");
        }

        if (TutorialManager.msInst.isCurTutorialStep("Task2_Activity"))
        {
            OnUIItemClickOne(ui, uiItem, ui.btnActivity, "Task2_Activity");
        }

        if (TutorialManager.msInst.isCurTutorialStep("Task2_Main"))
        {
            OnUIItemClickOne(ui, uiItem, ui.menuUi.switchUiItem, "Task2_Main");
        }
        #endregion

        #region 等级礼包
        if (TutorialManager.msInst.isCurTutorialStep("LevelGift_Activity"))
        {
            OnUIItemClickOne(ui, uiItem, ui.btnActivity, "LevelGift_Activity");
        }

        if (TutorialManager.msInst.isCurTutorialStep("LevelGift_Main"))
        {
            OnUIItemClickOne(ui, uiItem, ui.menuUi.switchUiItem, "LevelGift_Main");
        }
        #endregion

        #region 悬赏
        // Thief_Main has only a main-menu step, paired with the switch item.
        if (TutorialManager.msInst.isCurTutorialStep("Thief_Main"))
        {
            OnUIItemClickOne(ui, uiItem, ui.menuUi.switchUiItem, "Thief_Main");
        }
        #endregion
    }

    #endregion
}
