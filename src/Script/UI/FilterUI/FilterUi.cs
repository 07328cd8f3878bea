/*
 * Filter dialog: AddFilterCondition loads a group prefab, stacks it below the earlier groups and
 * fills it. Cancel and Confirm report the action to the optional delegate before popping the
 * current state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FilterUi : MonoBehaviour
{
	public GameObject objContainer;
	
	public List<FilterGroupUi> filterConditions = new List<FilterGroupUi>();
	
	public FilterUiActionDelegate actionDelegate;

    public const int GROUP_UI_OFFSET_Y = 95;
    public const int GROUP_UI_SIZE = 140;

	public void ClearAll()
	{
		foreach (FilterGroupUi item in filterConditions)
		{
			// Deactivated first so it disappears at once, since Unity's Destroy only takes effect
			// later in the frame.
			item.gameObject.SetActive(false);
			Destroy(item.gameObject);
		}
		
		filterConditions.Clear();
	}

	public FilterGroupUi AddFilterCondition(string title, string[] items)
	{
		GameObject go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Filter/Filter_Group");
		FilterGroupUi uiGroup = go.GetComponent<FilterGroupUi>();
		uiGroup.transform.parent = objContainer.transform;
        // Each group sits GROUP_UI_SIZE lower than the one before: the first at y=95, the second
        // at y=-45, the third at y=-185.
        uiGroup.transform.localPosition = new Vector3(40, GROUP_UI_OFFSET_Y - GROUP_UI_SIZE * filterConditions.Count);
		uiGroup.InitFilterGroupData(title, items);
		filterConditions.Add(uiGroup);
		
		return uiGroup;
	}

	public void OnCancelClick()
	{
		if (actionDelegate != null)
		{
			actionDelegate(this, FilterUiAction.Cancel);
		}
		State.msInst.PopState();
	}
	
	public void OnConfirmClick()
	{
		if (actionDelegate != null)
		{
			actionDelegate(this, FilterUiAction.Confirm);
		}
		State.msInst.PopState();		
	}
}
