// 试炼的胜利类型 (关卡条件表 wintype)
public enum TrialType
{
	Tria_Activity = 3,
	Tria_Endless = 5,
}
