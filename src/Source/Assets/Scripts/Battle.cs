/*
 * Runs one battle scene. At startup it picks a map from the game state and the PVE win conditions,
 * loads the map under the map UI node, and schedules the battle-start prefab after a delay. It
 * also pools floating number tips (_NumUnit): callers borrow them with BorrowUnit and hand them
 * back with ReturnUnit, and idle units of the same type are reused. Game events registered in
 * OnEnable send camp hits to the map's progress bar and send focus enter and exit to a mask and to
 * each actor's UT mode. The static msInst points at the live instance from Awake until OnDestroy
 * clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled tip: the prefab instance, its TipNumUpt, the type that borrow requests are matched
/// against, and idle, which is false while a caller holds the unit.
/// </summary>
public class _NumUnit
{
    public TNUType mtype;
    public GameObject go;
    public TipNumUpt tip;
    public bool idle = true;
    /// <summary>
    /// Reset to 0 on every borrow; oripos keeps the position last passed to Init.
    /// </summary>
    public float elapsed = 0f;    
    public Vector3 oripos = Vector3.zero;

    public _NumUnit(TNUType type)
    {
        mtype = type;
    }
    public void Init(Vector3 p, Vector3 s)
    {
        oripos = p;
        go.transform.position = p;
        go.transform.localScale = s;
    }
    /// <summary>
    /// Changes only the alpha of each tk2d sprite under the unit whose own object is active,
    /// keeping its RGB; inactive children keep their old alpha.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        tk2dBaseSprite[] _spr = this.go.GetComponentsInChildren<tk2dBaseSprite>();
        if (_spr != null)
        {
            Color _color;
            for (int j = 0; j < _spr.Length; j++)
            {
                if (_spr[j].gameObject.activeSelf)
                {
                    _color = _spr[j].color;
                    _color.a = alpha;
                    _spr[j].color = _color;
                }
            }
        }
    }
    /// <summary>
    /// Destroys the instance and drops both references; Battle.OnDestroy calls this for every
    /// cached unit.
    /// </summary>
    public void Dispose()
    {
        if (this.go != null)
        {
            GameObject.Destroy(this.go);
        }
        this.go = null;
        this.tip = null;
    }
}

public class Battle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before Awake and after destruction.
    /// </summary>
    public static Battle msInst = null;
    private MapType mMapType = MapType.MT_DongXue;

    /// <summary>
    /// Holds every tip ever created, idle or busy; BorrowUnit adds to it, and units are disposed
    /// only in OnDestroy.
    /// </summary>
    private List<_NumUnit> mCacheNums = null;
    public Transform mPveUiTrans = null;
    public Transform mPvpUiTrans = null;
    public Transform mMapUiTrans = null;
    public Transform mFocusMask = null;

    /// <summary>
    /// The delegates are built once in Awake so the same instances go to both AddEventListener and
    /// RemoveEventListener.
    /// </summary>
    private GameEventCallBack mRoleInfoUpdate = null;
    private GameEventCallBack mRoleLevelUp = null;
    private GameEventCallBack mCampBehit = null;
    private GameEventCallBack mEnterFocus = null;
    private GameEventCallBack mExitFocus = null;

    private Dictionary<MapType, string> mMaps = null;
    private MapInfo mMapInfo = null;

    public BattleOps mBattleOps = null;

    private void Awake()
    {
        msInst = this;

        mCacheNums = new List<_NumUnit>();

        mRoleInfoUpdate = new GameEventCallBack(OnRoleInfoUpdate);
        mRoleLevelUp = new GameEventCallBack(OnRoleLevelUp);
        mCampBehit = new GameEventCallBack(OnCampBehit);
        mEnterFocus = new GameEventCallBack(OnEnterFocus);
        mExitFocus = new GameEventCallBack(OnExitFocus);

        mMaps = new Dictionary<MapType, string>();
        mMaps.Add(MapType.MT_PassRoom, "Map/map_passroom");
        mMaps.Add(MapType.MT_Pvp, "Map/map_pvp");
        mMaps.Add(MapType.MT_DongXue, "Map/dongxue/map");
        mMaps.Add(MapType.MT_Night, "Map/night/map");
        mMaps.Add(MapType.MT_Night2, "Map/night2/map");
        mMaps.Add(MapType.MT_Xuedi, "Map/xuedi1/map");
        mMaps.Add(MapType.MT_Senlin, "Map/senlin1/map");
        mMaps.Add(MapType.MT_SuSha1, "Map/susha1/map");
        mMaps.Add(MapType.MT_SuSha2, "Map/susha2/map");
        mMaps.Add(MapType.MT_SuSha3, "Map/susha3/map");
        mMaps.Add(MapType.MT_SuSha4, "Map/susha4/map");
        mMaps.Add(MapType.MT_JinGong10, "Map/attack10/map");
        mMaps.Add(MapType.MT_JinGong11, "Map/attack11/map");
        mMaps.Add(MapType.MT_JinGong12, "Map/attack12/map");
        mMaps.Add(MapType.MT_JinGong13, "Map/attack13/map");
        mMaps.Add(MapType.MT_JinGong20, "Map/attack20/map");
        mMaps.Add(MapType.MT_JinGong21, "Map/attack21/map");
        mMaps.Add(MapType.MT_JinGong22, "Map/attack22/map");
        mMaps.Add(MapType.MT_JinGong23, "Map/attack23/map");
        mMaps.Add(MapType.MT_Shilian, "Map/xiqing/map");
        // Default pick. Random.Range with int bounds excludes the upper bound, so this casts a
        // value from 2 to 6. Start may replace it in PVE and does not use it in PVP.
        mMapType = (MapType)UnityEngine.Random.Range(2, 7);
    }
    private void Start()
    {
        // A larger gval shortens every StartBattle delay below.
        float _gval = UiTransmit.msInst.GetGVal();

        if (State.msInst.GetGameState() == enumGameState.GS_PVE)
        {
            mPveUiTrans.gameObject.SetActive(true);
            mPvpUiTrans.gameObject.SetActive(false);
            mMapUiTrans.localPosition = new Vector3(0, 150, 400);

            PveCondition _pcond = PveManager.msInst.GetBattleCond();
            EBattleType _battletype = PveManager.msInst.GetBattleType();
            if (_battletype == EBattleType.Trial_Diamond)
            {
                mMapType = MapType.MT_Shilian;
            }
            else
            {
                // Win type 3 draws from 8 to 11; win type 5 draws from 18 to 21 for Trial_Exp and
                // from 13 to 16 otherwise; other win types keep the Awake pick. Trial_Diamond
                // skips all of these and uses MT_Shilian.
                if (_pcond.GetWinType() == 3)
                {
                    mMapType = (MapType)UnityEngine.Random.Range(8, 12);
                }
                else if (_pcond.GetWinType() == 5)
                {
                    if (_battletype == EBattleType.Trial_Exp)
                    {
                        mMapType = (MapType)UnityEngine.Random.Range(18, 22);
                    }
                    else
                    {
                        mMapType = (MapType)UnityEngine.Random.Range(13, 17);
                    }
                }
            }

            // For win types other than 3 and 5, the pass-room map is attached first and the chosen
            // map is attached after it.
            if (_pcond.GetWinType() != 3 && _pcond.GetWinType() != 5)
            {
                GameObject mapPass = ResPool.msInst.LoadUIByDefault(mMaps[MapType.MT_PassRoom]);
                Utility.AttachNode(mMapUiTrans, mapPass.transform, mMapUiTrans.name, false);
            }

            GameObject map = ResPool.msInst.LoadUIByDefault(mMaps[mMapType]);
            Utility.AttachNode(mMapUiTrans, map.transform, mMapUiTrans.name, false);
            // Only the PVE path stores MapInfo; in PVP it stays null, and NotifyCastleShow and
            // NotifyCastleHp check for that.
            mMapInfo = map.GetComponent<MapInfo>();

            // With gval 0.2, win type 5 waits 1.0 + 0.5 = 1.5 s, other win types wait 0.7 + 0.5 =
            // 1.2 s, and PVP waits 0.75 + 0.5 = 1.25 s.
            if (_pcond.GetWinType() == 5)
            {
                Invoke("StartBattle", 1.0f + (0.7f - _gval));
            }
            else
            {
                Invoke("StartBattle", 0.7f + (0.7f - _gval));
            }

        }
        else if (State.msInst.GetGameState() == enumGameState.GS_PVP)
        {
            mPveUiTrans.gameObject.SetActive(false);
            mPvpUiTrans.gameObject.SetActive(true);
            mMapUiTrans.localPosition = new Vector3(0, 250, 400);

            GameObject map = ResPool.msInst.LoadUIByDefault(mMaps[MapType.MT_Pvp]);
            Utility.AttachNode(mMapUiTrans, map.transform, mMapUiTrans.name, false);

            Invoke("StartBattle", 0.75f + (0.7f - _gval));
        }
        else
        { 
        }
    }

    public MapInfo GetMapInfo()
    {
        return mMapInfo;
    }
    /// <summary>
    /// Called by name through Invoke from Start.
    /// </summary>
    private void StartBattle()
    {
        ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/zhandoukaishi");
    }
    private void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, mRoleInfoUpdate);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_LEVELUP, mRoleLevelUp);
        Events.msInst.AddEventListener(enumGameEvent.GE_CampBehit, mCampBehit);
        Events.msInst.AddEventListener(enumGameEvent.GE_ActorEnterFocus, mEnterFocus);
        Events.msInst.AddEventListener(enumGameEvent.GE_ActorExitFocus, mExitFocus);
    }
    private void OnDestroy()
    {
        GameObject _uibase = null;
        int i = 0;

        // Destroy is deferred to the end of the frame, so childCount does not shrink during this
        // loop and every child is visited.
        for (i = 0; i < mMapUiTrans.childCount; i++)
        { 
            _uibase = mMapUiTrans.GetChild(i).gameObject;
            Destroy(_uibase);
        }

        Events.msInst.RemoveEventListener(enumGameEvent.GE_ROLE_INFO, mRoleInfoUpdate);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_ROLE_LEVELUP, mRoleLevelUp);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_CampBehit, mCampBehit);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_ActorEnterFocus, mEnterFocus);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_ActorExitFocus, mExitFocus);

        for (i = 0; i < mCacheNums.Count; i++)
        {
            if (mCacheNums[i] != null)
            {
                mCacheNums[i].Dispose();
            }
        }
        mCacheNums.Clear();
        mCacheNums = null;

        mPveUiTrans = null;
        mPvpUiTrans = null;
        mMapUiTrans = null;
        mFocusMask = null;

        mRoleInfoUpdate = null;
        mRoleLevelUp = null;
        mCampBehit = null;
        mEnterFocus = null;
        mExitFocus = null;

        mMaps.Clear();
        mMaps = null;
        mMapInfo = null;

        mBattleOps = null;
        msInst = null;
    }

    /// <summary>
    /// Disabling BattleOps runs its OnDisable, which cancels any hero still being dragged.
    /// </summary>
    public void ActiveOps()
    {
        if (this.mBattleOps != null)
        {
            this.mBattleOps.enabled = true;
        }
    }
    public void UnActiveOps()
    {
        if (this.mBattleOps != null)
        {
            this.mBattleOps.enabled = false;
        }
    }
    private void OnRoleInfoUpdate(object param)
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
    }
    private void OnRoleLevelUp(object param)
    {
        RoleInfo mainRoleInfo = RoleManager.msInst.RoleInfo;
        UiTransmit.msInst.GetAlertUi().ShowLevelUp(mainRoleInfo);
    }
    /// <summary>
    /// The param is cast to the Actor that was hit. A monster-camp hit sets the map progress from
    /// that actor's HP progress, and any hit plays the map's hit animation.
    /// </summary>
    private void OnCampBehit(object param)
    {
        Actor _actor = (Actor)param;
        if (_actor != null)
        {
            if (_actor.IsMonsterCamp())
            {
                mMapInfo.SetMapProg(_actor.GetHpProg());
            }
            if (mMapInfo != null)
            {
                mMapInfo.MapBeHitAnim();
            }
        }
    }
    /// <summary>
    /// Acts only when the map has a block and its mMapType is 0: it shows the block and starts the
    /// progress fall.
    /// </summary>
    public void NotifyCastleShow()
    {
        if (mMapInfo != null && mMapInfo.mBlock != null)
        {
            if (mMapInfo.mMapType == 0)
            {
                mMapInfo.mBlock.gameObject.SetActive(true);
                mMapInfo.MapProgFall();
            }
        }
    }
    public void NotifyCastleHp(float prog)
    {
        if (mMapInfo != null)
        {
            // Values of 1 or more are ignored, so a full-HP report never writes to the bar.
            if (prog < 1.0f)
            {
                mMapInfo.SetMapProg(prog);
            }
        }
    }
    /// <summary>
    /// The unit stays in mCacheNums, so the next BorrowUnit of the same type can take it again.
    /// </summary>
    public void ReturnUnit(_NumUnit unit)
    {
        if (unit != null)
        {
            unit.idle = true;
            unit.go.SetActive(false);
        }
    }
    /// <summary>
    /// Takes the first idle cached unit of the same type, or builds a new one from that type's
    /// prefab, parents it to the tips root and adds it to the pool. Either way the unit leaves
    /// busy, with elapsed at 0 and its object active. Example: two hurt borrows with no return make
    /// two hurt units; after one is returned, the next hurt borrow reuses it, while a heal borrow
    /// still creates a new unit.
    /// </summary>
    public _NumUnit BorrowUnit(TNUType type)
    {
        _NumUnit _unit = null;

        for (int i = 0; i < mCacheNums.Count; i++)
        {
            if (mCacheNums[i].idle && mCacheNums[i].mtype == type)
            {
                _unit = mCacheNums[i];
                break;
            }
        }

        if (_unit == null)
        {
            _unit = new _NumUnit(type);
            // Heal and hurt tips are reset with Set(0, false); miss and rmp tips are used as
            // loaded.
            if (type == TNUType.heal)
            {
                _unit.go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/tip_heal");
                _unit.tip = _unit.go.GetComponent<TipNumUpt>();
                _unit.tip.Set(0, false);
            }
            else if (type == TNUType.hurt)
            {
                _unit.go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/tip_hurt");
                _unit.tip = _unit.go.GetComponent<TipNumUpt>();
                _unit.tip.Set(0, false);
            }
            else if (type == TNUType.miss)
            {
                _unit.go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/tip_miss");
                _unit.tip = _unit.go.GetComponent<TipNumUpt>();
            }
            else if (type == TNUType.rmp1)
            {
                _unit.go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/tip_rmp1");
                _unit.tip = _unit.go.GetComponent<TipNumUpt>();
            }
            else if (type == TNUType.rmp2)
            {
                _unit.go = ResPool.msInst.LoadUIByDefault("UI/Prefab/Battle/tip_rmp2");
                _unit.tip = _unit.go.GetComponent<TipNumUpt>();
            }
            else
            {
            }

            Attach2TipsRoot(_unit.go);

            mCacheNums.Add(_unit);
        }
        _unit.idle = false;
        _unit.elapsed = 0f;

        _unit.go.SetActive(true);

        return _unit;
    }
    private void Attach2TipsRoot(GameObject tgo)
    {
        Transform _root = Scene.msInst.GetTipsRoot();
        Utility.AttachNode(_root, tgo.transform, _root.name, true);
    }

    public void Pause()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_BattlePause, null);
    }
    public void Resume()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_BattleResume, null);
    }

    /// <summary>
    /// Shows the focus mask for any actor. Only a non-monster actor then freezes the others: it is
    /// set to Comm, while every other actor in the three camps has its focus broken if it holds one
    /// and is set to Stop.
    /// </summary>
    public void OnEnterFocus(object param)
    {
        Actor _actor = (Actor)param;
        if (_actor != null)
        {
            mFocusMask.gameObject.SetActive(true);
            if (!_actor.IsMonster())
            {
                List<Actor> _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
                FocusMutex(_actors, _actor);
                _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_OppositeH);
                FocusMutex(_actors, _actor);
                _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
                FocusMutex(_actors, _actor);
            }
        }
    }
    /// <summary>
    /// Null entries are skipped; BreakFocus runs before Stop only on actors that currently report
    /// InFocus.
    /// </summary>
    private void FocusMutex(List<Actor> actors, Actor mutex)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i] != null)
            {
                if (actors[i] == mutex)
                {
                    actors[i].SetUTMode(UTMode.Comm);
                }
                else
                {
                    if (actors[i].InFocus())
                    {
                        actors[i].BreakFocus();
                    }
                    actors[i].SetUTMode(UTMode.Stop);
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first non-null actor in focus, and false for an empty list.
    /// </summary>
    private bool InFocus(List<Actor> actors)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i] != null && actors[i].InFocus())
            {
                return true;
            }
        }
        return false;
    }
    private void ExitFocus(List<Actor> actors)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i] != null)
            {
                actors[i].SetUTMode(UTMode.Comm);
            }
        }
    }
    /// <summary>
    /// The mask is hidden only when no actor in any of the three camps is still in focus. If a hero
    /// on either side still holds focus, the leaving actor is set to Stop so it stays frozen.
    /// Otherwise, including when only monsters are in focus, every actor in the three camps goes
    /// back to Comm.
    /// </summary>
    public void OnExitFocus(object param)
    {
        bool _bSefHFocus = false;
        bool _bEnySeHFocus = false;
        bool _bMonsterFocus = false;

        List<Actor> _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
        _bSefHFocus = InFocus(_actors);

        _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_OppositeH);
        _bEnySeHFocus = InFocus(_actors);

        _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
        _bMonsterFocus = InFocus(_actors);

        if (!_bSefHFocus && !_bEnySeHFocus && !_bMonsterFocus)
        {
            mFocusMask.gameObject.SetActive(false);
        }

        Actor _actor = (Actor)param;
        if (_actor != null)
        {
            if (_bSefHFocus || _bEnySeHFocus)
            {
                _actor.SetUTMode(UTMode.Stop);
            }
            else
            {
                _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_SelfH);
                ExitFocus(_actors);
                _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_OppositeH);
                ExitFocus(_actors);
                _actors = ActorMgr.msInst.GetActors(ActorCamp.AC_Monster);
                ExitFocus(_actors);
            }
        }
    }
}
