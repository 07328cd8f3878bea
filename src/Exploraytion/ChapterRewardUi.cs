/*
 * Chapter star-progress panel. Show gets a chapter's reward data from ChapterManager and shows its
 * boxes with stars earned against the maximum. While enabled, it re-shows on reward and
 * chapter-history events. A logout listener, added in Start and removed in OnDestroy, clears the
 * cached data, so those events do nothing until Show runs again.
 */
using System.Linq;
using UnityEngine;

using ChapterNP;

public class ChapterRewardUi : MonoBehaviour
{
    public ItemContainer itemContainer;
    public tk2dUILabel progressObj1;
    public tk2dUILabel progressObj2;
    private GameEventCallBack eventCallback;
    private GameEventCallBack eventCallback1;

    private ChapterRewardLibrary mData;

    void Start()
    {
        // The callback is kept in a field so OnDestroy can remove this same listener.
        eventCallback = new GameEventCallBack(OnLogOut);
        Events.msInst.AddEventListener(enumGameEvent.GE_LOGOUT, eventCallback);
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_PveRecvReward , getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Chapter_History, RefreshPveData, this);
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(eventCallback);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void RefreshPveData(object param)
    {
        if (mData != null)
        {
            // A history change fetches the data again before showing; getData only reuses the
            // chapter id.
            mData = ChapterManager.msInst.getChapterRewardData(mData.chapterConfig.id);
            Show(mData.chapterConfig.id);
        }
    }

    void getData(object param)
    {
        if (mData != null)
        {
            Show(mData.chapterConfig.id);
        }
    }

    public void Show(int chapterId)
    {
        mData = ChapterManager.msInst.getChapterRewardData(chapterId);
        itemContainer.SetData(mData.rewardList.ToArray());
        progressObj1.text = mData.stars.ToString();
        progressObj2.text = mData.maxStars.ToString();
    }

    void OnLogOut(object param)
    {
        mData = null;
    }
}
