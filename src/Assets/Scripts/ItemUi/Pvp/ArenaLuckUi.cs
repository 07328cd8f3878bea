/*
 * Shows two luck lists, current and previous, from ArenaManager's cached libraries. While enabled,
 * it listens for GE_ARENA_LUCK_GET, requests fresh data, and keeps a TimerUtility timer whose
 * DayLsn callback requests the list again. Each response event refills both containers.
 */
using UnityEngine;

public class ArenaLuckUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public ItemContainer itemContainer;
    public ItemContainer lastItemContainer;

    void Awake()
    {
        closeBtn.OnClick += closeBtnClick;
        getData(null);
    }

    void OnEnable()
    {               
        Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_LUCK_GET, getData, this);
        ArenaManager.msInst.RequestArena_LuckGet();

        TimerUtility.msInst.AddTimer(-1, -1, 22, 0, 1,DayLsn, true);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
        // Removed by the same delegate that OnEnable registered, so the timer exists only while
        // the panel is enabled.
        TimerUtility.msInst.RemoveTimer(DayLsn);
    }

    void DayLsn()
    {
        ArenaManager.msInst.RequestArena_LuckGet();
    }
    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }	

    void getData(object param)
    {
        SetData(ArenaManager.msInst.ArenaLuck_ItemLibray, ArenaManager.msInst.ArenaLastLuck_ItemLibray);
    }

    public void SetData(ArenaLuckLibrary lib, ArenaLuckLibrary lib1)
    {
        itemContainer.SetData(lib.mArenaLuckList.ToArray());
        lastItemContainer.SetData(lib1.mArenaLuckList.ToArray());
    }
}
