/*
 * Hero result panel: passes the hero result list to the page container, then asks the grid to
 * re-center; unlike the other panels it does not fill the level bar.
 */
using UnityEngine;

public class BattleShowHeroResultUI :  BaseBattleResultUI
{

    public UIGridCenter gridCenter;
    public PageItemContainer itemContainer;

    public override void SetData( BattleResultData data)
    {
        HeroBattleResponseData heroBattleResponseData = (HeroBattleResponseData)data.battleResposeData;

        if(null == itemContainer)
        {
            Debug.LogError("itemContainer value null");
            return;
        }
        itemContainer.SetData(heroBattleResponseData.heroResultInfoList);

        // The grid is repositioned only after the container has its data, so it lays out the new
        // cells.
        if(null == gridCenter)
        {
            Debug.LogError("gridCenter value null");
            return;
        }

        gridCenter.repositionNow = true;
    }
    
}
