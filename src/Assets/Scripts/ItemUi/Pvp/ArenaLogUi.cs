/*
 * Shows the arena log list. Show activates the panel, which subscribes in OnEnable, and then
 * requests the log. The GE_ARENA_LOG_GET event refills the container from ArenaManager's cached
 * library.
 */
using UnityEngine;

public class ArenaLogUi : MonoBehaviour
{
    public ItemContainer itemContainer;

    void Awake()
    {
        getData(null);
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_LOG_GET, getData, this);
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this );
    }

    public void Show()
    {
        gameObject.SetActive(true);
        ArenaManager.msInst.RequestArena_LogGet();
    }

    void getData(object param)
    {
        SetData(ArenaManager.msInst.ArenaLog_ItemLibray);
    }

    public void SetData(ArenaLogLibrary lib)
    {
        itemContainer.SetData(lib.mArenaLogList.ToArray());
    }
}
