/*
 * One difficulty tile on the islet main screen. SetData hides the info panel for the level-99
 * entry. It greys the icons for that entry, for tiles above the role's level and for tiles outside
 * the chosen difficulty. A click runs the same checks in order, each with its own alert. Only a
 * tile that passes them all stores its difficulty in IsletManager and switches IsletUI to the
 * level view.
 */
using UnityEngine;

public class IsletCellUI : BaseItem
{

    public IsletUI isletUI;
    public GameObject infoObj;
    public tk2dSprite[] iconSprites;
    public tk2dUILabel difficultyDescLabel;
    private IsletInfo isletInfo;

    public override void SetData(object data, int index)
    {
        isletInfo = (IsletInfo)data;
        SetInfoObjActive(!(isletInfo.isletConfig.level == 99));
        // Level 99 is always grey, whatever the other two flags say.
        UpdateSpriteColor(isletInfo.isletConfig.level == 99 || !isletInfo.isOpenLevel || !isletInfo.isActiveLevel);
        SetDifficultyDesc(Utility.changeEnterString(isletInfo.isletConfig.difficulty_desc));
    }

    private void OnItemClick()
    {
        if (isletInfo == null)
        {
            Debug.LogError("isletInfo value null");
            return;
        }
        if (isletInfo.isletConfig.level == 99)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100136));
            return;
        }
        // The difficulty check comes before the role-level check, so a tile that fails both shows
        // only the difficulty alert.
        if (!isletInfo.isActiveLevel)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100133);
            return;
        }
        if (!isletInfo.isOpenLevel)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.GetFormatString(300101, isletInfo.isletConfig.level));
            return;
        }

        // The difficulty is stored before isletUI is checked, so it is kept even if the level view
        // cannot open.
        IsletManager.msInst.SetLevelDifficult(isletInfo.isletConfig.difficulty);
        if (!isletUI)
        {
            Debug.LogError("isletUI value null");
            return;
        }
        isletUI.OnOpenLevel();
    }

    //设置难度描述文本
    private void SetDifficultyDesc(string _desc)
    {
        if (null == difficultyDescLabel)
        {
            Debug.LogError("difficultyDescLabel value null");
            return;
        }

        difficultyDescLabel.text = _desc;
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

    //改变图标Sprite颜色
    private void UpdateSpriteColor(bool _state)
    {
        if (iconSprites == null)
        {
            Debug.LogError("iconSprites value null");
            return;
        }
        for (int i = 0; i < iconSprites.Length; i++)
        {
            Utility.SetSpriteGray(iconSprites[i], _state);
        }
    }
   
}
