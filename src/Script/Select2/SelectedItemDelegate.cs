/*
 * Callback that reports a selection in single or multi mode, with an untyped parameter.
 */
using UnityEngine;

public enum SelectUiMode
{
	SM_Single,
	SM_Multi,
}

public delegate void SelectedItemDelegate( SelectUiMode mode, object param );
