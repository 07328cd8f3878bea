/*
 * Fills one slot of the rival team view from a DwarfNP.Get.Team entry. A null entry hides the
 * info, dead and close objects and shows the default head. Otherwise it sets the level, head
 * frame, stars, dead marker, and the HP and mana bars. The stats come from BagManager, queried
 * with the team's id, level, star and evo.
 */
using UnityEngine;

//--------------------------------------------
// 矮人族_战队小队
//--------------------------------------------
public class DwarfRivalsCellUI : BaseItem
{
    public tk2dUILabel levelLabel;       // 等级
    public tk2dSprite headSprite;        // 头像
    public SpawnStar star;               // 星级
    public GameObject infoObj;           // 显示信息对象
    public GameObject deadObj;           // 死亡对象
    public GameObject closeObj;          // 显示关闭对象
    public tk2dUIProgressBar hpProgressBar;  // 血量进度条
    public tk2dUIProgressBar mpProgressBar;  // 魔法进度条
    private BagCardItem bagCardItem = new BagCardItem();

    public override void SetData(object data)
    {
        // A null data argument casts to null and takes the empty-slot branch.
        var _team = (DwarfNP.Get.Team)data;
        
        if (null == _team)
        {
            deadObj.SetActive(false);
            infoObj.SetActive(false);
            closeObj.SetActive(false);
            UIUtility.SetHeadSpriteName(headSprite, "head_default", EItemPrimaryType.Card);
            return;
        }

        infoObj.SetActive(true);
        closeObj.SetActive(false);

        if (levelLabel)
        {
            levelLabel.text = _team.level.ToString();
        }

        if (headSprite)
        {
            BagItem _bagItem = BagManager.msInst.GetItemById((uint)_team.id);
            if (_bagItem != null)
            {
                // The head frame is derived from the team's evo; the head is left unchanged if
                // BagManager has no item with this id.
                UIUtility.SetHeadSpriteName(headSprite, _bagItem.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(_team.evo));
            }
        }

        if (star)
        {
            star.SetStar(_team.star);
        }

        if (deadObj)
        {
            deadObj.SetActive(_team.dead == 1);
        }

        // One BagCardItem instance is reused and overwritten on every call, only to query the
        // actor's stats.
        bagCardItem.id = (uint)_team.id;
        bagCardItem.level = _team.level;
        bagCardItem.star = _team.star;
        bagCardItem.evo = _team.evo;
        QActorInfo _playerInfo = BagManager.msInst.QueryActorInfo(bagCardItem);
        hpProgressBar.Value = 1 - (_team.hp / _playerInfo.mfHp);
        mpProgressBar.Value = _team.mana / _playerInfo.mfMpMax;
    }
}
