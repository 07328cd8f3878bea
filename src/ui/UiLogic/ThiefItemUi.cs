/*
 * List row for one ThiefItem. SetData fills the icon, name sprite, difficulty, vitality cost and
 * state markers, picks the friend or own panel, and starts a half-second timer while state is 3 or
 * less. The timer refreshes the countdown and re-applies the state markers after expiry. The
 * battle button either opens the vitality shortage prompt or prepares the attack: it stores the
 * thief in CurThief, sets GS_Thief and opens the thief team screen. ThiefManager then sends the
 * attack when the team is set.
 */
using UnityEngine;

public class ThiefItemUi : BaseItem
{
    public tk2dBaseSprite monsterIconObj;
    public tk2dSprite monsterNameObj;
    public tk2dUILabel monsterLevelObj;
    public tk2dUILabel friendNameObj;
    public tk2dBaseSprite friendIconObj;
    public tk2dUIItem battleBtn;
    public tk2dUILabel powerObj;
    public GameObject[] stateObjs;
    public GameObject friendPanel;
    public GameObject selfPanel;
    public tk2dUILabel captureTimesObj;
    public tk2dUILabel timeObj;

    private ThiefItem mItem;

    void Start()
    {
        battleBtn.OnClick += battleBtnClick;
    }

    private void battleBtnClick()
    {
        // A cost equal to the current vitality is allowed; only a higher cost opens the shortage
        // prompt.
        if (mItem.power > RoleManager.msInst.RoleInfo.vitality)
        {
            UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
        }
        else
        {
            ThiefManager.msInst.CurThief = mItem;
            TeamManager.msInst.GameStateSet = enumGameState.GS_Thief;
            Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick, null);
            UiTransmit.msInst.ShowHeroTeam(TeamType.Thief, ConfigMgr.Instance.ThiefInstance.configs[mItem.instance].pvecond);
        }
    }

    public override void SetData(object data)
    {
        mItem = data as ThiefItem;
        if (mItem != null)
        {
            UIUtility.SetHeadSpriteName(monsterIconObj, mItem.monsterIcon, EItemPrimaryType.Card,true , mItem.star);
            // The sprite name is "word_thief" followed by monsterId; for example, monsterId 3
            // gives "word_thief3".
            monsterNameObj.SetSprite("word_thief" + mItem.monsterId);
            monsterLevelObj.text = mItem.thiefConfig.difficult;
            powerObj.text = mItem.power.ToString();

            // States 0–2 show markers 0 and 1; a higher state shows only marker state-1. For
            // example, state 3 shows marker 2 and state 4 shows marker 3.
            for (int i = 0; i < stateObjs.Length; i++)
            {
                if (stateObjs[i] != null)
                {
                    if ((int)mItem.state <= 2 && i < 2)
                    {
                        stateObjs[i].SetActive(true);
                    }
                    else
                    {
                        stateObjs[i].SetActive((int)mItem.state - 1 == i);
                    }
                }
            }

            if (mItem.isSelf)
            {
                friendPanel.SetActive(false);
                selfPanel.SetActive(true);
                friendNameObj.text = RoleManager.msInst.RoleInfo.Name;
                captureTimesObj.text = mItem.killedtimes.ToString();
                ShowSelfState();
            }
            else
            {
                friendPanel.SetActive(true);
                selfPanel.SetActive(false);
                friendNameObj.text = mItem.friendName;
            }

            // Stops any timer left from a previous SetData on this reused row, so two timers never
            // run at once.
            CancelInvoke("ShowLeftTime");
            if ((int)mItem.state <= 3)
            {
                InvokeRepeating("ShowLeftTime", 0.01f, 0.5f);
            }
            else
            {
                timeObj.text = string.Empty;
            }
        }
    }

    private void ShowSelfState()
    {
        // Same one-hour window as ThiefItem.isOutTime.
        int leftTime = (int)(mItem.findtime - RoleManager.msInst.current_time) + 3600;
        if (leftTime < 0)
        {
            if (mItem.isSelf)
            {
                if (mItem.state == ThiefState.Captured)
                {
                    stateObjs[2].SetActive(true);
                }
                else if (mItem.killedtimes > 0)
                {
                    stateObjs[2].SetActive(true);
                    stateObjs[3].SetActive(false);
                    stateObjs[0].SetActive(false);
                }
                else
                {
                    stateObjs[2].SetActive(false);
                    stateObjs[3].SetActive(true);
                    stateObjs[0].SetActive(false);
                }
            }
            else
            {
                if (mItem.state != ThiefState.Captured)
                {
                    stateObjs[3].SetActive(true);
                    stateObjs[2].SetActive(false);
                    stateObjs[0].SetActive(false);
                }
            }
        }
        else if (mItem.isSelf && mItem.state == ThiefState.Captured)
        {
            stateObjs[2].SetActive(false);
        }
    }

    private void ShowLeftTime()
    {
        if ((int)mItem.state <= 3)
        {

            // Seconds left in the one-hour window, formatted by Utility.getStringFromSpanTime
            // while positive.
            int timeSec = (int)(mItem.findtime - RoleManager.msInst.current_time) + 3600;
            if (timeSec > 0)
            {
                if (mItem.isSelf)
                {
                    timeObj.text = Utility.getStringFromSpanTime(timeSec);
                }
                else
                {
                    // A friend's captured thief shows no countdown even while time remains.
                    if (mItem.state == ThiefState.Captured)
                    {
                        timeObj.text = string.Empty;
                    }
                    else
                    {
                        timeObj.text = Utility.getStringFromSpanTime(timeSec);
                    }
                }
            }
            else
            {
                timeObj.text = string.Empty;
            }
        }
        else if (timeObj.text != string.Empty)
        {
            timeObj.text = string.Empty;
        }
        // Runs on every tick whatever the state, so the markers switch at expiry without a new
        // SetData.
        ShowSelfState();
    }
}
