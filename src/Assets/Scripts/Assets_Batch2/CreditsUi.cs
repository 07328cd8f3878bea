/*
 * Credits battle screen. Enabling it subscribes to events and asks CreditsManager for arena.info,
 * and GE_Credits_Get then fills the score labels. Clicking a team's button checks stamina, stores
 * the team and opens the hero-team editor in credits mode. When GE_TEAM_SET reports the attack
 * team saved in that mode, the battle request is sent with the stored team index. Disabling drops
 * every listener this screen added.
 */
using UnityEngine;

// 积分赛界面(UI/Prefab/Credits): 各队积分, 选一队交战(arena.attack)
public class CreditsUi : MonoBehaviour
{
    public tk2dUILabel[] scoreObjs;     // 各队积分
    public tk2dUIItem[] attackBtns;     // 向各队发起交战
    public tk2dUILabel playerScoreObj;  // 玩家最高积分
    public tk2dUILabel arenaScoreObj;   // 全服最高积分
    public tk2dUIItem closeBtn;

    private int mTeam = 0;

    void Start()
    {
        closeBtn.OnClick += OnCloseClick;
        for (int i = 0; i < attackBtns.Length; i++)
        {
            // Copy the loop index so each lambda keeps its own team number instead of the final
            // value of i.
            int team = i;
            attackBtns[i].OnClick += () => OnAttackClick(team);
        }
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Credits_Get, ShowData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, TeamSetRes, this);
        CreditsManager.msInst.RequestInfo();
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void ShowData(object param)
    {
        CreditsNP.Get.ResponseData info = CreditsManager.msInst.Info;
        for (int i = 0; i < scoreObjs.Length; i++)
        {
            // Labels past the number of teams in the reply are hidden together with their attack
            // buttons, and all of them are hidden when score is null. attackBtns must be at least
            // as long as scoreObjs.
            bool has = info.score != null && i < info.score.Length;
            scoreObjs[i].gameObject.SetActive(has);
            attackBtns[i].gameObject.SetActive(has);
            if (has) scoreObjs[i].text = info.score[i].ToString();
        }
        playerScoreObj.text = info.playerscore.ToString();
        arenaScoreObj.text = info.arena.ToString();
    }

    void OnAttackClick(int team)
    {
        // Compares costStamina (2) with the role's current stamina. With 1 stamina the use-or-buy
        // prompt opens and no battle starts.
        if (CreditsManager.msInst.CreditsData.costStamina > RoleManager.msInst.RoleInfo.stamina)
        {
            UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Stamina);
            return;
        }
        mTeam = team;
        PvpResultManager.CurPvpType = PvpType.Credits;
        PvpManager.msInst.CurTeamType = TeamType.Pvp_Attack;
        TeamManager.msInst.GameStateSet = enumGameState.GS_Credits;
        UiTransmit.msInst.ShowHeroTeam(TeamType.Pvp_Attack, -1);
    }

    void TeamSetRes(object param)
    {
        // The game-state check stops team saves made from other screens from starting a credits
        // battle.
        if ((TeamType)param == TeamType.Pvp_Attack && TeamManager.msInst.GameStateSet == enumGameState.GS_Credits)
        {
            PvpManager.msInst.RequestPvp_Credits(mTeam, 0);
        }
    }

    void OnCloseClick()
    {
        State.msInst.PopState();
    }
}
