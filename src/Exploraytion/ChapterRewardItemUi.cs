/*
 * One chapter star-reward box. SetData picks a state object (0 unfinished, 1 claimable, 2 claimed)
 * and shows the star count. Clicking a claimable box requests opening it; any other click opens
 * the preview.
 */
using System;
using UnityEngine;

using ChapterNP;

public class ChapterRewardItemUi : BaseItem
{
    public GameObject[] stateObjs;
    public tk2dUIItem backBtn;
    public tk2dUILabel starObj;
    public ChapterRewardPreview preview;
    private ChapterRewardItem mItem;

    void Start()
    {
        backBtn.OnClick += backBtnClick;
    }

    void backBtnClick()
    {
        // Only boxes whose condition is met and that are not yet claimed send the open request.
        if (!mItem.isRecv && mItem.isCondition)
        {
            ChapterManager.msInst.RequestChapter_OpenChapterBox(mItem.chapterId, mItem.index);
        }
        else
        {
            preview.Show(mItem);
        }
    }

    public override void SetData(System.Object data)
    {
        mItem = data as ChapterRewardItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            int index = 0;
            if (mItem.isCondition)
            {
                if (mItem.isRecv)
                {
                    //领取 2
                    index = 2;
                }
                else
                {
                    //活动中 1
                    index = 1;
                }
            }
            else
            {
                //未完成 0
            }
            // Only the object at the chosen state index is active; null data hides the whole item
            // instead.
            for (int i = 0; i < stateObjs.Length; i++)
            {
                stateObjs[i].SetActive(index == i);
            }
            starObj.text = mItem.maxStars.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
