/*
 * Base grid cell that forwards its confirm button to actionDelegate as SELECTED_CONFIRM;
 * subclasses override the empty SetUIData, SetEditing and SetSelected to draw themselves.
 */
using UnityEngine;

public class SelectGridViewCell : tk2dUIGridViewCell
{
	public tk2dUIItem btnSelectedConfirm;
    public SelectGridViewCellDelegate actionDelegate;

    public void Awake()
    {
        btnSelectedConfirm.OnClick += OnSelectedConfirmClick;
    }

    public virtual void SetUIData(BagItem item)
    {
    
    }

    public virtual void SetEditing(bool editing)
    {
	
    }

	public virtual void SetSelected(bool selected)
	{

	}

	void OnSelectedConfirmClick()
	{
		if (actionDelegate != null)
		{
			actionDelegate(this, SelectGridViewCellAction.SELECTED_CONFIRM);
		}
	}
}
