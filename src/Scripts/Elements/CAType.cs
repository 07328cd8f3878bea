// 角色: 逻辑角色 / 立绘展示
public enum CAType
{
	CA_Logic = 1,
	CA_Portr,
}
