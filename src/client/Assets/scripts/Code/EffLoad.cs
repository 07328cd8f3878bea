/*
 * Attaches an effect object named "EffObj" under this object, loaded either as a flash effect
 * through Effect.Load or as a UI prefab through ResPool. Loading happens on enable, optionally
 * after DelayShowTime, and again each time the load-finished game event fires. Disabling cancels
 * pending loads and drops the event listener. When isDel is set, disabling also unloads the
 * effect. The effect is found by child name, so any child named "EffObj" is treated as the current
 * effect.
 */
using System;
using UnityEngine;

/// <summary>
/// 特效
/// </summary>
public class EffLoad : MonoBehaviour {

    public string effPath {
        set {
            // Switching to a new path while one is set runs the disable cleanup first, which
            // removes the old effect and the event listener. The new effect only appears on the
            // next Load.
            if(loadPath != value && loadPath != string.Empty) {
                OnDisable();
            }
            loadPath = value;
        }
    }

    public string loadPath = string.Empty;//路径
    public float xScale = 1f;
    public float yScale = 1f;
    public bool isLoop = true;//是否重复
    public bool isDel = true;//是否销毁前一个物件

    public string FlashEffAni = string.Empty;
    public float destroyTime = 0f;//相对时间
    public bool isFlashEff = false;//闪光粒子

    [HideInInspector]
    public bool isQuentent = false;//是否需要排队
    private Effect effectObj;//特效物体
    private GameObject effObj;

    private void Start() {

    }
    public float DelayShowTime = 0f;//延时时间
    private void OnEnable() {
        //加载完成资源
        Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinishRes, this);

        if (DelayShowTime != 0f) {
            bool flag = false;
            // Under a root whose name contains "Main", and with no previous game state, the delay
            // is skipped and the effect loads at once.
            if (this.transform.root.gameObject.name.Contains("Main")) {
                if (State.msInst.GetLastState() == enumGameState.GS_NONE || State.msInst.GetLastState() == default(enumGameState)) {
                    Load();
                    flag = true;
                }
            }
            if (!flag) {
                // Cancelling first leaves only one pending Load when OnEnable runs repeatedly.
                CancelInvoke("Load");
                Invoke("Load", DelayShowTime);
            }
        } else {
            Load();
        }

        if (destroyTime > 0) {
            // destroyTime counts from enable and destroys the whole object, not just the effect.
            GameObject.Destroy(this.gameObject, destroyTime);
        }
    }

    private void Load() {
        effObj = Utility.FindSub(gameObject, "EffObj");
        // With isDel off, an existing EffObj is kept and reused below, where it is only reparented
        // and rescaled.
        if (effObj != null && isDel) {
            Destroy(effObj);
            effObj = null;
        }

        var LoadEffObj = effObj;
        if (LoadEffObj == null) {
            if (isFlashEff) {
                effectObj = Effect.Load(loadPath, Vector3.zero, Quaternion.identity, FlashEffAni, isLoop);
                LoadEffObj = effectObj.gameObject;
                Utility.SetLayer(LoadEffObj.transform, this.gameObject.layer);
            } else {
                LoadEffObj = ResPool.msInst.LoadUIByDefault(loadPath);
            }
        }

        // If the loader returns null, nothing is attached.
        if (null != LoadEffObj) {
            effObj = LoadEffObj;
            effObj.name = "EffObj";
            effObj.transform.parent = transform;
            effObj.transform.localPosition = Vector3.zero;
            effObj.transform.rotation = transform.rotation;
            effObj.transform.localScale = new Vector3(xScale, yScale, 1);
        }
    }

    /// <summary>
    /// 加载资源完成
    /// </summary>
    private void LoadFinishRes(object param) {
        if (DelayShowTime != 0f) {
            CancelInvoke("Load");
            Invoke("Load", DelayShowTime);
        } else {
            Load();
        }
    }

    private void OnDisable() {
        CancelInvoke("Load");
        Events.msInst.RemoveEventListener(this);

        if (effObj != null && isDel) {
            // Flash effects go back through Effect.UnLoad; other effects are destroyed directly.
            if (isFlashEff) {
                Effect.UnLoad(effectObj);
                effectObj = null;
            } else {
                Destroy(effObj);
            }
            effObj = null;
        }
    }
}
