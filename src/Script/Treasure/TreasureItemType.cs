/// <summary>
/// Treasure item kinds: chest is 1 and exchange is 2.
/// </summary>
public enum TreasureItemType
{
		chest=1,
		exchange,
}
