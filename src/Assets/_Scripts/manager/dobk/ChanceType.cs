/// <summary>
/// Chance level enum; only HIGH is declared, and its value is zero.
/// </summary>
public enum ChanceType
{
	HIGH,
}
