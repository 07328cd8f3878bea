/*
 * Leaderboard panel. Show activates it and requests the rank list. While enabled, it listens for
 * GE_ARENA_RANK_GET and refills from ArenaManager's cached library; it also fills once from the
 * cache on enable.
 */
using UnityEngine;

public class ArenaRankUi : MonoBehaviour
{
    public ArenaLuckUi luckUi;
    public ItemContainer itemContainer;
    public tk2dUIItem closeBtn;

    void Awake()
    {
        closeBtn.OnClick += closeBtnClick;        
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_RANK_GET, getData, this);
        getData(null);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }
    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
        ArenaManager.msInst.RequestArena_RankGet();
    }

    void getData(object param)
    {
        SetData(ArenaManager.msInst.ArenaRank_ItemLibray);
    }

    public void SetData(ArenaRankLibrary lib)
    {
        // isReset is set on every fill, both the cached fill from OnEnable and each event refresh.
        itemContainer.isReset = true;
        itemContainer.SetData(lib.mArenaRankList.ToArray());
    }
}
