// Utility.textColor 的下标
public enum SpecialTextColorTable
{
	PageRed = 2,
	SystemText = 12,
}
