/*
 * Keeps the current game state, the previous one and a stack of earlier states, and notifies
 * per-state listeners on every change. SetGameState pushes the current state (unless it is
 * GS_NONE) and then switches. PopState switches back to the top of the stack without pushing, so a
 * pop cannot itself be popped back. ChangeState records mLastState, calls the Exit listeners of
 * the old state and then the Enter listeners of the new one, and finally dispatches GE_StChg with
 * the new state.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void GameStateCallBack(enumGameStatePhase gamestatephase, enumGameState gamestate);

// 游戏状态: 切换时先通知旧状态 Exit, 再通知新状态 Enter; 旧状态入栈, PopState 返回
public class State : MonoBehaviour
{
    public static State msInst = null;

    private enumGameState mState = enumGameState.GS_NONE;
    private enumGameState mLastState = enumGameState.GS_NONE;
    private List<enumGameState> mLastStateList = new List<enumGameState>();
    /// <summary>
    /// One multicast delegate per state value; the array is sized by GS_Number, so a listener's
    /// state must be below GS_Number.
    /// </summary>
    private GameStateCallBack[] mListeners = new GameStateCallBack[(int)enumGameState.GS_Number];

    void Awake()
    {
        msInst = this;
    }

    public void AddStateListener(enumGameState state, GameStateCallBack callback)
    {
        mListeners[(int)state] += callback;
    }

    public enumGameState GetGameState()
    {
        return mState;
    }

    public enumGameState GetLastState()
    {
        return mLastState;
    }

    public void SetGameState(enumGameState state)
    {
        // Setting the current state again does nothing: no Exit/Enter pair fires and nothing is
        // pushed.
        if (state == mState)
        {
            return;
        }
        if (mState != enumGameState.GS_NONE)
        {
            mLastStateList.Add(mState);
        }
        ChangeState(state);
    }

    public void PopState()
    {
        if (mLastStateList.Count == 0)
        {
            Debug.LogWarning("PopState: no last state, " + mState);
            return;
        }
        enumGameState state = mLastStateList[mLastStateList.Count - 1];
        mLastStateList.RemoveAt(mLastStateList.Count - 1);
        ChangeState(state);
    }

    public enumGameState GetLastStateList()
    {
        return mLastStateList.Count > 0 ? mLastStateList[mLastStateList.Count - 1] : enumGameState.GS_NONE;
    }

    public void PopLastStateList()
    {
        if (mLastStateList.Count > 0)
        {
            mLastStateList.RemoveAt(mLastStateList.Count - 1);
        }
    }

    public void HideUi(int state)
    {
        Notify((enumGameState)state, enumGameStatePhase.Exit);
    }

    private void ChangeState(enumGameState state)
    {
        Debug.Log("State " + mState + " -> " + state);
        mLastState = mState;
        mState = state;
        Notify(mLastState, enumGameStatePhase.Exit);
        Notify(mState, enumGameStatePhase.Enter);
        Events.msInst.DispatchEvent(enumGameEvent.GE_StChg, mState);
    }

    private void Notify(enumGameState state, enumGameStatePhase phase)
    {
        // GS_NONE, out-of-range values and states with no listeners are ignored.
        if (state > enumGameState.GS_NONE && state < enumGameState.GS_Number && mListeners[(int)state] != null)
        {
            mListeners[(int)state](phase, state);
        }
    }
}
