// Stand-in for 2D Toolkit's tk2dUIItem, tk2dUITouch, tk2dUIManager and tk2dUITime: a touchable control. There is no
// screen: the host taps an item with SimulateClick(), which raises OnDown, OnUp, OnClick, OnRelease (and their
// ...UIItem forms, and the SendMessage target's methods) as a finger pressing and lifting on it would, after the pending
// Starts (Unity reads touches in the frame's Update, which follows them).
using System;
using UnityEngine;

public struct tk2dUITouch
{
    public Vector2 position;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown, OnUp, OnClick, OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem, OnUpUIItem, OnClickUIItem, OnReleaseUIItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "", SendMessageOnUpMethodName = "", SendMessageOnClickMethodName = "", SendMessageOnReleaseMethodName = "";
    public string identify;
    public tk2dUIItem parentUIItem;
    public tk2dUITouch Touch { get; private set; }

    // A tap lands only on an item that is shown, enabled and whose collider (if any) is on.
    public bool SimulateClick()
    {
        PlayerLoop.RunStarts();
        BoxCollider box = GetComponent<BoxCollider>();
        if (!isActiveAndEnabled || (box != null && !box.enabled)) return false;
        tk2dUIManager ui = tk2dUIManager.Instance;
        Camera cam = ui.GetUICameraForControl(gameObject);
        ui.touchedPoint = GetBoxCenter();
        Touch = new tk2dUITouch { position = cam != null ? cam.WorldToScreenPoint(ui.touchedPoint) : ui.touchedPoint };
        ui.PressedUIItem = this;
        ui.RaiseAnyPress();
        Raise(OnDown, OnDownUIItem, SendMessageOnDownMethodName);
        Raise(OnUp, OnUpUIItem, SendMessageOnUpMethodName);
        Raise(OnClick, OnClickUIItem, SendMessageOnClickMethodName);
        Raise(OnRelease, OnReleaseUIItem, SendMessageOnReleaseMethodName);
        ui.PressedUIItem = null;
        return true;
    }

    void Raise(Action a, Action<tk2dUIItem> b, string method)
    {
        if (a != null) a();
        if (b != null) b(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(method)) sendMessageTarget.SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
    }

    public void ManuallySetParent(tk2dUIItem parent) { parentUIItem = parent; }

    public void UpdateParent() { parentUIItem = transform.parent == null ? null : transform.parent.GetComponentInParent<tk2dUIItem>(); }

    public Vector3 GetBoxCenter()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        return box == null ? transform.position : transform.TransformPoint(box.center);
    }

    public float GetBoxWidth() { BoxCollider box = GetComponent<BoxCollider>(); return box == null ? 0 : box.size.x * transform.lossyScale.x; }

    public float GetBoxHeight() { BoxCollider box = GetComponent<BoxCollider>(); return box == null ? 0 : box.size.y * transform.lossyScale.y; }
}

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager inst;
    public event Action OnInputUpdate, OnAnyPress;
    public tk2dUIItem PressedUIItem { get; set; }
    internal Vector3 touchedPoint;

    public static tk2dUIManager Instance__NoCreate { get { if (inst == null) inst = FindObjectOfType<tk2dUIManager>(); return inst; } }

    public static tk2dUIManager Instance
    {
        get
        {
            if (Instance__NoCreate == null)
            {
                GameObject go = new GameObject("tk2dUIManager");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<tk2dUIManager>();
            }
            return inst;
        }
    }

    internal void RaiseAnyPress() { if (OnAnyPress != null) OnAnyPress(); }

    void Update() { if (OnInputUpdate != null) OnInputUpdate(); }

    public Camera GetUICameraForControl(GameObject go)
    {
        foreach (Camera c in FindObjectsOfType(typeof(Camera)))
            if ((c.cullingMask & (1 << go.layer)) != 0) return c;
        return Camera.main;
    }
}

public static class tk2dUITime
{
    public static float deltaTime { get { return Time.deltaTime; } }
}
