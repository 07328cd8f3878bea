public partial class BagTeamUI
{
    void OnEnable()
    {
        //再次打开时回到全部 (SetTeamType 按全部刷新列表)
        toggleButtonGroup.SelectedIndex = selectedIndex = 0;
        // The handler is added after the index reset above.
        toggleButtonGroup.OnChange += OnChangeShowHero;
        BagTeamUITutorialEx.Enter(this);
    }

    //按当前位置筛选刷新包裹英雄列表
    void UpdateBagTeamHeroLibrary()
    {
        // TeamInfoList is converted with ToArray before it is handed to the grid.
        gridViewItemContainer.SetData(bagTeamHeroLibrary.TeamInfoList.ToArray());
    }
}
