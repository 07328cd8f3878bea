/*
 * Lets any thread queue a delegate to run on Unity's main thread after a delay in milliseconds,
 * measured with Environment.TickCount64. The Do*OnMainThread overloads wrap the function, its
 * arguments and an optional callback into one Action. Enqueue stores that Action with its due tick
 * in a static list guarded by a lock. Each frame, Update takes every due entry out under the lock
 * and then runs them after releasing it. Any exception is logged, so one failing entry does not
 * stop the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate TResult Func2<TResult, T1, T2>(T1 arg1, T2 arg2);

// 其他线程把工作排进队列, 主线程每帧执行到期的工作 (delay 为毫秒)
public class OperationManager : MonoBehaviour
{
    private class Operation
    {
        public Action func;
        public long time;
    }

    private static List<Operation> msOperations = new List<Operation>();

    private static void Enqueue(Action func, long delay)
    {
        lock (msOperations)
        {
            msOperations.Add(new Operation() { func = func, time = Environment.TickCount64 + delay });
        }
    }

    public static void DoVoidFuncOnMainThread(Action func, long delay = 0, Action callback = null)
    {
        // The callback runs right after func in the same frame and is skipped if func throws.
        Enqueue(delegate { func(); if (callback != null) callback(); }, delay);
    }

    public static void DoVoidFuncOnMainThread<T>(Action<T> func, T arg, long delay = 0, Action callback = null)
    {
        Enqueue(delegate { func(arg); if (callback != null) callback(); }, delay);
    }

    public static void DoVoidFuncOnMainThread<T1, T2>(Action<T1, T2> func, T1 arg1, T2 arg2, long delay = 0, Action callback = null)
    {
        Enqueue(delegate { func(arg1, arg2); if (callback != null) callback(); }, delay);
    }

    public static void DoFuncOnMainThread<TResult, T1, T2>(Func2<TResult, T1, T2> func, T1 arg1, T2 arg2, long delay = 0, Action<TResult> callback = null)
    {
        Enqueue(delegate { TResult r = func(arg1, arg2); if (callback != null) callback(r); }, delay);
    }

    void Update()
    {
        List<Operation> due;
        long now = Environment.TickCount64;
        lock (msOperations)
        {
            due = msOperations.FindAll(o => o.time <= now);
            msOperations.RemoveAll(o => o.time <= now);
        }
        foreach (Operation o in due)
        {
            try
            {
                o.func();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
