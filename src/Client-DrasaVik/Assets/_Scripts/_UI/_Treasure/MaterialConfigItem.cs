/// <summary>
/// Pairs a cost material's item config with the amount required; TreasureItem.materialConfigItem
/// refills one instance on every read.
/// </summary>
public class MaterialConfigItem
{
	public ItemItemConfig itemConfig;
	public int needCount;
}
