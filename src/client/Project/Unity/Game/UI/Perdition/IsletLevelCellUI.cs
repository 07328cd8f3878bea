/*
 * One stage button in the level pager. The container passes each cell its index, and only the cell
 * whose index equals the current level ID glows and opens team selection. Higher indices are
 * greyed.
 */
using UnityEngine;

public class IsletLevelCellUI : BaseItem
{
    public tk2dSprite sprite;
    public GameObject effectObj;
    private bool isCurUse;
    private IsletLevelInfo levelInfo;
    public string clickLevel = "sound_fuben";
    public string warningSound = "sound_tongyong_6";

    public override void SetData(object data, int index)
    {
        levelInfo = (IsletLevelInfo)data;
        isCurUse = levelInfo.id == index;
        if (effectObj)
        {
            effectObj.SetActive(isCurUse);
        }
        if (sprite)
        {
            // Grey when the index exceeds the current ID: with ID 4, cells 5 and up are grey and
            // cells 0 to 4 stay in color.
            Utility.SetSpriteGray(sprite, (levelInfo.id + 1 <= index));
        }
    }

    public void OnItemClick()
    {
        if (isCurUse)
        {
            IsletInstanceConfig _tempIsletInstanceConfig = IsletManager.msInst.InstanceConfig;
            if (_tempIsletInstanceConfig == null)
            {
                Debug.LogError("tempIsletInstanceConfig value null");
                return;
            }
            UiTransmit.msInst.ShowHeroTeam(TeamType.Pve_Islet, _tempIsletInstanceConfig.pvecond);
            Audio.msInst.PlayAudioEffect(clickLevel);
        }
        else
        {
            Audio.msInst.PlayAudioEffect(warningSound);
        }
    }
}
