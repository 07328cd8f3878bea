/*
 * Builds the bag list for the dwarf challenge, where each hero also carries HP and MP fractions
 * and can be marked dead. It looks up the hero's challenge record through DwarfManager and
 * compares it with the hero's full HP from BagManager. Heroes already in this team type show as
 * UseHero.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 矮人挑战队伍
/// </summary>
public class DwarfTeam : BaseBagTeamHero
{
    public override List<TeamInfo> GetBagHeroInfoList(TeamType _teamType)
    {
        teamType = _teamType;
        teamInfoList.Clear();

        List<BagCardItem> bagCardItem = GetBagCardItemList();

        for (int i = 0; i < bagCardItem.Count; i++)
        {
            TeamInfo teamInfo = new TeamInfo();

            int heroID = (int)bagCardItem[i].id;
            teamInfo.id = heroID;
            teamInfo.location = bagCardItem[i].CardConfig.location;
            teamInfo.originalState = GetTeamHeroOriginalState(heroID);
            teamInfo.isShowInfo = true;

            //查看英雄状态
            DwarfNP.Get.Heros heroItem = GetHero(heroID);
            // A hero with no challenge record shows full HP, empty MP and alive.
            if (heroItem != null)
            {
                QActorInfo qActorInfo = BagManager.msInst.QueryActorInfo(bagCardItem[i]);
                float hp = qActorInfo.mfHp;
                //死亡状态处理
                if (heroItem.dead == 1 || hp < heroItem.hp)
                {
                    teamInfo.HP = 0;
                    teamInfo.MP = 0;
                    teamInfo.dead = 1;
                    teamInfo.showState = EBagTeamHeroState.HeroDead;
                }
                else  //处理正常情况
                {
                    // The record's hp is subtracted from full HP: with full HP 1000 and 250 in the
                    // record, the bar shows 750 / 1000 = 0.75. Mana is read on a scale of 1000, so
                    // 400 gives 0.4.
                    float hpProgress = hp - heroItem.hp;
                    teamInfo.HP = hpProgress / hp;
                    teamInfo.MP = heroItem.mana == 0 ? 0 : heroItem.mana / 1000f;
                    teamInfo.dead = heroItem.dead;
                    teamInfo.showState = GetTeamHeroState(heroID);
                }

            }
            else
            {
                teamInfo.HP = 1;
                teamInfo.MP = 0;
                teamInfo.dead = 0;
                teamInfo.showState = GetTeamHeroState(heroID);
            }

            teamInfoList.Add(teamInfo);
        }

        return teamInfoList;
    }

    DwarfNP.Get.Heros GetHero(int _id)
    {
        return DwarfManager.msInst.GetHero(_id);
    }

    protected override EBagTeamHeroState GetTeamHeroState(int _id)
    {
        List<BagCardItem> teamCardIdList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(teamType);

        Predicate<BagCardItem> predicate = delegate(BagCardItem bagCardItem)
        {
            return (int)bagCardItem.id == _id;
        };

        //判断是否在队伍中
        if (teamCardIdList != null && teamCardIdList.Find(predicate) != null)
        {
            return EBagTeamHeroState.UseHero;
        }

        return EBagTeamHeroState.Normal;
    }

    protected override EBagTeamHeroState GetTeamHeroOriginalState(int _id)
    {
        return EBagTeamHeroState.Normal;
    }
}
