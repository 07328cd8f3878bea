/// <summary>
/// Preview target kinds, Box (0) or Gift (1).
/// </summary>
public enum PreviewType
{
	Box,
	Gift,
}
