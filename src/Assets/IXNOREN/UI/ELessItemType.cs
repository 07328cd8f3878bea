// 不足的消耗 (体力/耐力)
public enum ELessItemType
{
	LIT_Vitality,
	LIT_Stamina,
}
