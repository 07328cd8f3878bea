/*
 * Fills a plunder battle result panel from the ore battle response in the result data: money,
 * rival name, the level scroll from experience, and crit and failure markers. Each setter logs an
 * error and does nothing when its scene object is unassigned.
 */
using UnityEngine;

public class BattlePlunderResultUI : BaseBattleResultUI
{
    public tk2dUILabel battleInfo;
    public tk2dUILabel moneyLabel;
    public GameObject plunderCritObj;
    public GameObject plunderFailureObj;

    public override void SetData(BattleResultData data)
    {
        // Throws if the response is some other type.
        OreBattleResponseData desData = (OreBattleResponseData)data.battleResposeData;
        SetMoneyValue(desData.money);
        SetRivalName(desData.rivalName);
        SetLevelScrollValue(desData.exp);

        SetPlunderCritActive(false);
        SetPlunderFailureActive(false);
        // Crit shows only for a crit value above 1, so 1 leaves it hidden; failure shows only when
        // success is exactly 0.
        SetPlunderCritActive(desData.crit > 1);
        SetPlunderFailureActive(desData.success == 0);
    }

    private void SetPlunderCritActive(bool _isActive)
    {
        if(null == plunderCritObj)
        {
            Debug.LogError("plunderCritObj value null");
            return;
        }
        plunderCritObj.SetActive(_isActive);
    }

    private void SetPlunderFailureActive(bool _isActive)
    {
        if(null == plunderFailureObj)
        {
            Debug.LogError("plunderFailureObj value null");
            return;
        }

        plunderFailureObj.SetActive(_isActive);
    }

    private void SetRivalName(string _name)
    {
        if(null == battleInfo)
        {
            Debug.LogError("battleInfo value null");
            return;
        }
        // The rival name is tinted white inside the orange text of format string 300121.
        battleInfo.text = "[FF8400]" + Utility.GetFormatString(300121, "[FFFFFF]" + _name + "[-]");
    }

    private void SetMoneyValue(int _money)
    {
        if(null == moneyLabel)
        {
            Debug.LogError("moneyLabel value null");
            return;
        }
        moneyLabel.text = _money.ToString();
    }
}
