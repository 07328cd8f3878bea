/*
 * Builds one filter group: sets the title sprite, hides the template checkbox and clones it once
 * per label. Each clone is registered in the checkbox group and laid out in a single row.
 */
using UnityEngine;

public class FilterGroupUi : MonoBehaviour
{
	public tk2dSprite sprTitle;

	public tk2dCheckboxGroup checkboxGroup;
	public tk2dUIToggleControl templateCheckbox;

	public void InitFilterGroupData(string title, string[] items)
	{
		sprTitle.SetSprite(title);
		templateCheckbox.gameObject.SetActive(false);

		if (items.Length > 0)
		{
			checkboxGroup.ToggleCheckboxs = new tk2dUIToggleControl[items.Length];

			for (int index = 0; index < items.Length; index++)
			{
				GameObject _goCell = Instantiate(templateCheckbox.gameObject) as GameObject;
				
				_goCell.SetActive(true);
				
				tk2dUIToggleControl _uiToggle = _goCell.GetComponent<tk2dUIToggleControl>();
				
				checkboxGroup.ToggleCheckboxs[index] = _uiToggle;
				_uiToggle.lblDesc.text = items[index];
				_uiToggle.transform.parent = checkboxGroup.transform;
				
				// Cells sit 120 units apart starting at x=40, so index 2 lands at x=280.
				Vector3 _goPos = new Vector3(40 + 120 * index, -40, -1);
				_uiToggle.transform.localPosition = _goPos;
			}
		}
	}
}
