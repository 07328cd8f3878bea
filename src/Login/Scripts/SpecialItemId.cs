/// <summary>
/// Fixed integer item ids for money, ingot and experience.
/// </summary>
public class SpecialItemId
{
	public const int money = 7000001;
	public const int ingot = 7000002;
    public const int exp = 8000001;
}
