/// <summary>
/// 主角Ui的指引
/// </summary>
public static partial class BagTeamUITutorialEx
{
    /// <summary>
    /// Tutorial step state shared by every BagTeamUI, reset by Enter.
    /// </summary>
    static int heroSelIndex = 0;
    static bool isAdd = false;

    /// <summary>
    /// 控制教学推进
    /// </summary>
    static bool canNext = true;

    static string tmp = "bagteamuiitemclick";

    #region 引导条件

    public static void ClearTutorialData(this BagTeamUI bagTeamUi)
    {

    }

    public static void Enter(this BagTeamUI ui)
    {
        heroSelIndex = 0;
        isAdd = false;

        // The guide is only offered when the card library holds at least three items; with fewer,
        // Enter leaves the tutorial condition untouched.
        int n = BagManager.msInst.CardLibrary.BagItems.Count;
        if (n >= 3)
        {
            // Marks the embattle condition as met for the bagteam guide before asking whether that
            // guide exists.
            TutorialManager.msInst.SetMeetCondition( TutorialCondition.HeroEmbattle , "bagteam", true);
            if (TutorialManager.msInst.HaveTutorialGuild("bagteam"))
            {
                TutorialManager.msInst.StartFirstTutorialGuide(true);   //触发引导教学

                UpdateTutorialData(ui);
            }

        }
    }

    public static void Exit(this BagTeamUI ui)
    {
        TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.HeroEmbattle, "bagteam", true);   //如果是从前一个团队教学那么没有退出消息
        UpdateTutorialData(ui);

        Utility.Log(">>>>>>>>>>>>>>>>>>>>BagTeamUi Exit");

        // When no tutorial is running after the condition is cleared, the tutorial overlay is told
        // to show no item.
        if (!TutorialManager.msInst.HaveTriggeredTutorial())
        {
            TutorialUi tutorialUi = UiTransmit.msInst.GetTutorialTran().GetComponent<TutorialUi>();
            tutorialUi.ShowItem(null);
        }
    }

    #endregion
}
