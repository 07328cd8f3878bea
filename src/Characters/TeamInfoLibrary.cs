/*
 * Builds the per-hero display list for a team type from the team's cards. Each card supplies its
 * id and the location and height from its config. For the islet and dwarf team types, the card's
 * queried HP is combined with that hero's record from the matching manager to get HP and MP
 * fractions and a dead flag. Every call clears and refills the same list instance and returns it,
 * so a list returned earlier changes on the next call.
 */
using System.Collections.Generic;

public class TeamInfoLibrary {

    /// <summary>
    /// Shared result buffer; GetTeamInfoList returns this same reference rather than a new list.
    /// </summary>
    protected List<TeamInfo> teamInfoList = new List<TeamInfo>();

    public TeamInfoLibrary() {}

    public List<TeamInfo> GetTeamInfoList(TeamType _teamType)
    {
        teamInfoList.Clear();
        List<BagCardItem> teamCardList = TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(_teamType);
        // A null card list yields an empty result, because the buffer was already cleared.
        if (teamCardList != null) {
            for (int i = 0; i < teamCardList.Count; i++) {
                TeamInfo teamInfo = new TeamInfo();
                teamInfo.id = (int)teamCardList[i].id;
                teamInfo.location = teamCardList[i].CardConfig.location;
                teamInfo.height = teamCardList[i].CardConfig.height;
                // Team types other than islet and dwarf get only id, location, height and these
                // two states.
                teamInfo.showState = EBagTeamHeroState.UseHero;
                teamInfo.originalState = EBagTeamHeroState.Normal;

                if (_teamType == TeamType.Pve_Islet) {
                    teamInfo.isShowInfo = true;
                    IsletNP.Log.Heros hero = IsletManager.msInst.GetHero((int)teamCardList[i].id);
                    if (hero != null) {
                        QActorInfo actorInfo = BagManager.msInst.QueryActorInfo(teamCardList[i]);
                        float hp = actorInfo.mfHp;
                        // hp is the card's HP and hero.hp is subtracted from it below, so hero.hp
                        // works as HP lost. The hero is dead if the record says so or if more HP
                        // was lost than the card has.
                        if (hero.dead == 1 || hp < hero.hp) {
                            teamInfo.HP = 0;
                            teamInfo.MP = 0;
                            teamInfo.dead = 1;
                            teamInfo.showState = EBagTeamHeroState.HeroDead;
                        } else {
                            // Remaining fraction is (hp - hero.hp) / hp. For example, hp 1000 and
                            // hero.hp 250 give 750 / 1000 = 0.75.
                            float damage_hp = hp - hero.hp;
                            // Avoids dividing by zero. A hero whose loss exactly equals its HP
                            // lands here with HP 0 but keeps dead from the record.
                            if (damage_hp == 0 || hp == 0) {
                                teamInfo.HP = 0;
                            } else {
                                teamInfo.HP = damage_hp/hp;
                            }
                            // Mana is scaled by 1000, so mana 500 gives an MP fraction of 0.5.
                            teamInfo.MP = hero.mana == 0 ? 0f : hero.mana / 1000.0f;
                            teamInfo.dead = hero.dead;
                        }
                    } else {
                        // With no record from the manager, the hero is shown at full HP, with no
                        // MP, and alive.
                        teamInfo.HP = 1f;
                        teamInfo.MP = 0f;
                        teamInfo.dead = 0;
                    }

                } else if (_teamType == TeamType.Pvp_Dwarf) {
                    teamInfo.isShowInfo = true;
                    DwarfNP.Get.Heros hero = GetDwarfHero((int)teamCardList[i].id);
                    if (hero != null) {
                        QActorInfo actorInfo = BagManager.msInst.QueryActorInfo(teamCardList[i]);
                        float hp = actorInfo.mfHp;
                        if (hero.dead == 1 || hp < hero.hp) {
                            teamInfo.HP = 0;
                            teamInfo.MP = 0;
                            teamInfo.dead = 1;
                            teamInfo.showState = EBagTeamHeroState.HeroDead;
                        } else {
                            // Same remaining-HP fraction as the islet branch, but without the zero
                            // check before dividing.
                            float damage_hp = hp - hero.hp;
                            teamInfo.HP = damage_hp/hp;
                            teamInfo.MP = hero.mana == 0 ? 0f : hero.mana / 1000.0f;
                            teamInfo.dead = hero.dead;
                        }
                    } else {
                        teamInfo.HP = 1f;
                        teamInfo.MP = 0f;
                        teamInfo.dead = 0;
                    }
                }
                teamInfoList.Add(teamInfo);
            }
        }
        return teamInfoList;
    }

    private DwarfNP.Get.Heros GetDwarfHero(int _id)
    {
        return DwarfManager.msInst.GetHero(_id);
    }
}
