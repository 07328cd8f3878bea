// 新手引导遮罩的界面
public enum ETutorialUIType
{
	/// <summary>
	/// Values are implicit, so MainExpand is 0 and Jump is 12.
	/// </summary>
	MainExpand,
	RoleInfo,
	LevelUp,
	VipUp,
	InstanceDetail,
	TeamSet,
	CardDetail,
	CardEquip,
	CardRune,
	CardStar,
	CardEvo,
	SummonHero,
	Jump,
}
