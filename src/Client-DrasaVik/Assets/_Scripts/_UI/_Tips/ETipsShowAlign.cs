/// <summary>
/// Tip placement choice: Auto, or fixed to the top right.
/// </summary>
public enum ETipsShowAlign
{
	Auto,
	TopRight,
}
