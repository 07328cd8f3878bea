/// <summary>
/// Evolution kinds Star, Moon and Crown, numbered from zero.
/// </summary>
public enum EvoType
{
	Star,
	Moon,
	Crown,
}
