/*
 * Path list for one item. SetData takes an item id, shows the item's name and passes the id to a
 * JumpInstanceItemLibrary, which supplies the instance items that fill the grid. Clicking a row in
 * JumpInfoUI calls SetJumpInfo, which asks the library for that instance and shows it in an
 * InstanceJumpUI placed as an extra row inside the grid. UpdateInstanceItem redraws the grid,
 * moves the InstanceJumpUI below the selected instance and scrolls to it. A team-set flag decides,
 * on disable, whether the library keeps its data.
 */
using UnityEngine;

public class DebrisJumpUI : MonoBehaviour 
{
    #region public
    public tk2dUILabel     itemName;      // Item name
	public InstanceJumpUI  instanceJumpUI;
    public GridViewItemContainer gridViewItemContainer;
    #endregion
    
	#region Unity frame call
    private bool teamSet = false;
    private bool isBattleDisable = false;
    private JumpInstanceItemLibrary jumpInstanceItemLibrary = new JumpInstanceItemLibrary();
    /// <summary>
    /// If OnTeamSet has fired since the last disable, the library data is kept and isBattleDisable
    /// is set; otherwise the library is cleared. The flag is then reset, so each disable decides
    /// afresh.
    /// </summary>
    private void OnDisable()                           
	{
        if (!teamSet)
        {
            isBattleDisable = false;
            jumpInstanceItemLibrary.ClearAll();
        }
        else
        {
            isBattleDisable = true;
        }
		DebrisJumpUITutorialEx.ClearTutorialData(this);
		Events.msInst.RemoveEventListener(this);
        teamSet = false;
    }
    #endregion 
	#region call back
    private void OnTeamSet(object obj)
    {
        teamSet = true;
    }
    private void CleanUpRes(object obj)
    {
		UpdateInstanceItem ();
    }
    private void InstanceRefreshRes(object obj)
    {
		UpdateInstanceItem ();
    }
	#endregion 
    #region Set data
    /// <summary>
    /// Set the outer layer of the jump data
    /// </summary>
    /// <param name="_itemID">parame id</param>
    public void SetData(int _itemID)
    {
        // An unknown id returns without changing the name label or the library.
        if (!ConfigMgr.Instance.ItemItem.configs.ContainsKey(_itemID))
        {
            return;
        }
        ItemItemConfig config = ConfigMgr.Instance.ItemItem.configs[_itemID];
        itemName.text = config.name;
        jumpInstanceItemLibrary.SetItemID(_itemID);
        UpdateInstanceItem();
    }

    /// <summary>
    /// Set inner level jump data
    /// </summary>
    /// <param name="_index">Level index (instancejump.csv in the $_index)</param>
    public void SetJumpInfo(int _index, bool _isUpdateShowInstanceJumpState = true)
    {
        if (null == instanceJumpUI) 
        { 
			Debug.LogError("instanceJumpUI value null");
			return; 
		}

        // A null item from the library leaves the panel as it was.
        InstanceItem item = jumpInstanceItemLibrary.GetInstanceItem(_index, _isUpdateShowInstanceJumpState);
        if (item == null)
        {
            return;
        }

        SetInstanceJumpActive(jumpInstanceItemLibrary.ShowInstanceJump);
        instanceJumpUI.SetData(item);
        UpdateInstanceItem();
    }

	private void UpdateInstanceItem(){
        if (null == gridViewItemContainer)
        {
            Debug.LogError("gridViewItemContainer value null");
            return;
        }

        #region refresh
        // Without a jump config in the library there is nothing to lay out.
        if (jumpInstanceItemLibrary.JumpConfig == null)
        {
            return ;
        }
        #endregion

        SetInstanceJumpActive(jumpInstanceItemLibrary.ShowInstanceJump);

        Vector3 localPosition = instanceJumpUI.transform.localPosition;
        // The panel's y is the negative of its row offset; with InstanceIndex 2 and a row pitch of
        // 80, it sits at -240.
        instanceJumpUI.transform.localPosition = new Vector3(localPosition.x, -GetInstanceJumpY(), localPosition.z);    // Instance in the first line
        gridViewItemContainer.NewLineIndex = jumpInstanceItemLibrary.ShowInstanceIndex;     // Add a new line before level
        gridViewItemContainer.SetData(jumpInstanceItemLibrary.InstanceItemArray);
        gridViewItemContainer.gridView.ScrollToRow(GetScrollToRow()); // Update the length of the scroll
    }

    private void SetInstanceJumpActive(bool _isActive)
    {
        if (null == instanceJumpUI) 
        { 
			Debug.LogError("instanceJumpUI value null");
			return; 
		}
        instanceJumpUI.gameObject.SetActive(_isActive);
    }

    /// <summary>
    ///  Update the length of the scroll bar
    /// </summary>
    /// <returns></returns>
    private int GetScrollToRow()
    {
        if (null == jumpInstanceItemLibrary)
        {
            Debug.LogError("jumpInstanceItemLibrary value null");
            return 0;
        }

        // With the panel shown, the grid scrolls to row InstanceIndex; otherwise it scrolls one
        // row earlier. For example, InstanceIndex 4 gives row 4 or row 3, and any result below
        // zero becomes 0.
        int endValue = jumpInstanceItemLibrary.InstanceIndex + 1;
        if (!jumpInstanceItemLibrary.ShowInstanceJump)
        {
            return endValue - 2 <= 0 ? 0 : endValue - 2;
        }

        return endValue - 1 <= 0 ? 0 : endValue - 1;
    }

    private float GetInstanceJumpY()
    {
        if (null == jumpInstanceItemLibrary)
        {
            Debug.LogError("jumpInstanceItemLibrary value null");
            return -1; ;
        }
        // When the panel is hidden, an offset of 1000 rows is used, which places it far past the
        // listed rows.
        return ( jumpInstanceItemLibrary.ShowInstanceJump ? jumpInstanceItemLibrary.InstanceIndex + 1 : 1000) * GetGridViewCellSizeY();
    }

    private float GetGridViewCellSizeY()
    {
        if (null == gridViewItemContainer)
        {
            Debug.LogError("gridViewItemContainer value null");
            return -1;
        }
        // Row pitch is cell height plus spacing; for example, 70 + 10 = 80.
        return gridViewItemContainer.gridView.cellSize.y + gridViewItemContainer.gridView.spacing;
    }

    #endregion
}
