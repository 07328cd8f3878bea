/*
 * Creates skeleton-animated effects from skill effect config or a resource path, plays one
 * animation on them and tears them down. The static Load overloads build a bare GameObject with an
 * Effect component and store the parameters with SetParam. The resource is only requested in Start
 * through Entity.SetResPath. OnResObjectLoadCompleted then finds the SkeletonAnimation and starts
 * playback. Unload may be requested before the resource arrives, in which case it only sets a flag
 * that the load callback honours.
 */
using UnityEngine;

public class Effect : Entity
{
    public bool loop;
    public bool destruct;
    public string path = string.Empty, anim = string.Empty;

    /// <summary>
    /// An unknown id logs an error and falls back to the entry under key 100000, so the lookup
    /// still throws if that entry is absent. Config loop and destruct count as true only when they
    /// equal 1.
    /// </summary>
    static public Effect Load(int cfgid)
    {
        SkillEffectConfig effectConfig = null;
        if (ConfigMgr.Instance.SkillEffect.configs.ContainsKey(cfgid))
        {
            effectConfig = ConfigMgr.Instance.SkillEffect.configs[cfgid];
        }
        else
        {
            effectConfig = ConfigMgr.Instance.SkillEffect.configs[100000];
            Utility.LogError("Not-Existed Effect Id: " + cfgid);
        }
        return Load(effectConfig.path, effectConfig.anim, effectConfig.loop == 1, effectConfig.destruct == 1);
    }

    /// <summary>
    /// Uses the same lookup and fallback as Load(int), then sets the position and rotation.
    /// </summary>
    static public Effect Load(int cfgid, Vector3 pos, Quaternion rot)
    {
        SkillEffectConfig effectConfig = null;
        if (ConfigMgr.Instance.SkillEffect.configs.ContainsKey(cfgid))
        {
            effectConfig = ConfigMgr.Instance.SkillEffect.configs[cfgid];
        }
        else
        {
            effectConfig = ConfigMgr.Instance.SkillEffect.configs[100000];
            Utility.LogError("Not-Existed Effect Id: " + cfgid);
        }
        return Load(effectConfig.path, pos, rot, effectConfig.anim, effectConfig.loop == 1, effectConfig.destruct == 1);
    }

    static public Effect Load(string path, Vector3 pos, Quaternion rot, string anim = "", bool loop = false, bool destruct = false)
    {
        Effect effect = Load(path, anim, loop, destruct);
        effect.transform.position = pos;
        effect.transform.rotation = rot;
        return effect;
    }

    /// <summary>
    /// The GameObject is named after the text past the last '/': "fx/hit/spark" gives "spark", and
    /// a path with no slash keeps its whole text. Nothing is loaded here, because Start loads path
    /// later.
    /// </summary>
    static public Effect Load(string path, string anim = "", bool loop = false, bool destruct = false)
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Effect effect = go.AddComponent<Effect>();
        effect.SetParam(path, anim, loop, destruct);
        return effect;
    }

    static public void UnLoad(Effect effect, float delay = 0, bool cache = true)
    {
        if (effect != null)
        {
            effect.Unload(delay, cache);
        }
    }

    /// <summary>
    /// Returns true for an unknown id or when once is zero or less. It returns false only when once
    /// is positive.
    /// </summary>
    static public bool Once(int cfgid)
    {
        if (ConfigMgr.Instance.SkillEffect.configs.ContainsKey(cfgid))
        {
            return ConfigMgr.Instance.SkillEffect.configs[cfgid].once <= 0;
        }
        return true;
    }

    private SkeletonAnimation mAnim;
    /// <summary>
    /// Holds the skeleton's time scale at load. Play runs at 80% of it and Unload puts it back.
    /// </summary>
    private float scale;
    /// <summary>
    /// Unload sets this and SetParam clears it. If Unload comes before the resource has loaded, the
    /// load callback sees the flag and unloads at once.
    /// </summary>
    private bool isunload;

    protected override void Start()
    {
        base.Start();
        SetResPath(path);
    }

    public void SetParam(string _path, string _anim, bool _loop, bool _destruct)
    {
        path = _path;
        anim = _anim;
        loop = _loop;
        destruct = _destruct;

        isunload = false;
    }

    public void Play(string _anim, bool _loop)
    {
        if (!string.IsNullOrEmpty(_anim) && mAnim != null)
        {
            mAnim.loop = _loop;
            // For example, a loaded timeScale of 1.0 plays at 0.8.
            mAnim.timeScale = scale * 0.8f;
            mAnim.AnimationName = _anim;
            if (destruct)
            {
                // Destruct effects schedule their own Unload after the animation's length.
                Invoke("Unload", mAnim.GetAnimationLength(_anim));
            }
        }
    }

    public float GetAnimationLength(string _anim)
    {
        if (mAnim != null)
        {
            return mAnim.GetAnimationLength(_anim);
        }
        else
        {
            return 0.2f;
        }
    }

    /// <summary>
    /// This one-shot callback runs after playback starts and is then cleared. It is not run when
    /// the loaded object has no SkeletonAnimation.
    /// </summary>
    public System.Action loadcomplete;
    protected override void OnResObjectLoadCompleted(Object obj)
    {
        base.OnResObjectLoadCompleted(obj);
        mAnim = mDisplayGO != null ? mDisplayGO.GetComponent<SkeletonAnimation>() : null;
        if (mAnim != null)
        {
            scale = mAnim.timeScale;
            Play(anim, loop);
            if (loadcomplete != null)
            {
                loadcomplete();
                loadcomplete = null;
            }
        }
        else
        {
            Utility.LogError("Effect mAnim = null");
        }

        if (isunload)
        {
            Unload();
        }
    }

    public override void SetUTMode(UTMode utm)
    {
        base.SetUTMode(utm);

        if (mAnim != null)
        {
            mAnim.utmode = utm;
        }
    }

    public void Unload()
    {
        if (mDisplayGO != null)
        {
            if (mAnim != null)
            {
                mAnim.timeScale = scale;
                mAnim.AnimationName = string.Empty;
            }
            Dispose();
        }
        isunload = true;
    }

    public void Unload(float delay, bool cache = true)
    {
        // The value is kept on Entity and passed to ResPool when the display object is handed
        // back.
        mbCache = cache;
        if (delay > 0)
        {
            // A delay above zero is deferred with Invoke, while zero or a negative delay unloads
            // now.
            Invoke("Unload", delay);
        }
        else
        {
            Unload();
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
