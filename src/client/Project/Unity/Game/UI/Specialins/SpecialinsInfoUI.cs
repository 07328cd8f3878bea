/*
 * Card for one special instance. SetData takes a history record, finds the instance and times
 * configs for its id, and shows remaining attempts, vitality cost and the info panel. Icons are
 * greyed when the role level is too low. A click checks config, unlock level, attempts and
 * vitality in that order. If all pass, it opens hero team selection with the team type derived
 * from the instance id.
 */
using UnityEngine;
using PVE;

public class SpecialinsInfoUI : BaseItem
{
    public GameObject infoObj;
    public tk2dUILabel vitalityLabel;
    public tk2dUILabel numberLabel;
    public tk2dSprite[] iconSprite;
    public tk2dUIItem bgBtn;

    private int time;
    private bool unlockLevel;
    private SpecialinsInstanceConfig instanceConfig;

    public override void SetData(object data)
    {
        PVE.GetSpecialInsHis.History history = (PVE.GetSpecialInsHis.History)data;
        if (history == null) return;

        // A missing instance config returns before any field changes, so on a fresh cell
        // instanceConfig stays null and OnClick shows its alert.
        if (!ConfigMgr.Instance.SpecialinsInstance.configs.ContainsKey(history.id))
            return;
        instanceConfig = ConfigMgr.Instance.SpecialinsInstance.configs[history.id];
        if (!ConfigMgr.Instance.SpecialinsTimes.configs.ContainsKey(history.id))
            return;
        // VIP 0 and 1 both read entry 0. For example, VIP 3 reads viptimes[2], and with 5 allowed
        // and 2 used, time is 3.
        time = ConfigMgr.Instance.SpecialinsTimes.configs[history.id].viptimes[Mathf.Max(RoleManager.msInst.RoleInfo.vip - 1, 0)] - history.times;

        // The instance unlocks once the role level reaches the config level.
        unlockLevel = instanceConfig.level <= RoleManager.msInst.RoleInfo.level;

        SetNumberLabel(time.ToString());
        SetVitalityLabel(instanceConfig.vitality.ToString());
        SetInfoObjActive(unlockLevel);
        UpdateIconSprite(!unlockLevel);
    }

    //设置挑战次数
    private void SetNumberLabel(string _numberValue)
    {
        if (null == numberLabel)
        {
            Debug.LogError("numberLabel value null");
            return;
        }

        numberLabel.text = _numberValue;
    }

    //设置行动力
    private void SetVitalityLabel(string _vitalityValue)
    {
        if (null == vitalityLabel)
        {
            Debug.LogError("vitalityLabel value null");
            return;
        }

        vitalityLabel.text = _vitalityValue;
    }

    //更新图标
    private void UpdateIconSprite(bool _gray)
    {
        if (iconSprite == null)
        {
            Debug.LogError("iconSprite value null");
            return;
        }
        for (int i = 0; i < iconSprite.Length; i++)
        {
            Utility.SetSpriteGray(iconSprite[i], _gray);
        }
    }

    //设置信息物体激活状态
    private void SetInfoObjActive(bool _isActive)
    {
        if (null == infoObj)
        {
            Debug.LogError("infoObj value null");
            return;
        }

        infoObj.SetActive(_isActive);
    }

    private void OnClick()
    {
        if (instanceConfig == null)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100136));
            return;
        }
        if (!unlockLevel)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300101, instanceConfig.level));
            return;
        }
        // Zero or negative attempts block entry.
        if (time <= 0)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100028));
            return;
        }
        // Too little vitality opens the use-or-buy dialog rather than a plain alert.
        if (RoleManager.msInst.RoleInfo.vitality < instanceConfig.vitality)
        {
            UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
            return;
        }
        // SpecialinsType maps instance id 1 to one team type and every other id to the other.
        UiTransmit.msInst.ShowHeroTeam(SpecialinsType.GetTeamType(instanceConfig.id), instanceConfig.pvecond);
    }
    
}
