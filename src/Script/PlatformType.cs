/// <summary>
/// Release platforms are numbered 1 to 12 in declaration order, so a zero value matches no member.
/// </summary>
public enum PlatformType
{
	AppStore = 1,
	BD91,
	TBT,
	AS,
	iTools,
	KY,
	XY,
	PP,
	Test,
	HW,
	WDJ,
	UC,
}
