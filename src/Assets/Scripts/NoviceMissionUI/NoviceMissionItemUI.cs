/*
 * Fills a fixed row of award slots from a BagItem array: slot i shows item i when it exists and is
 * hidden otherwise, then the grid is asked to reposition.
 */
using UnityEngine;

public class NoviceMissionItemUI : MonoBehaviour
{
    public UIGridCenter gridCenter = null;
    public BaseItemUi[] missionItemList = null;

    public void SetData(BagItem[] _bagItems)
    {
        // With null input maxIndex stays -1, so every slot is hidden; with 2 items and 4 slots,
        // slots 0–1 show and 2–3 hide.
        int maxIndex = -1; if (null != _bagItems) maxIndex = _bagItems.Length;
        for (int i = 0; i < missionItemList.Length; i++)
        {
            if (i < maxIndex)
            {
                missionItemList[i].gameObject.SetActive(true);
                missionItemList[i].SetData(_bagItems[i]);
            }
            else
                missionItemList[i].gameObject.SetActive(false);
        }

        if (null == gridCenter)
        {
            Debug.LogError("gridCenter value null");
            return;
        }

        gridCenter.repositionNow = true;
    }
}
