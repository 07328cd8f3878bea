/*
 * Damage result panel: reads HurtBattleResponseData and shows the damage total and the experience
 * bar.
 */
using UnityEngine;

public class BattleShowHurtResultUI : BaseBattleResultUI
{

    public tk2dUILabel hurtLabel;

    public override void SetData( BattleResultData data)
    {
        // The as conversion keeps the same object; the next cast throws if the response is of
        // another type.
        BattleResultData battleResultData = data as BattleResultData;
        HurtBattleResponseData heroBattleResponseData = (HurtBattleResponseData)battleResultData.battleResposeData;
        SetHurtValue(heroBattleResponseData.hurt);
        SetLevelScrollValue(heroBattleResponseData.exp);


    }


    private void SetHurtValue(int _hurt)
    {

        if(null == hurtLabel)
        {
            Debug.LogError("hurtLabel value null");
            return;
        }
        hurtLabel.text = _hurt.ToString();
    }
    
}
