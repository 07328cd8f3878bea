/*
 * Tests event dispatch, the game-state stack and timers. Boot resets PlayerLoop and adds Events,
 * State and Timer to a new GameObject, which each test reaches through msInst before driving it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    static GameObject Boot()
    {
        PlayerLoop.Reset();
        GameObject go = new GameObject("Core");
        go.AddComponent<Events>();
        go.AddComponent<State>();
        go.AddComponent<Timer>();
        return go;
    }

    [Fact]
    public void DispatchReachesListenersAndRemovalByOwnerKeepsOthers()
    {
        Boot();
        List<string> got = new List<string>();
        object owner = new object();
        // Only this listener has an owner, so RemoveEventListener(owner) drops it alone. Dispatch
        // 2 then reaches only b, which gives a1, b1, b2.
        Events.msInst.AddEventListener(enumGameEvent.GE_LOGOUT, p => got.Add("a" + p), owner);
        Events.msInst.AddEventListener(enumGameEvent.GE_LOGOUT, p => got.Add("b" + p));
        Events.msInst.DispatchEvent(enumGameEvent.GE_LOGOUT, 1);
        Events.msInst.RemoveEventListener(owner);
        Events.msInst.DispatchEvent(enumGameEvent.GE_LOGOUT, 2);
        Assert.Equal(new[] { "a1", "b1", "b2" }, got);
    }

    [Fact]
    public void StateChangeExitsOldThenEntersNewAndPopStateGoesBack()
    {
        Boot();
        List<string> got = new List<string>();
        // Each entry records the current state at callback time. "Exit GS_Main now GS_BAG" shows
        // the state has already changed when Exit runs.
        GameStateCallBack log = (phase, st) => got.Add(phase + " " + st + " now " + State.msInst.GetGameState());
        State.msInst.AddStateListener(enumGameState.GS_Main, log);
        State.msInst.AddStateListener(enumGameState.GS_BAG, log);
        State.msInst.SetGameState(enumGameState.GS_Main);
        State.msInst.SetGameState(enumGameState.GS_BAG);
        Assert.Equal(enumGameState.GS_Main, State.msInst.GetLastState());
        State.msInst.PopState();
        Assert.Equal(new[] {
            "Enter GS_Main now GS_Main",
            "Exit GS_Main now GS_BAG", "Enter GS_BAG now GS_BAG",
            "Exit GS_BAG now GS_Main", "Enter GS_Main now GS_Main" }, got);
        // After PopState returns to GS_Main, GetLastStateList gives GS_NONE.
        Assert.Equal(enumGameState.GS_NONE, State.msInst.GetLastStateList());
    }

    [Fact]
    public void TimersFireOnThePlayerLoop()
    {
        Boot();
        int fired = 0, stopped = 0, removed = 0;
        Timer.msInst.CallBack(() => fired++, 0.5f);
        Timer.msInst.CallBack(() => stopped++, 0.1f, UTMode.Stop);
        GameTimerCallBack rm = () => removed++;
        Timer.msInst.CallBack(rm, 0.1f);
        Timer.msInst.RmCallBack(rm);
        // 20 frames of 0.02 s make 0.4 s, short of the 0.5 s callback, so fired stays 0.
        PlayerLoop.RunFrames(20, 0.02f);
        Assert.Equal(0, fired);
        // Ten more frames reach 0.6 s, so fired becomes 1. The Stop-mode callback and the removed
        // one have not run even though 0.1 s has passed.
        PlayerLoop.RunFrames(10, 0.02f);
        Assert.Equal(1, fired);
        Assert.Equal(0, stopped + removed);
    }
}
