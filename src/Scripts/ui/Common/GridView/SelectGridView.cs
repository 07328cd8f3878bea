/*
 * Cell action enum with a single confirm member, and a callback that passes the cell together with
 * that action.
 */
using UnityEngine;


public enum SelectGridViewCellAction
{
	SELECTED_CONFIRM,
}

public delegate void SelectGridViewCellDelegate(SelectGridViewCell cell,SelectGridViewCellAction action);
