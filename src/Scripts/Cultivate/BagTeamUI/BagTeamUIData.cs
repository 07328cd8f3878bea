public partial class BagTeamUI
{
    void OnEnable()
    {
        toggleButtonGroup.OnChange += OnChangeShowHero;
        BagTeamUITutorialEx.Enter(this);
    }

    //按当前位置筛选刷新包裹英雄列表
    void UpdateBagTeamHeroLibrary()
    {
        gridViewItemContainer.SetData(bagTeamHeroLibrary.TeamInfoList.ToArray());
    }
}
