// Stand-in for iTween: MoveTo, MoveAdd, ScaleTo, RotateTo with a Hash of "position"/"scale"/"time" (or the short
// forms). Each tween is an iTween component added to its target that brings the target from where it was to the end
// value over its time on the player loop, then removes itself; a new tween of the same kind replaces the old one.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    enum Kind { Move, MoveLocal, Scale, Rotate }

    Kind kind;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, target.transform.position, position, time); }

    public static void MoveTo(GameObject target, Hashtable args) { MoveTo(target, (Vector3)args["position"], Time(args)); }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        Vector3 p = target.transform.localPosition;
        Launch(target, Kind.MoveLocal, p, p + amount, time);
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, target.transform.localScale, (Vector3)args["scale"], Time(args)); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.Rotate, target.transform.eulerAngles, rotation, time); }

    static float Time(Hashtable args) { return args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f; }

    static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, float time)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind || (old.kind <= Kind.MoveLocal && kind <= Kind.MoveLocal)) Destroy(old);
        iTween t = target.AddComponent<iTween>();
        t.kind = kind; t.from = from; t.to = to; t.time = time;
    }

    void Update()
    {
        elapsed += UnityEngine.Time.deltaTime;
        float k = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        Vector3 v = Vector3.Lerp(from, to, k);
        if (kind == Kind.Move) transform.position = v;
        else if (kind == Kind.MoveLocal) transform.localPosition = v;
        else if (kind == Kind.Scale) transform.localScale = v;
        else transform.eulerAngles = v;
        if (k >= 1f) Destroy(this);
    }
}
