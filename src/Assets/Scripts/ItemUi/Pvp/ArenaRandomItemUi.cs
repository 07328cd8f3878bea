/*
 * One opponent row of the arena challenge list. SetData fills the row and hides the challenge
 * button for the player's own entry. Clicking the button for another player checks stamina, writes
 * result texts and both fighters into PvpResultManager, stores the target uid in
 * ArenaManager.DardUID and opens the team screen. Once the team is set, ArenaRandomUi's teamSetRes
 * sends the dare request for that uid.
 */
using UnityEngine;

public class ArenaRandomItemUi : BaseItem
{
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel levelObj;
    public tk2dUILabel rankObj;
    public tk2dUILabel comatObj;
    public ItemContainer rewardList;
    public tk2dUIItem backBtn;

    ArenaRandomItem mItem;
    void Start()
    {
        backBtn.OnClick += backBtnClick;
    }

    UserData leftUser = new UserData();
    UserData rightUser = new UserData();
    void backBtnClick()
    {
        if(mItem.isSelf == false )
        {
            var rd = ArenaManager.msInst.ArenaRandom_ItemLibray;
            // When the stamina cost exceeds current stamina, only the shortfall alert opens, and
            // none of the result or team state below is written.
            if (rd.costStamina > rd.curStamina)
            {
                //提示精力不够

                UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Stamina);
                return;
            }
            // Result slot 0 embeds the opponent's rank in a formatted string, with the styling
            // switched around the rank number; slots 1 and 2 come from fixed descriptions.
            PvpResultManager.Instance.mResult[0] = ColorEx.ToTk2dStringStyling(Utility.textColor[4]) + Utility.GetFormatString(300004, ColorEx.ToTk2dStringStyling(new Color(0f, 0.7529412f, 0f)) + mItem.rank + ColorEx.ToTk2dStringStyling(Utility.textColor[4]));
            PvpResultManager.Instance.mResult[1] = ColorEx.ToTk2dStringStyling(Utility.textColor[1]) + Utility.getDescFromDef(200049);
            PvpResultManager.Instance.mResult[2] = ColorEx.ToTk2dStringStyling(Utility.textColor[4]) + Utility.getDescFromDef(200068);

            PvpResultManager.Instance.userList[0] = leftUser;
            PvpResultManager.Instance.userList[1] = rightUser;
            leftUser.level = RoleManager.msInst.RoleInfo.level;
            leftUser.rank = rd.selfRank;
            leftUser.name = RoleManager.msInst.RoleInfo.name;
            rightUser.name = mItem.name;                       
            rightUser.level = mItem.level;
            rightUser.rank = mItem.rank;
            rightUser.uid = mItem.uid;
            PvpResultManager.CurPvpType = PvpType.Rank;
            PvpManager.msInst.CurTeamType = TeamType.Pvp_Attack;
            ArenaManager.msInst.DardUID = mItem.uid;            
            UiTransmit.msInst.ShowHeroTeam(TeamType.Pvp_Attack, -1);
        }
    }

    public override void SetData(object data, int index)
    {
        mItem = data as ArenaRandomItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(iconObj,(uint)mItem.id,true);
            levelObj.text = mItem.level.ToString();
            nameObj.text = mItem.name;
            rankObj.text = mItem.rank.ToString();
            comatObj.text = mItem.comat.ToString();
            rewardList.SetData(mItem.rankRewardList.ToArray());
            // Self entries get no button, which also keeps backBtnClick from running for them.
            backBtn.gameObject.SetActive(!mItem.isSelf);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
