// 层名
public enum EUIType
{
	UILayer,
	Drop,
}
