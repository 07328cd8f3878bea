/*
 * Plays back quick-finish results one entry at a time. For non-empty data, SetData resets the
 * list, shows the first entry at once and then adds one every 0.5 seconds, with a mask blocking
 * input. After the last entry it removes the mask, stops the repeat, clears the manager's
 * quick-finish flag and shows a pending level-up popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ChapterNP;

public class ChapterCleanupUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public ItemContainer itemContainer;
    public GameObject maskObj;
    private ChapterNP.QuickFinish.ResponseItemData[] mDatas;
    /// <summary>
    /// -1 means nothing has been shown yet; ShowData increments it before use.
    /// </summary>
    private int index = -1;
    private List<ChapterNP.QuickFinish.ResponseItemData> list = new List<ChapterNP.QuickFinish.ResponseItemData>();
    public void Start()
    {
        this.closeBtn.OnClick += closeBtnClick;
    }

    void OnDisable()
    {
        this.ClearTutorialData();
    }

    private void closeBtnClick()
    {
        Destroy(gameObject);
    }

    public void SetData(ChapterNP.QuickFinish.ResponseItemData[] datas)
    {
        itemContainer.isReset = true;
        if (datas != null && datas.Length > 0)
        {
            mDatas = datas;
            maskObj.SetActive(true);
            list.Clear();

            index = -1;
            
            ShowData();
            // The first call is made directly, so the first entry appears without waiting 0.5
            // seconds.
            InvokeRepeating("ShowData", 0.5f, 0.5f);
        }
        else
        {
            // With null or empty data the container is cleared and no playback starts.
            list.Clear();
            index = -1;
            itemContainer.SetData(list.ToArray());
        }
    }
   

    private void ShowData()
    {
        index++;
        if (index < mDatas.Length)
        {
            Audio.msInst.PlayAudioEffect("sound_ckhdwp");
            list.Add(mDatas[index]);
            // The newest entry is selected, and the grid view value is set to 1 after each add.
            itemContainer.selIndex = list.Count - 1;
            // This tells the item UIs whether the entry being added is the last one.
            ChapterCleanupItemUi.isShow = index == mDatas.Length - 1;
            itemContainer.SetData(list.ToArray());
            (itemContainer as GridViewItemContainer).gridView.Value = 1;

        }
        else
        {
            maskObj.SetActive(false);
            Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick, null);
            CancelInvoke("ShowData");

            ChapterManager.msInst.isInQuickFinish = false;
            if (MainLevelupUi.isShowing)
            {
                UiTransmit.msInst.GetAlertUi().levelUpItem.Show();
            }
        }
    }
}
