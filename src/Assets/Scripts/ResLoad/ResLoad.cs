/*
 * Resource handling. IResObject holds one loaded asset. SetRes marks it ready and runs the ready
 * callback. Clone hands the asset out, textures as-is and anything else instantiated, and counts
 * references. Instances returned through Release or made ahead by Cache wait in mCaches for the
 * positioned Clone to reuse. IResLoad loads synchronously through Resources. LUnit records a
 * listener with a spawn position and rotation. PreLoad collects a monster's or hero's model and
 * the effects of its skills from the config tables, and passes their paths to a ResPool for
 * preloading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// 一份资源: 加载一次，按需克隆；归还的克隆留作缓存再用
public class IResObject
{
    protected string msPath;
    protected ResObjectType mResType;
    protected RTAssetType mAssetType = RTAssetType.RT_UnKnown;
    protected Object mRes;
    protected bool mbReady;
    protected int mnRef;
    protected List<Object> mCaches = new List<Object>();
    public Action<IResObject> mResReadyCallBack;

    public IResObject(string path, ResObjectType restype)
    {
        msPath = path;
        mResType = restype;
    }

    public static IResObject NewResObject(ResObjectType restype, RTAssetType assettype, string path)
    {
        // Texture requests get the TextureResObject subclass; every other type gets the base
        // class.
        IResObject resobj = restype == ResObjectType.RT_Texture ? new TextureResObject(path) : new IResObject(path, restype);
        resobj.mAssetType = assettype;
        return resobj;
    }

    public string GetResPath() { return msPath; }
    public ResObjectType GetResType() { return mResType; }
    public RTAssetType GetAssetType() { return mAssetType; }
    public bool IsResReady() { return mbReady; }
    public int GetRef() { return mnRef; }

    public void SetRes(Object res)
    {
        mRes = res;
        // Ready is set even when the load returned null, so waiters are still called back and
        // Clone then returns null.
        mbReady = true;
        if (res == null)
        {
            Utility.LogError("Not-existed res: " + msPath);
        }
        OnResObjectLoadCompleted();
    }

    public virtual void OnResObjectLoadCompleted()
    {
        if (mResReadyCallBack != null)
        {
            mResReadyCallBack(this);
        }
    }

    public T Clone<T>() where T : Object
    {
        if (mRes == null)
        {
            return null;
        }
        mnRef++;
        // Textures are shared rather than instantiated, but still count a reference.
        return mResType == ResObjectType.RT_Texture ? mRes as T : Object.Instantiate(mRes) as T;
    }

    public T Clone<T>(Vector3 pos, Quaternion rot) where T : Object
    {
        if (mRes == null)
        {
            return null;
        }
        mnRef++;
        // Destroyed Unity objects compare equal to null, so stale entries are dropped before
        // reuse.
        mCaches.RemoveAll(c => c == null);  // 换场景时已销毁的缓存
        if (mCaches.Count > 0)
        {
            // Cached entries are treated as GameObjects and taken oldest first.
            GameObject go = mCaches[0] as GameObject;
            mCaches.RemoveAt(0);
            go.transform.position = pos;
            go.transform.rotation = rot;
            return go as T;
        }
        // With nothing cached, a new instance is made at the given place.
        return Object.Instantiate(mRes, pos, rot) as T;
    }

    // 预读: 先克隆一份放进缓存
    public T Cache<T>(Vector3 pos, Quaternion rot) where T : Object
    {
        if (mRes == null)
        {
            return null;
        }
        // Cache does not raise mnRef; only the later Clone that takes the instance out does.
        T obj = Object.Instantiate(mRes, pos, rot) as T;
        mCaches.Add(obj);
        return obj;
    }

    public void Release(Object obj)
    {
        // Each Release lowers the count and keeps the object for reuse. The object is not
        // deactivated here.
        mnRef--;
        mCaches.Add(obj);
    }

    public void Dispose()
    {
        // Destroys only cached instances. Clones still in use stay alive, and mnRef is left
        // unchanged.
        for (int i = 0; i < mCaches.Count; i++)
        {
            if (mCaches[i] != null)
            {
                Object.Destroy(mCaches[i]);
            }
        }
        mCaches.Clear();
        mRes = null;
        mResReadyCallBack = null;
    }
}

// 资源加载方式；缺省从 Resources 同步加载
public abstract class IResLoad
{
    protected IResObject mResObj;

    public IResLoad(IResObject resobj)
    {
        mResObj = resobj;
    }

    protected abstract void Load();
    public abstract void Dispose();

    public static void Load(IResObject resobj)
    {
        // Resources.Load returns null for a missing path, and SetRes then logs it.
        resobj.SetRes(Resources.Load(resobj.GetResPath()));
    }
}

// 等待加载完成的监听
public class LUnit
{
    public ResObjectLoadCompleted listener;
    public Vector3 mPos;
    public Quaternion mRot;

    public void Set(ResObjectLoadCompleted _listener, Vector3 pos, Quaternion rot)
    {
        listener = _listener;
        mPos = pos;
        mRot = rot;
    }

    public void Reset()
    {
        // Only the listener is cleared; the next Set overwrites position and rotation.
        listener = null;
    }
}

// 角色预读: 模型(inclself)以及其技能用到的特效
public class PreLoad
{
    private ResPool mPool;

    public PreLoad(ResPool pool)
    {
        mPool = pool;
    }

    public void PreLoadActor(ActorCamp ac, int resid, bool inclself)
    {
        List<int> skills = new List<int>();
        string model = null;
        // For monsters, the model and skill ids come from one monster config in this order:
        // askill, cskill, then the cpskill and pskill lists, which must be non-null for AddRange.
        if (ac == ActorCamp.AC_Monster)
        {
            MonsterMonsterConfig cfg = null;
            if (ConfigMgr.Instance.MonsterMonster.configs.TryGetValue(resid, out cfg))
            {
                model = cfg.model;
                skills.Add(cfg.askill);
                skills.Add(cfg.cskill);
                skills.AddRange(cfg.cpskill);
                skills.AddRange(cfg.pskill);
            }
        }
        else
        {
            HeroHeroConfig cfg = null;
            if (ConfigMgr.Instance.HeroHero.configs.TryGetValue(resid, out cfg))
            {
                model = cfg.model;
            }
            // For other camps, every hero stage config is scanned. Each row whose id equals resid
            // adds its askill and cskill, so several matching stages add several pairs.
            foreach (HeroStageConfig stage in ConfigMgr.Instance.HeroStage.configs.Values)
            {
                if (stage.id == resid)
                {
                    skills.Add(stage.askill);
                    skills.Add(stage.cskill);
                }
            }
        }
        // With inclself false, the model is skipped and only effects are preloaded.
        if (inclself && !string.IsNullOrEmpty(model))
        {
            mPool.PreLoadGO(model);
        }
        for (int i = 0; i < skills.Count; i++)
        {
            SkillSkillConfig sk = null;
            // Ids of zero or less, and ids missing from the skill table, are skipped.
            if (skills[i] > 0 && ConfigMgr.Instance.SkillSkill.configs.TryGetValue(skills[i], out sk))
            {
                PreLoadEffect(sk.atkeffect);
                PreLoadEffect(sk.flyeffect);
                PreLoadEffect(sk.flyeffect2);
                PreLoadEffect(sk.hiteffect);
                PreLoadEffect(sk.behiteffect);
            }
        }
    }

    private void PreLoadEffect(int effectid)
    {
        SkillEffectConfig cfg = null;
        // Effects get the same checks, and an empty path is skipped as well.
        if (effectid > 0 && ConfigMgr.Instance.SkillEffect.configs.TryGetValue(effectid, out cfg) && !string.IsNullOrEmpty(cfg.path))
        {
            mPool.PreLoadGO(cfg.path);
        }
    }

    public void Dispose()
    {
        mPool = null;
    }
}
