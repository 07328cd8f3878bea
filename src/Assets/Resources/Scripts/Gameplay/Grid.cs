/*
 * Tracks which actors occupy one grid cell at a fixed row and column, and answers filtered queries
 * over them by camp, by an arm value checked through ActorMgr, or by a caller-supplied predicate.
 * AddActor and RemoveActor maintain the cell's actor list. Every filtered GetActors overload
 * refills one shared buffer list and returns it.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class Grid

{

    private const int InvalidId = 99999;

    private int mRow;

    private int mCol;

    private List<Actor> mActors;

    private List<Actor> mTemps;


    public Grid(int row, int col)

    {

        mRow = row;

        mCol = col;

        mActors = new List<Actor>();

        mTemps = new List<Actor>();

    }


    public void GetGrid(out int row, out int col)

    {

        row = mRow;

        col = mCol;

    }


    public int GetRow()

    {

        return mRow;

    }


    public int GetCol()

    {

        return mCol;

    }


    /// <summary>
    /// Duplicates are refused and logged, so an actor appears at most once per cell; only a new
    /// entry gets its grid back-reference pointed at this cell.
    /// </summary>
    public void AddActor(Actor actor)

    {

        if (!mActors.Contains(actor))

        {

            mActors.Add(actor);

            actor.SetGrid(this);

        }

        else

        {

            Utility.LogError("Re-AddActor: " + actor.GetEntityId());

        }

    }


    public void RemoveActor(Actor actor)

    {

        if (mActors != null && mActors.Contains(actor))

        {

            mActors.Remove(actor);

        }

    }

    /// <summary>
    /// Returns the live list itself, so changes made by the caller alter the cell's contents.
    /// </summary>
    public List<Actor> GetActors()

    {

        return mActors;

    }


    /// <summary>
    /// Clears and refills the shared mTemps buffer, so the list returned by an earlier GetActors
    /// overload is overwritten by this call; copy it first if both results are needed.
    /// </summary>
    public List<Actor> GetActors(ActorCamp at)

    {

        mTemps.Clear();

        for (int i = 0; i < mActors.Count; i++)

        {

            if (mActors[i].GetActorCamp() == at)

            {

                mTemps.Add(mActors[i]);

            }

        }

        return mTemps;

    }


    public List<Actor> GetActors(ActorCamp at, int arm)

    {

        mTemps.Clear();

        for (int i = 0; i < mActors.Count; i++)

        {

            if (mActors[i].GetActorCamp() == at && ActorMgr.msInst.CheckArm(arm, mActors[i]))

            {

                mTemps.Add(mActors[i]);

            }

        }

        return mTemps;

    }


    /// <summary>
    /// The predicate receives the attacker's camp and each actor; every actor it accepts is
    /// collected into the same shared buffer.
    /// </summary>
    public List<Actor> GetActors(ActorCamp attacker, Predicate predicate)

    {

        mTemps.Clear();

        for (int i = 0; i < mActors.Count; i++)

        {

            if (predicate(attacker, mActors[i]))

            {

                mTemps.Add(mActors[i]);

            }

        }

        return mTemps;

    }


    public void Clear()

    {

        mActors.Clear();

    }


    /// <summary>
    /// Both lists are set to null afterwards, so AddActor and the GetActors overloads will throw if
    /// called again; RemoveActor checks for null.
    /// </summary>
    public void Dispose()

    {

        mActors.Clear();

        mTemps.Clear();

        mActors = null;

        mTemps = null;

    }

}
