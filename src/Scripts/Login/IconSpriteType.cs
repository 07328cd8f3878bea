// 图标图集的类别
public enum IconSpriteType
{
	Bag,
}
