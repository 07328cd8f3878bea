/*
 * Shows one prize box in an islet reward list and turns clicks into a reward preview or an
 * open-box request. SetData stores the index and level info that both handlers need, so it must
 * run first.
 */
using UnityEngine;

public class IsletPrizeCellUI : BaseItem
{

    public GameObject closeObject;
    public GameObject unlockObject;
    public GameObject openObject;
    public IsletRewardUI isletRewardUI;

    private int rewardIndex = 0;
    private IsletLevelInfo isletLevelInfo = null;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data, int index)
    {
        rewardIndex = index;
        isletLevelInfo = (IsletLevelInfo)data;

        // With level id 3, cells 0 to 2 show open, cell 3 shows unlock, and cells 4 and up show
        // closed.
        if(isletLevelInfo.id == index)
        {
            closeObject.SetActive(false);
            unlockObject.SetActive(true);
            openObject.SetActive(false);
        }
        else if(isletLevelInfo.id < index)
        {
            closeObject.SetActive(true);
            unlockObject.SetActive(false);
            openObject.SetActive(false);
        }
        else
        {
            closeObject.SetActive(false);
            unlockObject.SetActive(false);
            openObject.SetActive(true);
        }
    }

    private void OnCheckReward()
    {
        if (!isletRewardUI)
        {
            Debug.LogError("alcatrazCloseBoxRewardUI value null");
            return;
        }

        // Box ids are offset by first; for example, index 2 with first 100 gives box 102.
        int boxId = rewardIndex + isletLevelInfo.first;
        isletRewardUI.ShowReward(boxId);
    }

    private void OnUnlockPrizeClick()
    {
        if (isletLevelInfo == null)
        {
            Debug.LogError("isletLevelInfo value null");
            return;
        }

        // Uses id rather than the cell index; in the unlock state the two are equal.
        IsletManager.msInst.RequestIsletOpenbox(isletLevelInfo.id + isletLevelInfo.first);
    }
}
