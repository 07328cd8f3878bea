/*
 * Level view for the islet. It keeps thirty level-info slots and refreshes them with the current
 * level ID whenever it opens or a box is opened. It also shows the buff point total, which
 * buy-buff events refresh too. IsletUI calls UpdatePage when this view is shown, turning to the
 * page that holds the current level.
 */
using UnityEngine;

public class IsletLevelUI : MonoBehaviour
{
    public tk2dUIPageView pageView;
    public tk2dUILabel pointLabel;
    public PageItemContainer pageItemContainer;

    private IsletLevelInfo[] levelInfoList;


    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_BuyBuff, OnBuyBuff, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_OpenBox, OnOpenBox, this);
        UpdateLevelInfoList();
        SetPointNumber(IsletManager.msInst.GetBuffPoint());
    }

    private void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    //设置积分值
    private void SetPointNumber(int _value)
    {
        if (!pointLabel)
        {
            Debug.LogError("pointLabel value null");
            return;
        }
        pointLabel.text = _value.ToString();
    }

    private void OnBuyBuff(object msg)
    {
        SetPointNumber(IsletManager.msInst.GetBuffPoint());
    }

    private void OnOpenBox(object msg)
    {
        UpdateLevelInfoList();
        SetPointNumber(IsletManager.msInst.GetBuffPoint());
    }

    private void UpdateLevelInfoList()
    {
        // Slots are created once and reused; the 0 and 1 placeholders are overwritten in the loop
        // below.
        if (levelInfoList == null)
        {
            levelInfoList = new IsletLevelInfo[30];
            for (int i = 0; i < levelInfoList.Length; i++)
            {
                IsletLevelInfo _info = new IsletLevelInfo();
                _info.id = 0;
                _info.first = 1;
                levelInfoList[i] = _info;
            }
        }
        int _id = IsletManager.msInst.LevelID ;
        int _first = IsletManager.msInst.IsletConfig.first;
        // Every slot receives the same ID; each cell compares it with its own index to decide glow
        // and grey.
        for (int i = 0; i < levelInfoList.Length; i++)
        {
            levelInfoList[i].id = _id ;
            levelInfoList[i].first = _first;
        }
        pageItemContainer.SetData(levelInfoList);
    }

    public void UpdatePage()
    {
        if (!pageView)
        {
            Debug.LogError("pageView value null");
            return;
        }
        int _page = 0;
        // Ten levels per page: LevelID 14 gives page 1 and 25 gives page 2; anything from 20 up
        // stays on page 2.
        if (IsletManager.msInst.LevelID >= 20)
        {
            _page = 2;
        }
        else if (IsletManager.msInst.LevelID >= 10)
        {
            _page = 1;
        }
        pageView.SetCurrentPage(_page, false);
    }
}
