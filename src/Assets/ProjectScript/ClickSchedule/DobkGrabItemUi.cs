/*
 * Shows one grab target row and starts the attack on it. SetData fills the level, name, chance and
 * card list from a DobkGrabItem. The grab button checks stamina first. It then loads
 * PvpResultManager with the result texts and both fighters, records the target on the managers,
 * and opens the hero team screen for TeamType.Dobk_Attack.
 */
using UnityEngine;

public class DobkGrabItemUi : BaseItem
{
    public ItemContainer itemContainer;
    public tk2dUILabel levelObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel chanceObj;
    public tk2dUIItem grabBtn;

    private DobkGrabItem mItem;


    /// <summary>
    /// Reused on every click: only level and name are set for the left user, and name, level and
    /// uid for the right, so their other fields keep earlier values.
    /// </summary>
    private UserData leftUser = new UserData();
    private UserData rightUser = new UserData();

    void Awake()
    {
        grabBtn.OnClick += grabBtnClick;
    }

    void grabBtnClick()
    {
        // Stamina equal to the cost passes. With a cost of 5, a stamina of 5 proceeds and a
        // stamina of 4 opens the stamina buy prompt instead.
        if(RoleManager.msInst.RoleInfo.stamina < DobkManager.msInst.DobkGrab_ItemLibray.costStamina)
        {
            UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Stamina);
            return;
        }

        // Slot 0 uses text colour 4 with string 300006; slots 1 and 2 both use colour 1 with
        // string 300007. Each is formatted with the grab name.
        PvpResultManager.Instance.mResult[0] = ColorEx.ToTk2dStringStyling(Utility.textColor[4]) + Utility.GetFormatString(300006, new object[] { DobkManager.msInst.GrabName });
        PvpResultManager.Instance.mResult[1] = ColorEx.ToTk2dStringStyling(Utility.textColor[1]) + Utility.GetFormatString(300007, new object[] { DobkManager.msInst.GrabName });
        PvpResultManager.Instance.mResult[2] = ColorEx.ToTk2dStringStyling(Utility.textColor[1]) + Utility.GetFormatString(300007, new object[] { DobkManager.msInst.GrabName });

        PvpResultManager.Instance.userList[0] = leftUser;
        PvpResultManager.Instance.userList[1] = rightUser;

        
        leftUser.level = RoleManager.msInst.RoleInfo.level;
        leftUser.name = RoleManager.msInst.RoleInfo.name;

        rightUser.name = mItem.name;
        rightUser.level = mItem.level;
        rightUser.uid = mItem.uid;

        // The PVP type, grab target, team type and game state are all set before the team screen
        // opens.
        PvpResultManager.CurPvpType = PvpType.Dobk;
        DobkManager.msInst.CurGrabItem = mItem;
        PvpManager.msInst.CurTeamType = TeamType.Dobk_Attack;
        TeamManager.msInst.GameStateSet = enumGameState.GS_Dobk;
        UiTransmit.msInst.ShowHeroTeam(TeamType.Dobk_Attack, -1);
    }

	public override void SetData (object data)
	{
        // Data that is not a DobkGrabItem leaves mItem null and the labels untouched.
        mItem = data as DobkGrabItem;

        if (mItem != null)
        {
			levelObj.text = "Lv" + mItem.level.ToString();
            nameObj.text = mItem.name;
			chanceObj.text = mItem.chance;
			itemContainer.SetData (mItem.cardList.ToArray ());
        }
	}
}
