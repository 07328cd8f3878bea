/*
 * Team screen container that shows either the bag-team panel or the pass-condition panel, never
 * both. SetTeamInfo chooses which one: a cond of -1 opens the team panel for the given team type,
 * and any other value opens the pass-condition panel. Listeners and the tutorial mask are added on
 * enable and removed on disable. Closing hides both panels and this object, and pops the state if
 * GS_TEAM is current.
 */
using UnityEngine;

public class TeamMainUI : MonoBehaviour {

    public BagTeamUI bagTeam;
    public PassConditionUI passCondition;

    private int cond;
    private TeamType teamType;

    private void OnEnable() {
        
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_CLOSE, CloseTeamRes, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSetWin, this);
        // This mask dispatch is paired with the DisMask dispatch in OnDisable.
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.TeamSet);
    }

    private void OnDisable() {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.TeamSet);
        Events.msInst.RemoveEventListener(this);
    }

    public void SetTeamInfo(TeamType _teamType, int _cond = -1)
    {
        cond = _cond;
        teamType = _teamType;
        // -1, the default, means there is no pass condition to show.
        if (_cond != -1) {
            OnOpenPassCondition();
        } else {
            OnOpenTeam();
        }
    }

    private void OnOpenTeam()
    {
        SetOpenTeam(true);
        if (!bagTeam) {
            Debug.LogError("bagTeam value null");
            return;
        }
        bagTeam.SetTeamType(teamType);
    }

    private void OnOpenPassCondition()
    {
        if (cond != -1) {
            SetOpenTeam(false);
            if (!passCondition) {
                Debug.LogError("passCondition value null");
                return;
            }
            passCondition.SetCond(cond);
        } else {
            CloseTeam();
        }        
    }

    /// <summary>
    /// Keeps the two panels mutually exclusive by always setting them to opposite values.
    /// </summary>
    private void SetOpenTeam(bool _value)
    {
        SetBagTeam(_value);
        SetPassCondition(!_value);
    }

    private void SetBagTeam(bool _value)
    {
        if (!bagTeam) {
            Debug.LogError("bagTeam value null");
            return;
        }
        bagTeam.gameObject.SetActive(_value);
    }

    private void SetPassCondition(bool _value)
    {
        if (!passCondition) {
            Debug.LogError("passCondition value null");
            return;
        }
        passCondition.gameObject.SetActive(_value); 
    }

    private void CloseTeamRes(object param)
    {
        CloseTeam();
    }

    private void OnTeamSetWin(object msg)
    {
        // The payload is unboxed as int before the cast to TeamType.
        TeamType _teamType = (TeamType)(int)msg;
        // Only the defense and ore team types close the screen here; other team types leave it
        // open.
        if (_teamType == TeamType.Pvp_Defense || _teamType == TeamType.Ore_One
            || _teamType == TeamType.Ore_Two || _teamType == TeamType.Ore_Three) {
            CloseTeam();
        }
    }

    private void CloseTeam()
    {
        SetBagTeam(false);
        SetPassCondition(false);
        this.gameObject.SetActive(false);
        if (State.msInst.GetGameState() == enumGameState.GS_TEAM) State.msInst.PopState(); // 主界面打开的队伍界面
    }
}
