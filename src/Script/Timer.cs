/*
 * Frame-driven timers on a Timer component. One-shot TCallBack entries count mfTime down by each
 * frame's delta and are removed before they fire. TUnit entries repeat a callback every interval
 * after an initial delay, and they start paused. UTMode.Stop freezes either kind, since ToRT turns
 * its delta into zero. Update iterates copies of both lists, so callbacks may add or remove timers
 * during the frame; dead units are dropped before the units update.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void GameTimerCallBack();

public delegate void GameCallBack(object param);

// 一次性定时回调
public class TCallBack
{
    public GameTimerCallBack mCallBack;
    public float mfTime;
    public UTMode mUTMode;
}

// 周期定时器: 延时 mfDelay 后每 mfInterval 回调一次, 可暂停
public class TUnit
{
    private GameTimerCallBack mCallBack;
    private float mfDelay;
    private float mfInterval;
    private float mfAccum;
    private UTMode mUTMode;
    private bool mbRun;
    public bool mbDie;

    public void Init(GameTimerCallBack callback, float delay, float interval, UTMode utm)
    {
        mCallBack = callback;
        mfDelay = delay;
        mfInterval = interval;
        // Starting at interval - delay makes the first fire come after delay: with delay 2 and
        // interval 0.5 the accumulator starts at -1.5 and needs 2 seconds to reach 0.5.
        mfAccum = interval - delay;
        mUTMode = utm;
        mbRun = false;
    }

    public void Resume()
    {
        mbRun = true;
    }

    public void Pause()
    {
        mbRun = false;
    }

    public void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
    }

    public void Die()
    {
        mbRun = false;
        mbDie = true;
        mCallBack = null;
    }

    public void Update(float delta)
    {
        if (!mbRun || mCallBack == null)
        {
            return;
        }
        mfAccum += Timer.ToRT(delta, mUTMode);
        while (mbRun && mCallBack != null && mfAccum >= mfInterval)
        {
            // The 0.0001 floor keeps a zero interval from leaving mfAccum unchanged on every pass.
            mfAccum -= Mathf.Max(mfInterval, 0.0001f);
            mCallBack();
        }
    }
}

public class Timer : MonoBehaviour
{
    public static Timer msInst = null;

    private List<TCallBack> mCallBacks = new List<TCallBack>();
    private List<TUnit> mUnits = new List<TUnit>();

    void Awake()
    {
        msInst = this;
    }

    // 按模式换算实际流逝时间: 停止模式下时间不走
    public static float ToRT(float time, UTMode utm)
    {
        return utm == UTMode.Stop ? 0f : time;
    }

    public TCallBack CallBack(GameTimerCallBack callback, float time, UTMode utm = UTMode.Comm)
    {
        TCallBack tcb = new TCallBack() { mCallBack = callback, mfTime = time, mUTMode = utm };
        mCallBacks.Add(tcb);
        return tcb;
    }

    public void RmCallBack(GameTimerCallBack callback)
    {
        mCallBacks.RemoveAll(t => t.mCallBack == callback);
    }

    public TUnit GetTimer()
    {
        TUnit unit = new TUnit();
        mUnits.Add(unit);
        return unit;
    }

    void Update()
    {
        float delta = Time.deltaTime;
        foreach (TCallBack tcb in mCallBacks.ToArray())
        {
            tcb.mfTime -= ToRT(delta, tcb.mUTMode);
            // Remove returns false when RmCallBack already dropped this entry earlier in the
            // frame, so it does not fire.
            if (tcb.mfTime <= 0f && mCallBacks.Remove(tcb) && tcb.mCallBack != null)
            {
                tcb.mCallBack();
            }
        }
        mUnits.RemoveAll(u => u.mbDie);
        foreach (TUnit unit in mUnits.ToArray())
        {
            unit.Update(delta);
        }
    }
}
