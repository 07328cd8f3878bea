/*
 * Hosts the snatch screen. While it is enabled, it listens for team-set and ore events and asks
 * OreManager to update the rival data. Refresh and getpery events redraw the remaining-refresh
 * counter and the rival list from OreManager.msInst.GetperyLib. Starting a battle takes two steps:
 * a row calls SetBattleIndex, which stores the index and opens team setup, and when GE_TEAM_SET
 * later fires, OnTeamSet requests the battle for that stored index.
 */
using Ore.Getpery;
using UnityEngine;

public class SnatchUI : MonoBehaviour
{
    public tk2dUILabel refreshperyNumber;
    public ItemContainer itemContainer;
    public GameObject helpObj;
    private int battleIndex;

    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, OnTeamSet, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_Update, OnOreUpdate_CallBack, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_Refreshpery, OnOreRefreshpery, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Ore_Getpery, OnOreGetpery_CallBack, this);
        OreManager.msInst.UpdateGetpery();
    }

    private void OnDisable()
    {
        // Removes every listener that OnEnable registered with this component as owner.
        Events.msInst.RemoveEventListener(this);
    }

    private void OnOreUpdate_CallBack(object msg)
    {
        // An ore update re-requests the rival data and closes any open team window.
        OreManager.msInst.UpdateGetpery();

        // 关闭队伍界面
        Events.msInst.DispatchEvent(enumGameEvent.GE_TEAM_CLOSE, null);
    }

    private void OnOreRefreshpery(object msg)
    {
        UpdateOreGetpery();
    }

    private void OnOreGetpery_CallBack(object msg)
    {
        UpdateOreGetpery();
    }

    private void UpdateOreGetpery()
    {
        SetRefreshperyNumber(OreManager.msInst.GetperyLib.Times);
        itemContainer.SetData(OreManager.msInst.GetperyLib.RivalsList);
    }

    private void OnRefreshpery()
    {
        // When no refreshes are left, a message is shown and no request is sent.
        if (OreManager.msInst.GetperyLib.Times <= 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100143));
            return;
        }

        OreManager.msInst.RequestRefreshpery();
    }

    private void OpenHelp()
    {
        SetHelpActive(true);
    }

    private void CloseHelp()
    {
        SetHelpActive(false);
    }

    private void SetHelpActive(bool _isActive)
    {
        if (!helpObj)
        {
            Debug.LogError("helpObj value null");
            return;
        }

        helpObj.SetActive(_isActive);
    }

    private void SetRefreshperyNumber(int _number)
    {
        if (!refreshperyNumber)
        {
            Debug.LogError("refreshperyNumber value null");
            return;
        }

        // Shows the counter as "(n/1)", for example "(0/1)".
        refreshperyNumber.text = ("(" + _number + "/1)");
    }

    public void SetBattleIndex(int _index)
    {
        battleIndex = _index;
        UiTransmit.msInst.ShowHeroTeam(TeamType.Ore_Getpery);
    }

    private void OnTeamSet(object msg)
    {
        // Uses whatever index SetBattleIndex stored last. It is 0 if no row has been chosen yet.
        OreManager.msInst.RequestStartBattle(battleIndex);
    }
}
