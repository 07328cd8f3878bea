/*
 * Runs the team-building panel: a team view beside a tab-filtered grid of bag heroes. SetTeamType
 * loads the bag heroes for a team type into bagTeamHeroLibrary and shows tab 0. Tab changes, adds
 * and removes all update the library first, then redraw the grid through UpdateBagTeamHeroLibrary.
 */
using UnityEngine;

/// <summary>
/// 包裹-组队UI类
/// </summary>
public partial class BagTeamUI : MonoBehaviour
{
    #region hero data

    public TeamHeroUI teamHero;
    public tk2dUIToggleButtonGroup toggleButtonGroup;
    public GridViewItemContainer gridViewItemContainer;

    #endregion

    #region member filed

    int selectedIndex;
    public BagTeamHeroList bagTeamHeroList = new BagTeamHeroList();
    public BagTeamHeroLibrary bagTeamHeroLibrary = new BagTeamHeroLibrary();

    private string addHeroSound = "sound_zjyx";
    private string removeHeroSound = "sound_ycyx";
    private string notUseHeroSound = "sound_tongyong_6";
    #endregion

    void OnDisable()
    {
        BagTeamUITutorialEx.Exit(this);
        BagTeamUITutorialEx.ClearTutorialData(this);

        toggleButtonGroup.OnChange -= OnChangeShowHero;

        Events.msInst.RemoveEventListener(this);
    }
    /// <summary>
    /// 设置英雄类型
    /// </summary>
    /// <param name="_teamType"></param>
    public void SetTeamType(TeamType _teamType)
    {
        if (!teamHero)
        {
            Debug.LogError("teamHero value null");
            return;
        }

        teamHero.SetTeamType(_teamType);

        if (bagTeamHeroLibrary == null)
        {
            Debug.LogError("bagTeamHeroLibrary value null");
            return;
        }

        // The library keeps the list it is given, so later UseHero and RemoveHero calls act on
        // that list.
        bagTeamHeroLibrary.AddHeroList(bagTeamHeroList.GetBagTeamHeroList(_teamType));

        OnChangHero(0);
    }

    /// <summary>
    /// 改变包裹英雄状态
    /// </summary>
    /// <param name="_toggleButtonGroup"></param>
    void OnChangeShowHero(tk2dUIToggleButtonGroup _toggleButtonGroup)
    {
        // Reselecting the current tab does nothing, so the grid's scroll offset is not reset.
        if (selectedIndex == _toggleButtonGroup.SelectedIndex)
        {
            return;
        }

        selectedIndex = _toggleButtonGroup.SelectedIndex;
        OnChangHero(selectedIndex);
    }

    /// <summary>
    /// 改变英雄状态
    /// </summary>
    /// <param name="_index"></param>
    void OnChangHero(int _index)
    {
        bagTeamHeroLibrary.SetTeamHeroLocationIndex(_index);
        // Resets the grid's scroll offset before the newly filtered list is drawn.
        gridViewItemContainer.ResetContentContainerOffset();

        UpdateBagTeamHeroLibrary();
    }

    /// <summary>
    /// 添加英雄
    /// </summary>
    /// <param name="_teamInfo"></param>
    public void AddHero(TeamInfo _teamInfo)
    {
        // teamHero.AddHero decides whether the hero can join. Only on success is the bag entry
        // marked UseHero and redrawn; otherwise the warning sound plays and nothing changes.
        if (teamHero.AddHero(_teamInfo))
        {
            bagTeamHeroLibrary.UseHero(_teamInfo.id);
            UpdateBagTeamHeroLibrary();

            //添加英雄音效
            Audio.msInst.PlayAudioEffect(addHeroSound);
        }
        else
        {
            Audio.msInst.PlayAudioEffect(notUseHeroSound);
        }
    }
    /// <summary>
    /// 取消英雄
    /// </summary>
    /// <param name="_heroID"></param>
    public void RemoveHero(int _heroID)
    {
        // The bag entry is reset before the team view drops the hero, and the grid is redrawn
        // after both.
        bagTeamHeroLibrary.RemoveHero(_heroID);
        teamHero.RemoveHero(_heroID);

        UpdateBagTeamHeroLibrary();

        Audio.msInst.PlayAudioEffect(removeHeroSound);
    }
}
