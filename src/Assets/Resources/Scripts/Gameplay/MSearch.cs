/*
 * Picks the actors a skill acts on, using the fields of a SkillDB record to choose between
 * stat-sorted lists, profession or location filters, random picks, and spatial searches around a
 * point. SearchByOther works from camp-wide actor lists supplied by ActorMgr. SearchByPosition
 * dispatches to a circle, direction or line search in ActorMgr, or to the grid scan in Search.
 * Search walks square rings of scene grid cells outward from the centre, then filters candidates
 * by arm, direction, attackability and radius, and trims them to the nearest tarnum. Every public
 * search clears and refills the one shared mTemps list and returns it.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;
using Object = UnityEngine.Object;

/// <summary>
/// Because mTemps is reused, a list returned by any search is cleared and overwritten by the next
/// search on the same instance, so callers must copy it if they need it later.
/// </summary>
public class MSearch

{

    private Scene mScene;

    /// <summary>
    /// Indexed [row, column] with the same indices passed to mScene.GetGrid; Search reads it only
    /// after that call returns a non-null grid.
    /// </summary>
    private Grid[,] mGrids;

    /// <summary>
    /// The shared result buffer that every search method clears at the start and returns at the
    /// end.
    /// </summary>
    private List<Actor> mTemps;

    private List<Actor> mTempsL;

    private List<Actor> mTempsR;

    private List<Actor> mTempsT;


    private List<Actor> mTempsSub1;


    /// <summary>
    /// The three delegates are created once in the constructor, so ToPredicateCanBeAttack hands
    /// back the same instance on every call instead of converting a method group each time.
    /// </summary>
    private Predicate mPredicate_SelfH_CanBeAttack;

    private Predicate mPredicate_OppoH_CanBeAttack;

    private Predicate mPredicate_Monster_CanBeAttack;


    /// <summary>
    /// A single reusable comparer; its reference point must be set with SetPos before each sort.
    /// </summary>
    private _DistanceSort mDisSort;


    public MSearch(Scene scene, Grid[,] grids)

    {

        mScene = scene;

        mGrids = grids;

        mTemps = new List<Actor>();

        mTempsL = new List<Actor>();

        mTempsR = new List<Actor>();

        mTempsT = new List<Actor>();

        mTempsSub1 = new List<Actor>();

        mPredicate_SelfH_CanBeAttack = OnPredicate_SelfH_CanBeAttack;

        mPredicate_OppoH_CanBeAttack = OnPredicate_OppoH_CanBeAttack;

        mPredicate_Monster_CanBeAttack = OnPredicate_Monster_CanBeAttack;

        mDisSort = new _DistanceSort();

    }


    /// <summary>
    /// Chooses targets by skilldb.tarbase without any spatial search: 2 filters a stat-sorted list,
    /// 3 matches a profession, 4 matches a location, 5 picks randomly, and 7 picks randomly with
    /// repeats. A tarbase with no matching branch adds the attacker only when tarcamp is 1. Tarbase
    /// 1 and 6 leave the result empty.
    /// </summary>
    public List<Actor> SearchByOther(Actor attacker, SkillDB skilldb)

    {

        mTemps.Clear();

        Grid grid = attacker.GetGrid();

        int row = 0;

        int col = 0;

        grid.GetGrid(out row, out col);


        // Resolves the skill's relative target camp against the attacker into the absolute camp
        // whose actor lists are fetched below.
        ActorCamp atc = ActorMgr.msInst.ToActorCamp(attacker, skilldb.tarcamp);

        List<Actor> list_tmp = null;

        if (skilldb.tarbase == 1) //tmp discard

        {

        }

        else if (skilldb.tarbase == 2)

        {

            if (skilldb.tarcate == 5)

            {

                // Keeps only damaged actors by removing every entry whose current HP has reached
                // its max; removal happens directly on the list returned by ActorMgr.
                if (skilldb.tparam[0] == 1) //btw hp and hpcur

                {

                    list_tmp = ActorMgr.msInst.GetHpLoseSortList(atc);

                    Property pty_tmp = null;

                    int index = 0;

                    for (int i = 0; i < list_tmp.Count; i++)

                    {

                        index = i;

                        pty_tmp = list_tmp[i].GetProperty();

                        if (pty_tmp.mfHpCur >= pty_tmp.mfHpMax)

                        {

                            list_tmp.RemoveAt(i);

                            i = index - 1; //such as: index = 3, remove 3rd(idx 2), then jump to check 3rd(idx 2)

                        }

                    }

                }

                else if (skilldb.tparam[0] == 2) //hpcur

                {

                    list_tmp = ActorMgr.msInst.GetHpCurSortList(atc);

                }

                else if (skilldb.tparam[0] == 3) //hpmax

                {

                    list_tmp = ActorMgr.msInst.GetHpMaxSortList(atc);

                }

            }

            else if (skilldb.tarcate == 6)

            {

                if (skilldb.tparam[0] == 1) //fploss

                {

                    list_tmp = ActorMgr.msInst.GetFpLoseSortList(atc);

                }

                else if (skilldb.tparam[0] == 2) //fpcour

                {

                    list_tmp = ActorMgr.msInst.GetFpCurSortList(atc);

                }

                else if (skilldb.tparam[0] == 3) //fpmax

                {

                    list_tmp = ActorMgr.msInst.GetFpMaxSortList(atc);

                }

            }

            else if (skilldb.tarcate == 7)

            {

                if (skilldb.tparam[0] == 1) //ip loss

                {

                    list_tmp = ActorMgr.msInst.GetIpLoseSortList(atc);

                }

                else if (skilldb.tparam[0] == 2) //ip cur

                {

                    list_tmp = ActorMgr.msInst.GetIpCurSortList(atc);

                }

                else if (skilldb.tparam[0] == 3) //ip max

                {

                    list_tmp = ActorMgr.msInst.GetIpMaxSortList(atc);

                }

            }

            else if (skilldb.tarcate == 8)

            {

                if (skilldb.tparam[0] == 1) //speed loss

                {

                    list_tmp = ActorMgr.msInst.GetSpeedLoseSortList(atc);

                }

                else if (skilldb.tparam[0] == 2) //speed cur

                {

                    list_tmp = ActorMgr.msInst.GetSpeedCurSortList(atc);

                }

                else if (skilldb.tparam[0] == 3) //speed max

                {

                    list_tmp = ActorMgr.msInst.GetSpeedMaxSortList(atc);

                }

            }

            else

            {

                // An unknown tarcate leaves list_tmp null, so the block below is skipped and the
                // result stays empty.
                Utility.LogError("un-appropriate skill data of actor: " + attacker.GetEntityId());

            }


            if (list_tmp != null)

            {

                int index = 0;

                // By De Morgan, the filter is skipped only when tarcate is 5, tparam[0] is 2 and
                // tparam[1] is 3, the resurrection combination, because that branch needs dead
                // actors, which CanAction would otherwise remove.
                if (skilldb.tarcate != 5 || skilldb.tparam[0] != 2 || skilldb.tparam[1] != 3) //keep dead if this is the case

                {

                    for (int i = 0; i < list_tmp.Count; i++)

                    {

                        index = i;

                        // Drops null entries, actors the attacker's camp cannot attack, and actors
                        // whose arm does not pass CheckArm. Each removal rewinds i, so the element
                        // that slides into the freed slot is checked next.
                        if (list_tmp[i] == null || !list_tmp[i].CanAction(attacker.GetActorCamp(), ActorAction.AA_BeAtk)

                                || !ActorMgr.msInst.CheckArm(skilldb.tararm, list_tmp[i]))

                        {

                            list_tmp.RemoveAt(i);

                            i = index - 1;

                        }

                    }

                }


                // Keeps the last tarnum entries of the sorted list. For example, with Count 5 and
                // tarnum 2, RemoveRange(0, 3) leaves the entries that were at indices 3 and 4.
                if (skilldb.tparam[1] == 1) //get num front target

                {

                    if (list_tmp.Count > skilldb.tarnum)

                    {

                        list_tmp.RemoveRange(0, list_tmp.Count - skilldb.tarnum);

                        mTemps.AddRange(list_tmp);

                    }

                    else

                    {

                        mTemps.AddRange(list_tmp);

                    }

                }

                else if (skilldb.tparam[1] == 2) //get num end target

                {

                    // Keeps the first tarnum entries. For example, with Count 5 and tarnum 2,
                    // RemoveRange(2, 3) leaves indices 0 and 1.
                    if (list_tmp.Count > skilldb.tarnum)

                    {

                        list_tmp.RemoveRange(skilldb.tarnum, list_tmp.Count - skilldb.tarnum);

                        mTemps.AddRange(list_tmp);

                    }

                    else

                    {

                        mTemps.AddRange(list_tmp);

                    }

                }

                else if (skilldb.tparam[1] == 3) //for resurrction skill

                {

                    // Walks the HP-sorted list in order, collecting actors at or below zero HP
                    // until tarnum have been gathered. Living actors are skipped, not counted.
                    if (skilldb.tarcate == 5 && skilldb.tparam[0] == 2) //btw 2 and hpcur

                    {

                        Property pty_tmp = null;

                        for (int i = 0; i < list_tmp.Count; i++)

                        {

                            pty_tmp = list_tmp[i].GetProperty();

                            if (pty_tmp.mfHpCur <= 0)

                            {

                                mTemps.Add(list_tmp[i]);

                                if (mTemps.Count >= skilldb.tarnum)

                                {

                                    break;

                                }

                            }

                        }

                    }

                    else

                    {

                        Utility.LogError("Skill data error, tparam[1] = 3, but tararea = " + skilldb.tararea + "  tparam[0] = " + skilldb.tparam[0]);

                    }

                }

            }

        }

        else if (skilldb.tarbase == 3) //only for skill that action on these prof

        {

            // Maps tarcate 9 to 13 onto a profession. Any other value logs an error, but the
            // search still runs with the default AP_ZhanShi.
            ActorProf ap = ActorProf.AP_ZhanShi;

            if (skilldb.tarcate == 9) ap = ActorProf.AP_FuZhu;

            else if (skilldb.tarcate == 10) ap = ActorProf.AP_FaShi;

            else if (skilldb.tarcate == 11) ap = ActorProf.AP_ZhanShi;

            else if (skilldb.tarcate == 12) ap = ActorProf.AP_ChiKe;

            else if (skilldb.tarcate == 13) ap = ActorProf.AP_SheShou;

            else

            {

                Utility.LogError("un-appropriate skill data of actor: " + attacker.GetEntityId());

            }


            list_tmp = ActorMgr.msInst.GetActors(atc);

            for (int i = 0; i < list_tmp.Count; i++)

            {

                // Takes actors in ActorMgr list order and stops as soon as tarnum matches are
                // collected, so later matching actors are never considered.
                if (list_tmp[i] != null && ActorMgr.msInst.CheckArm(skilldb.tararm, list_tmp[i]) && list_tmp[i].GetActorProf() == ap

                        && list_tmp[i].CanAction(attacker.GetActorCamp(), ActorAction.AA_BeAtk)) //isalive and num constrain

                {

                    mTemps.Add(list_tmp[i]);

                    if (mTemps.Count >= skilldb.tarnum)

                    {

                        break;

                    }

                }

            }

        }

        else if (skilldb.tarbase == 4) //only for skill that action on these posi

        {

            list_tmp = ActorMgr.msInst.GetActors(atc);

            for (int i = 0; i < list_tmp.Count; i++)

            {

                // The location enum's integer value is offset by 12 to line up with tarcate. For
                // example, a location whose value is 2 matches tarcate 14.
                if (list_tmp[i] != null && ActorMgr.msInst.CheckArm(skilldb.tararm, list_tmp[i]) && ((int)list_tmp[i].GetLocation() + 12) == skilldb.tarcate

                    && list_tmp[i].CanAction(attacker.GetActorCamp(), ActorAction.AA_BeAtk)) //isalive and num constrain

                {

                    mTemps.Add(list_tmp[i]);

                    if (mTemps.Count >= skilldb.tarnum)

                    {

                        break;

                    }

                }

            }

        }

        else if (skilldb.tarbase == 5) //tp select target

        {

            // Filters in place the same way as the tarbase 2 branch. The survivors are shuffled
            // and cut to tarnum only when there are more than tarnum; otherwise they are added in
            // their original order.
            list_tmp = ActorMgr.msInst.GetActors(atc);

            int index = 0;

            for (int i = 0; i < list_tmp.Count; i++)

            {

                index = i;

                if (list_tmp[i] == null || !ActorMgr.msInst.CheckArm(skilldb.tararm, list_tmp[i]) || !list_tmp[i].CanAction(attacker.GetActorCamp(), ActorAction.AA_BeAtk))

                {

                    list_tmp.RemoveAt(i);

                    i = index - 1;

                }

            }

            if (list_tmp.Count > skilldb.tarnum)

            {

                Utility.Shuffle(list_tmp);

                list_tmp.RemoveRange(skilldb.tarnum, list_tmp.Count - skilldb.tarnum);

            }

            mTemps.AddRange(list_tmp);

        }

        else if (skilldb.tarbase == 6) //tp by act

        {

            

        }

        else if (skilldb.tarbase == 7) //tp by monster buff

        {

            list_tmp = ActorMgr.msInst.GetActors(atc);

            if (list_tmp.Count > 0)

            {

                int index = 0;

                for (int i = 0; i < list_tmp.Count; i++)

                {

                    index = i;

                    // Only the arm check is applied here; there is no null, alive or CanAction
                    // test, unlike the other branches.
                    if (!ActorMgr.msInst.CheckArm(skilldb.tararm, list_tmp[i]))

                    {

                        list_tmp.RemoveAt(i);

                        i = index - 1;

                    }

                }

                Utility.Shuffle(list_tmp);

                // With enough candidates, the first tarnum of the shuffled list are taken once
                // each. With fewer, the modulo cycles through them with repeats. For example, 2
                // actors and tarnum 5 yield the indices 0, 1, 0, 1, 0.
                if (list_tmp.Count >= skilldb.tarnum)

                {

                    list_tmp.RemoveRange(skilldb.tarnum, list_tmp.Count - skilldb.tarnum);

                    mTemps.AddRange(list_tmp);

                }

                else if (list_tmp.Count > 0)

                {

                    for (int i = 0; i < skilldb.tarnum; i++)

                    {

                        mTemps.Add(list_tmp[i % list_tmp.Count]);

                    }

                }

            }

        }

        else

        {

            // Fallback for unlisted tarbase values: a tarcamp of 1 targets the attacker alone.
            if (skilldb.tarcamp == 1) //target is self

            {

                mTemps.Add(attacker);

            }

        }

        // Returns the shared buffer, which may hold duplicates from the tarbase 7 branch.
        return mTemps;

    }


    /// <summary>
    /// Spatial target selection driven by tarcate and tararea. Tarcate 1 and 2 search around the
    /// attacker's position. Tarcate 4 searches around selpos, either as a circle or as a vertical
    /// line. Tarcate 3 returns an empty list, and any other tarcate logs an error.
    /// </summary>
    public List<Actor> SearchByPosition(Actor attacker, Actor selactor, Vector3 selpos, SkillDB skilldb)

    {

        mTemps.Clear();

        ActorCamp atc = ActorMgr.msInst.ToActorCamp(attacker, skilldb.tarcamp);

        // The search type computed from the camp and tarnum decides whether the circle queries
        // below go through ActorMgr or through mScene.
        SearchType st = ActorMgr.msInst.ToSearchType(atc, skilldb.tarnum);


        if (skilldb.tarcate == 1) //single select target, no move, just get target, double check then

        {

            if (skilldb.tararea == 1)

            {

                

            }

            else if (skilldb.tararea == 2)

            {

                if(st == SearchType.ST_ByActorMgr)

                {

                    // A circle of radius tparam[0] with no facing restriction. The target count is
                    // fixed at 100, so the skill's tarnum does not trim this result.
                    mTemps.AddRange(ActorMgr.msInst.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, 100, skilldb.tparam[0], AHeadDir.None));

                }

                else

                {

                    mTemps.AddRange(mScene.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, 100, skilldb.tparam[0], AHeadDir.None));

                }

            }

            else if (skilldb.tararea == 3)

            {

                

            }

            else if (skilldb.tararea == 4)

            {

                // tparam[0] and tparam[1] are both passed to an ActorMgr overload together with
                // the attacker's facing. Tararea 5 below makes the identical call.
                mTemps.AddRange(ActorMgr.msInst.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, 100, skilldb.tparam[0], skilldb.tparam[1], attacker.GetDirection()));

            }

            else if (skilldb.tararea == 5)

            {

                mTemps.AddRange(ActorMgr.msInst.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, 100, skilldb.tparam[0], skilldb.tparam[1], attacker.GetDirection()));

            }

            else

            {



            }

            return mTemps;

        }


        // Uses the skill's own tarnum and scope, restricted by the attacker's facing.
        if (skilldb.tarcate == 2) //double select target

        {

            if(st == SearchType.ST_ByActorMgr)

            {

                mTemps.AddRange(ActorMgr.msInst.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, skilldb.tarnum, skilldb.scope, attacker.GetDirection()));

            }

            else

            {

                mTemps.AddRange(mScene.Search(attacker.GetActorCamp(), attacker.GetPositionIgnoreY(), atc, skilldb.tararm, skilldb.tarnum, skilldb.scope, attacker.GetDirection()));

            }

            return mTemps;

        }


        // Tarcate 3 leaves the result empty.
        if (skilldb.tarcate == 3) //testure select target

        {

            

        }

        else if (skilldb.tarcate == 4) //pos select target

        {

            if (skilldb.tararea == 2)

            {

                if(st == SearchType.ST_ByActorMgr)

                {

                    mTemps.AddRange(ActorMgr.msInst.Search(attacker.GetActorCamp(), selpos, atc, skilldb.tararm, 100, skilldb.tparam[0], AHeadDir.None));

                }

                else

                {

                    mTemps.AddRange(mScene.Search(attacker.GetActorCamp(), selpos, atc, skilldb.tararm, 100, skilldb.tparam[0], AHeadDir.None));

                }

                return mTemps;

            }

            else if (skilldb.tararea == 3)

            {

                // Builds a segment from selpos to 400 units straight above it. tparam[0] is cast
                // to int and passed as the final argument.
                Vector3 dest = selpos + Vector3.up * 400;

                mTemps.AddRange(ActorMgr.msInst.Search(selpos, dest, atc, skilldb.tararm, (int)skilldb.tparam[0]));

            }

        }

        else

        {

            // Tarcate values other than 1 to 4 log an error and return an empty list.
            Utility.LogError("Not-Suitable skill: " + skilldb.id + " tarcate: " + skilldb.tarcate);

        }


        return mTemps;

    }


    /// <summary>
    /// Grid-based search. The first pass gathers candidates from scene cells in rings around the
    /// centre, the second discards candidates that fail any check, and the third reduces the rest
    /// to the tarnum nearest. A tarnum of zero or less skips all of this and returns an empty list.
    /// </summary>
    public List<Actor> Search(ActorCamp attacker, Vector3 center, ActorCamp ac, int arm, int tarnum, int radius, AHeadDir dir)

    {

        mTemps.Clear();

        if (tarnum > 0)

        {

            // The number of rings to scan is derived from the radius over Scene.GridEdge. A value
            // of 0 means no cell is scanned at all.
            int MaxRing = Mathf.CeilToInt(radius / Scene.GridEdge);

            int r = 0; //center

            int l = 0; //center

            mScene.Position2Grid(center, out r, out l);


            int shell = 0;

            int curshell = 0;

            int listshell = 0;


            Grid grid = null;

            int minl = 0;

            int maxl = 0;


            // Bounds the columns scanned. Left keeps only columns at or left of the centre. None
            // and every other direction keep the full width, leaving the facing test to CheckDir
            // below.
            if(dir == AHeadDir.None)

            {

                minl = l - MaxRing;

                maxl = l + MaxRing;

            }

            else if(dir == AHeadDir.Left)

            {

                minl = l - MaxRing;

                maxl = l;

            }

            else

            {

                minl = l - MaxRing;

                maxl = l + MaxRing;

            }


            // shell stays 0, so listshell always equals curshell and each pass covers exactly one
            // ring. Rings 0 through MaxRing-1 are visited; for MaxRing 2 that is the centre cell,
            // then its eight neighbours, a 3x3 block.
            for (; curshell < MaxRing; curshell = ++listshell)

            {

                listshell = Mathf.Min(MaxRing, curshell + shell);


                for (int i = r - listshell; i <= r + listshell; i++)

                {

                    for (int j = l - listshell; j <= l + listshell; j++)

                    {

                        if(j >= minl && j <= maxl)

                        {

                            // Takes only the border cells of the current square. On ring 0 every
                            // test is true, so the centre cell is included; on ring 1 the centre
                            // fails all four tests and is skipped.
                            if(i <= r - curshell || i >= r + curshell || j <= l - curshell || j >= l + curshell)

                            {

                                // The mScene.GetGrid null check guards the direct read of
                                // mGrids[i, j], and the camp predicate pre-filters each cell's
                                // actors.
                                grid = mScene.GetGrid(i, j);

                                if (grid != null)

                                {

                                    mTemps.AddRange(mGrids[i, j].GetActors(attacker, ToPredicateCanBeAttack(ac)));

                                }

                            }

                        }

                    }

                }

            }


            // Drops nulls, arm mismatches, actors outside the facing per CheckDir, actors the
            // attacker cannot hit, and anything whose horizontal squared distance exceeds radius
            // squared. i-- re-checks the element that shifts into the freed slot.
            float rsq = radius * radius;

            for (int i = 0; i < mTemps.Count; i++)

            {

                if (mTemps[i] == null || !ActorMgr.msInst.CheckArm(arm, mTemps[i]) || !ActorMgr.msInst.CheckDir(center, mTemps[i].GetPosition(), dir, 0)

                        || !mTemps[i].CanAction(attacker, ActorAction.AA_BeAtk) || Vector3.SqrMagnitude(mTemps[i].GetPositionIgnoreY()-center) > rsq)

                {

                    mTemps.RemoveAt(i);

                    i--;

                }

            }


            // When Count is at most tarnum, the survivors are returned unsorted, in ring scan
            // order.
            if (mTemps.Count > tarnum)

            {

                if (tarnum == 1)

                {

                    Actor tmp = null;

                    float dis = 0;

                    for (int i = 0; i < mTemps.Count; i++)

                    {

                        dis = Vector3.SqrMagnitude(mTemps[i].GetPositionIgnoreY() - center);

                        // rsq doubles as the running minimum. Every survivor already lies within
                        // it, so the first one is always accepted. Because the test is <=, on
                        // equal distances the later actor wins.
                        if (dis <= rsq)

                        {

                            rsq = dis;

                            tmp = mTemps[i];

                        }

                    }

                    mTemps.Clear();

                    mTemps.Add(tmp);

                }

                else

                {

                    // Sorts nearest first by horizontal distance to the centre, then cuts the
                    // tail. List.Sort is unstable, so actors at equal distance can end up in
                    // either order.
                    mDisSort.SetPos(center);

                    mTemps.Sort(mDisSort);

                    mTemps.RemoveRange(tarnum, mTemps.Count - tarnum);

                }

            }

        }


        return mTemps;

    }


    /// <summary>
    /// True only for a living self-side hero that the attacker's camp can act on; a null actor
    /// yields false. The next two predicates differ only in the hero or monster check.
    /// </summary>
    public bool OnPredicate_SelfH_CanBeAttack(ActorCamp attacker, Actor actor)

    {

        if (actor != null)

        {

            return actor.IsSelfHero() && !actor.IsDead() && actor.CanAction(attacker, ActorAction.AA_BeAtk);

        }

        return false;

    }


    public bool OnPredicate_OppoH_CanBeAttack(ActorCamp attacker, Actor actor)

    {

        if (actor != null)

        {

            return actor.IsOppositeHero() && !actor.IsDead() && actor.CanAction(attacker, ActorAction.AA_BeAtk);

        }

        return false;

    }


    public bool OnPredicate_Monster_CanBeAttack(ActorCamp attacker, Actor actor)

    {

        if (actor != null)

        {

            return actor.IsMonster() && !actor.IsDead() && actor.CanAction(attacker, ActorAction.AA_BeAtk);

        }

        return false;

    }

    /// <summary>
    /// Any camp other than AC_SelfH or AC_OppositeH falls through to the monster predicate.
    /// </summary>
    Predicate ToPredicateCanBeAttack(ActorCamp camp)

    {

        if(camp == ActorCamp.AC_SelfH)

        {

            return mPredicate_SelfH_CanBeAttack;

        }

        if (camp == ActorCamp.AC_OppositeH)

        {

            return mPredicate_OppoH_CanBeAttack;

        }

        return mPredicate_Monster_CanBeAttack;

    }


    /// <summary>
    /// Empties every buffer before dropping it, so a result list a caller still holds ends up
    /// empty. Any search called after this throws a NullReferenceException, because mTemps is null.
    /// </summary>
    public void Dispose()

    {

        mScene = null;

        mGrids = null;

        mTemps.Clear();

        mTempsL.Clear();

        mTempsR.Clear();

        mTempsT.Clear();

        mTempsSub1.Clear();

        mTemps = null;

        mTempsL = null;

        mTempsR = null;

        mTempsT = null;

        mTempsSub1 = null;

        mPredicate_SelfH_CanBeAttack = null;

        mPredicate_OppoH_CanBeAttack = null;

        mPredicate_Monster_CanBeAttack = null;

        mDisSort = null;

    }


    /// <summary>
    /// Orders actors by squared horizontal distance to mPos, with the nearest first. Comparing
    /// squared lengths gives the same order as true distances without a square root.
    /// </summary>
    private class _DistanceSort : IComparer<Actor>

    {

        private Vector3 mPos;


        public _DistanceSort()

        {

            //Nothing to do

        }


        public void SetPos(Vector3 pos)

        {

            mPos = pos;

        }


        /// <summary>
        /// Assumes non-null actors, which Search guarantees by filtering nulls before sorting.
        /// </summary>
        public int Compare(Actor a1, Actor a2)

        {

            float dis1 = (a1.GetPositionIgnoreY() - mPos).sqrMagnitude;

            float dis2 = (a2.GetPositionIgnoreY() - mPos).sqrMagnitude;



            if (dis1 == dis2)

            {

                return 0;

            }



            if (dis1 < dis2)

            {

                return -1; //front

            }

            else

            {

                return 1;

            }

        }

    }

}
