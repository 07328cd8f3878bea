using UnityEngine;

public class ItemJumpInfo
{
    public int itemId;
    public int itemNum;
    public int needCount;
}

public class ItemJumpUI : MonoBehaviour 
{
    #region public
    public tk2dSprite    itemIconSprite;     // Item
    public tk2dUILabel   itemNumber;         // Number
    public tk2dUILabel   itemName;           // Reels
    public tk2dUILabel   itemDesc;           // The approach
    public GameObject    itemListObj;
    public DebrisJumpUI  debrisJumpUI;       // The path list
    #endregion

    #region Unity frame call
    void OnEnable()                         
	{
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.Jump);
    }


    void OnDisable()                           
	{
		Events.msInst.RemoveEventListener(this);
        Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.Jump);
	}
    #endregion 
    #region Data and set display
    /// <summary>
    /// From mainUI Set data
    /// </summary>
    /// <param name="_itemJumpInfo"> MainUI data package </param>
    public void OnItemJumpInfo(ItemJumpInfo _itemJumpInfo)
    {
        SetItemInfo(_itemJumpInfo.itemId, _itemJumpInfo.itemNum, _itemJumpInfo.needCount);       // Set item display
        SetItemPath(_itemJumpInfo.itemId);      // Set the narrative way
    }

    /// <summary>
    /// Set item display
    /// </summary>
    /// <param name="_itemID"> Item id</param>
    /// <param name="_itemNum">Owned</param>
    /// <param name="_needCount">It is necessary</param>
    private void SetItemInfo(int _itemID, int _itemNum, int _needCount)
    {
        UIUtility.SetHeadSpriteName(itemIconSprite, (uint)_itemID);
        
        if (_needCount > 0)
        {
            itemNumber.text = "(" + _itemNum + "/" + _needCount + ")";
        }
        else
        {            
            itemNumber.text = "[B1612D]" + Utility.GetFormatString(300019, "[-][FFFFFF] " + _itemNum + " [-][B1612D]") + "[-]";
        }
    }

    /// <summary>
    /// Set the access path
    /// </summary>
    /// <param name="_itemID">Item id</param>
    private void SetItemPath(int _itemID)
    {
        if (!ConfigMgr.Instance.JumpJump.configs.ContainsKey(_itemID))
        {
            Debug.LogError("JumpJump Configs " + _itemID + " value null");
            return;
        }
        JumpJumpConfig config = ConfigMgr.Instance.JumpJump.configs[_itemID];
        itemDesc.text = config.desc;

        // Empty description: show the level list
        if (config.desc == null || string.Empty == config.desc)
        {
            if (null == debrisJumpUI) 
            { 
				Debug.LogError("debrisJumpUI value null");
				return; 
			}
            SetItemListActive(true);
            // Also to judge whether the existence of the path
            debrisJumpUI.SetData(_itemID);
        }
        else      // How to get the board display
        {
            if (null == itemName) 
            { 
				Debug.LogError("itemName value null");
				return; 
			}
            if (null == debrisJumpUI) 
            { 
				Debug.LogError("debrisJumpUI value null");
				return; 
			}
            if(!ConfigMgr.Instance.ItemItem.configs.ContainsKey(_itemID))
            {
                Debug.LogError("ItemItem configs not " + _itemID + " id value");
                return;
            }
            SetItemListActive(false);
            itemName.text = ConfigMgr.Instance.ItemItem.configs[_itemID].name;
        }
    }

    private void SetItemListActive(bool _isActive)
    {
        if (null == itemListObj) 
        { 
			Debug.LogError("itemListObj value null");
			return;
		}
        itemListObj.SetActive(_isActive);
    }

    #endregion
    private void OnCloseJump()
    {
        Destroy(gameObject);
    }
}
