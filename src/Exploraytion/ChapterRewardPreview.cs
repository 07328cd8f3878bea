/*
 * Preview popup for one chapter star-reward box. Show lists the box's rewards and star count and
 * sets the buttons by claim state. While enabled, it re-shows from ChapterManager's reward data
 * when chapter history changes, and it hides itself when a chapter box is opened.
 */
using System.Linq;
using UnityEngine;

using ChapterNP;
using StorageNP;

public class ChapterRewardPreview : MonoBehaviour
{
    public tk2dUILabel starObj;
    public tk2dUIItem confirmBtn;
    public tk2dUIItem confirmedBtn;
    public ItemContainer itemContainer1;
    public tk2dUIItem closeBtn;
    public GameObject effPos;
    private ChapterRewardItem mItem;

    void Start()
    {
        confirmBtn.OnClick += confirmBtnClick;
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Chapter_History, RefreshPveData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Open_Chapter_Box, getData, this);
    }


    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    void RefreshPveData(object param)
    {
        if (mItem != null)
        {
            ChapterRewardLibrary library = ChapterManager.msInst.getChapterRewardData(mItem.chapterId);
            // It refreshes only when the reward list still has an entry at the stored index.
            if (library != null && library.rewardList.Count > mItem.index)
            {
                Show(library.rewardList[mItem.index]);
            }
        }
    }

    void getData(object param)
    {
        gameObject.SetActive(false);
    }

    void confirmBtnClick()
    {
        // Asks the manager to open the shown box by chapter id and index.
        ChapterManager.msInst.RequestChapter_OpenChapterBox(mItem.chapterId, mItem.index);
    }

    public void Show(ChapterRewardItem item)
    {
        mItem = item;
        gameObject.SetActive(true);
        itemContainer1.SetData(mItem.rewardList.ToArray());
        starObj.text = mItem.maxStars.ToString();

        // Unclaimed boxes hide both buttons; claimed boxes show the confirmed button with its
        // state set by SetUIItemState.
        if (!mItem.isRecv)
        {
            confirmedBtn.gameObject.SetActive(false);
            confirmBtn.gameObject.SetActive(false);
        }
        else
        {
            confirmedBtn.gameObject.SetActive(true);
            confirmBtn.gameObject.SetActive(false);
            Utility.SetUIItemState(confirmedBtn, true);
        }
    }
}
