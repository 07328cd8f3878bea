/*
 * Arena challenge list panel. While enabled, it listens for list data, PVP results, the dare-rank
 * response and team setup. List and dare events refill the container from ArenaManager's cached
 * library, while a result event either refills from the cache or requests new data. Setting an
 * attack team triggers the dare request for the opponent chosen in ArenaRandomItemUi.
 */
using UnityEngine;

public partial class ArenaRandomUi : MonoBehaviour
{
    public ItemContainer itemContainer;
    public tk2dUIItem rankBtn;
    public tk2dUIItem luckBtn;
    public ArenaRankUi rankUi;
    public ArenaLuckUi luckUi;
    public tk2dTextMesh rankObj;

    void Start()
    {
        rankBtn.OnClick += rankBtnClick;
        luckBtn.OnClick += luckBtnClick;
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ARENA_GET, getData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_PVPRESULT_GET, RefreshData, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_PVP_DARERANK, EnterPvp, this);
        getData(null);
        Events.msInst.AddEventListener(enumGameEvent.GE_TEAM_SET, teamSetRes, this);
    }

    public void teamSetRes(object param)
    {
        // param must be a boxed TeamType; any type other than Pvp_Attack is ignored.
        TeamType teamType = (TeamType)param;
        if (teamType == TeamType.Pvp_Attack)
        {
            PvpManager.msInst.RequestDareRank(ArenaManager.msInst.DardUID);
        }
    }

    void OnDisable()
    {
        ArenaRandomUiTutorialEx.ClearTutorialData(this);
        Events.msInst.RemoveEventListener(this);
    }
    void rankBtnClick()
    {
        rankUi.Show();        
    }   

    void luckBtnClick()
    {
        luckUi.Show();
    }

    void EnterPvp(object param)
    {
        getData(null);
    }
    public void RefreshData(object param)
    {          
        // null refills from the cache; true requests fresh arena data, whose GE_ARENA_GET event
        // then refills; false does nothing.
        if(param != null)
        {
            bool isdare = (bool)param;
            if (isdare)
                ArenaManager.msInst.RequestArena_Get();
        }
        else
            getData(null);
    }

    public void ShowData()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // If the panel was inactive, OnEnable has already filled it from the cache; true then asks
        // for current data.
        RefreshData(true);
    }

    void getData(object param)
    {
        SetData(ArenaManager.msInst.ArenaRandom_ItemLibray);
    }
}
