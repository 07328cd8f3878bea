/*
 * Base of the battle result panels: subclasses override SetData to read their own response type,
 * and SetLevelScrollValue passes experience to the shared level bar, logging an error instead of
 * throwing when it is unassigned.
 */
using UnityEngine;

public class BaseBattleResultUI : MonoBehaviour
{
    public LevelScrollUi levelScrollUi;
    public virtual void SetData( BattleResultData data)
    {
        
    }

    protected void SetLevelScrollValue(int _exp)
    {
        if(null == levelScrollUi)
        {
            Debug.LogError("levelScrollUi value null");
            return;
        }

        levelScrollUi.Init(_exp);
    }
}
