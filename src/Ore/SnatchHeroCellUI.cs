/*
 * Fills one rival hero slot in the plunder view. A null team shows the closed state. Otherwise the
 * open state shows the stars, the level and a head icon found in the item config by hero id, with
 * a frame chosen from evo.
 */
using UnityEngine;

public class SnatchHeroCellUI : BaseItem {
    public GameObject openObj, closeObj;
    public tk2dUILabel levelLabel;
    public tk2dSprite headIconSprite;
    public SpawnStar spawnStar;


    public override void SetData(object data)
    {
        Ore.Getpery.Team teamData = (Ore.Getpery.Team)data;

        if (teamData == null)
        {
            openObj.SetActive(false);
            closeObj.SetActive(true);
            return;
        }

        openObj.SetActive(true);
        closeObj.SetActive(false);

        spawnStar.SetStar(teamData.star);

        levelLabel.text = teamData.level.ToString();

        ItemItemConfig itemData = (ItemItemConfig)ConfigMgr.Instance.ItemItem.configs[teamData.id];

        UIUtility.SetHeadSpriteName(headIconSprite, itemData.head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(teamData.evo));
    }
}
