using UnityEngine;

/// <summary>
/// Jump access level display
/// </summary>
public class JumpInfoUI : BaseItem
{
    #region public
    public tk2dSprite itemIconSprite;           // Level's icon
    public tk2dUILabel levelName;               // Level the name
    public tk2dUILabel openLevel;               // Open level

    public GameObject ordinaryIconObj;           // General iconv
    public GameObject eliteIconObj;              // Tough case icon

    public DebrisJumpUI debrisJump;              // Each party has a receipt themselves
    public GameObject[] starObjList;
    #endregion
    private bool isUnlock = true;

    public override void SetData(object data, int index)
    {
        mIndex = index;
        InstanceItem instanceItem = (InstanceItem)data;
        if (null == instanceItem) 
        { 
			Debug.LogError("instanceItem value null");
			return; 
		}

        // Drop item is greater than 0
        uint dropItem = (uint)instanceItem.instanceConfig.dropItem[0];
        // To activities instance does not drop something, from the copy of the lot
        if (dropItem != 0) { itemIconSprite.SetSprite(instanceItem.instanceConfig.icon); }

        // Level star settings
        SetStar(instanceItem.star);
        levelName.text = instanceItem.instanceConfig.name;


        // Choose not to show general
        bool isOrdinary = instanceItem.ChapterConfig.difficult == 1;
        ordinaryIconObj.SetActive(isOrdinary);
        eliteIconObj.SetActive(!isOrdinary);

        // Has been opened in the text and not show many times
        isUnlock = instanceItem.unlock;
        if (instanceItem.unlock)
        {
            openLevel.color = new Color32(11, 136, 32, 255);
            openLevel.text = "(" + instanceItem.leftTimes + "/" + instanceItem.instanceConfig.times + ")";       
        }
        else      
        {
            openLevel.color = new Color32(147, 25, 22, 255);
            openLevel.text = "(" + Utility.GetFormatString(300063) + ")";
        }
    }

    private void SetStar(int _star)
    {
        if (null == starObjList) 
        { 
			Debug.LogError("starObjList value null");
			return;
		}
        for (int i = 0; i < starObjList.Length; i++)
        {
            starObjList[i].SetActive(i < _star);
        }
    }

    #region callback method
    /// <summary>
    /// To narrative layer set level
    /// </summary>
    void OnClick()
    {
        if (!isUnlock) { return; }          // If the lock returns directly

        if (null == debrisJump) { 
			Debug.LogError("debrisJump value null");
			return; 
		}
        debrisJump.SetJumpInfo(mIndex);
    }
    #endregion
}
