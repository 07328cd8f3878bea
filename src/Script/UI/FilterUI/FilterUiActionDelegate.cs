/// <summary>
/// Actions a FilterUiActionDelegate handler receives together with the filter.
/// </summary>
public enum FilterUiAction
{
	Cancel,
	Confirm,
}

public delegate void FilterUiActionDelegate(FilterUi filter, FilterUiAction action);
