// Stand-in for Unity's player loop and Time: the host (or a test) runs frames; each frame advances Time and calls
// Start, Update, animation events, due Invokes, coroutines, LateUpdate, end-of-frame coroutines, pending Destroys and a pending level load.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
        internal static List<Invocation> sInvokes = new List<Invocation>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> sPendingDestroy = new List<KeyValuePair<Object, float>>();

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) RunFrame(deltaTime);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            RunStarts();
            ForEachBehaviour(mb => mb.mStarted, mb => mb.Call("Update"));
            Animation.Sample(Time.deltaTime);
            foreach (Invocation inv in sInvokes.ToArray())
            {
                if (inv.owner.mDestroyed) { sInvokes.Remove(inv); continue; }
                if (Time.time < inv.due || !sInvokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else sInvokes.Remove(inv);
                if (!inv.owner.Call(inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            ResumeCoroutines(false);
            ForEachBehaviour(mb => mb.mStarted, mb => mb.Call("LateUpdate"));
            ResumeCoroutines(true);
            for (int i = 0; i < sPendingDestroy.Count; i++)
                if (sPendingDestroy[i].Value <= Time.time) { Object o = sPendingDestroy[i].Key; sPendingDestroy.RemoveAt(i--); o.DestroyNow(); }
            Application.FinishLevelLoad();
            Input.EndFrame();
        }

        // Start of the behaviours not started yet: in Unity they run before the frame's Update, so before a touch is read there.
        public static void RunStarts()
        {
            ForEachBehaviour(mb => !mb.mStarted, mb => { mb.mStarted = true; mb.Call("Start"); });
        }

        // The player going to the background (true) or back (false), and quitting: Unity's OnApplicationPause / OnApplicationQuit
        public static void Pause(bool paused) { ForEachBehaviour(mb => true, mb => mb.Call("OnApplicationPause", paused)); }

        public static void Quit() { ForEachBehaviour(mb => true, mb => mb.Call("OnApplicationQuit")); }

        static void ForEachBehaviour(Predicate<MonoBehaviour> when, Action<MonoBehaviour> act)
        {
            foreach (GameObject go in GameObject.sScene.ToArray())
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour mb && !mb.mDestroyed && mb.mAwoken && mb.enabled && go.activeInHierarchy && when(mb)) act(mb);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToArray()) if (!c.mDone && c.IsReady(endOfFrame)) c.Step();
            sCoroutines.RemoveAll(c => c.mDone);
        }

        // Destroys every object and clears all engine state (for tests).
        public static void Reset()
        {
            foreach (GameObject go in GameObject.sScene.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            GameObject.sScene.Clear();
            sInvokes.Clear(); sCoroutines.Clear(); sPendingDestroy.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Resources.ClearCache();
            Application.ResetLevels();
            Input.Reset();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// This stub stores any value, negative or huge; Unity rejects a timeScale outside 0 to 100
        /// with an error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mMethod;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        object mWait;
        float mUntil;
        int mFrame;

        internal bool IsReady(bool endOfFrame)
        {
            if (mOwner.mDestroyed) { mDone = true; return false; }
            if (mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (mWait is WaitForSeconds) return Time.time >= mUntil && Time.frameCount > mFrame;
            if (mWait is Coroutine c) return c.mDone;
            if (mWait is AsyncOperation op) return op.isDone;
            // A WWW wait here calls Wait() and then always resumes in the same frame; Unity keeps
            // the coroutine suspended over frames until the download is done.
            if (mWait is WWW www) { www.Wait(); return true; }
            return Time.frameCount > mFrame;
        }

        // Runs the routine (and the IEnumerators it yields, nested) up to its next wait.
        internal void Step()
        {
            while (!mDone && mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); mDone = true; return; }
                if (mDone) return;
                if (!more) { mStack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { mStack.Push(nested); continue; }
                mWait = y;
                mFrame = Time.frameCount;
                if (y is WaitForSeconds w) mUntil = Time.time + w.mSeconds;
                return;
            }
            mDone = true;
        }
    }
}
