/*
 * Keeps one listener list per event, stored in an array indexed by the enum value, sized by
 * GE_Number and filled on first use. A callback already in an event's list is not added again,
 * even under a different owner. Dispatch walks a copy of the list and skips any listener removed
 * by an earlier callback in the same dispatch; listeners added during dispatch wait for the next
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void GameEventCallBack(object param);

// 游戏事件: 监听者按事件登记, 可按回调或按拥有者移除
public class Events : MonoBehaviour
{
    public static Events msInst = null;

    private class Listener
    {
        public GameEventCallBack callback;
        public object owner;
    }

    private List<Listener>[] mListeners = new List<Listener>[(int)enumGameEvent.GE_Number];

    void Awake()
    {
        msInst = this;
    }

    public void AddEventListener(enumGameEvent ev, GameEventCallBack callback, object owner = null)
    {
        List<Listener> list = mListeners[(int)ev];
        if (list == null)
        {
            list = new List<Listener>();
            mListeners[(int)ev] = list;
        }
        foreach (Listener l in list)
        {
            // The comparison is delegate equality, so the same method on the same target counts as
            // a duplicate.
            if (l.callback == callback)
            {
                return;
            }
        }
        list.Add(new Listener() { callback = callback, owner = owner });
    }

    public void RemoveEventListener(enumGameEvent ev, GameEventCallBack callback)
    {
        if (mListeners[(int)ev] != null)
        {
            mListeners[(int)ev].RemoveAll(l => l.callback == callback);
        }
    }

    public void RemoveEventListener(GameEventCallBack callback)
    {
        foreach (List<Listener> list in mListeners)
        {
            if (list != null)
            {
                list.RemoveAll(l => l.callback == callback);
            }
        }
    }

    public void RemoveEventListener(object owner)
    {
        // A null owner returns at once, so listeners added without an owner can be removed only by
        // callback.
        if (owner == null)
        {
            return;
        }
        foreach (List<Listener> list in mListeners)
        {
            if (list != null)
            {
                list.RemoveAll(l => object.Equals(l.owner, owner));
            }
        }
    }

    public void DispatchEvent(enumGameEvent ev, object param = null)
    {
        List<Listener> list = mListeners[(int)ev];
        if (list == null || list.Count == 0)
        {
            return;
        }
        foreach (Listener l in list.ToArray())
        {
            if (list.Contains(l))
            {
                l.callback(param);
            }
        }
    }
}
