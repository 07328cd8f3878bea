/*
 * Keeps loaded resources in three path-keyed dictionaries, picked by casting ResObjectType to int,
 * and hands each waiting caller its own clone once a load finishes. Load first registers a pooled
 * listener unit for the path. If the path already has a ready entry, the completion handler runs
 * at once; otherwise a new entry is created, its ready callback is hooked to the same handler, and
 * loading starts. On completion, every listener waiting on the path receives a clone and its unit
 * returns to the pool. Destruct releases an instance and can dispose the entry once its reference
 * count drops to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResPool: MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one reachable here.
    /// </summary>
    public static ResPool msInst = null;
    /// <summary>
    /// Three dictionaries indexed by (int)ResObjectType, so any type passed to Load must cast to 0,
    /// 1 or 2.
    /// </summary>
    private List<Dictionary<string, IResObject>> mResPools;
    /// <summary>
    /// Waiting listeners per path. Lists are emptied after firing but stay in the map, so a path
    /// that ever had a listener keeps an entry.
    /// </summary>
    private Dictionary<string, List<LUnit>> mListenings;
    /// <summary>
    /// Free list of listener units, reused to avoid a new allocation per request.
    /// </summary>
    private List<LUnit> LUnitPool;
    private PreLoad mPreLoad;

    void Awake()
    {
        msInst = this;
        int i = 0;
        mResPools = new List<Dictionary<string, IResObject>>();
        // The count of three must match the loop in OnDestroy.
        for (i = 0; i < 3; i++)
        {
            mResPools.Add(new Dictionary<string, IResObject>());
        }
        LUnitPool = new List<LUnit>();
        mListenings = new Dictionary<string, List<LUnit>>();
        mPreLoad = new PreLoad(this);
    }

    private LUnit BorrowLUnit()
    {
        LUnit unit = null;
        if (LUnitPool.Count > 0)
        {
            unit = LUnitPool[0];
            // Remove finds the first equal element, which is the one just taken from index 0.
            LUnitPool.Remove(unit);
            return unit;
        }
        return new LUnit();
    }

    private void ReturnLUnit(LUnit unit)
    {
        if (unit != null)
        {
            // Reset before pooling so a reused unit never keeps an old callback.
            unit.Reset();
            LUnitPool.Add(unit);
        }
    }

    private void OnResObjectLoadCompleted(IResObject resobj)
    {
        List<LUnit> units = null;
        if (mListenings.TryGetValue(resobj.GetResPath(), out units)) 
        {
            for (int i = 0; i < units.Count; i++) 
            {
                if (units[i] != null && units[i].listener != null) 
                {
                    // Each listener gets a separate clone. GameObject clones use that listener's
                    // own position and rotation. Other asset types invoke no callback, but the
                    // unit is still returned.
                    if (resobj.GetResType() == ResObjectType.RT_Texture)
                    {
                        units[i].listener(resobj.Clone<Texture>());
                    }
                    else if (resobj.GetResType() == ResObjectType.RT_Asset)
                    {
                        if (resobj.GetAssetType() == RTAssetType.RTAT_GO)
                        {
                            units[i].listener(resobj.Clone<GameObject>(units[i].mPos, units[i].mRot));
                        }
                        else if (resobj.GetAssetType() == RTAssetType.RTAT_Mat)
                        {
                            units[i].listener(resobj.Clone<Material>());
                        }
                    }
                    // Returned whether or not a clone was delivered, so every unit in the list
                    // goes back to the pool.
                    ReturnLUnit(units[i]);
                }
            }
            // Clearing makes each registration fire once. Because the empty list stays in
            // mListenings, later completions for this path take this branch, not the preload
            // branch below.
            units.Clear();
        }
        else if(resobj.GetResType() == ResObjectType.RT_Asset)// 如果预读取的
        {
            // Only reached for a path that never had a listener, e.g. one requested only through
            // PreLoadGO.
            if (resobj.GetAssetType() == RTAssetType.RTAT_GO)
            {
                GameObject go = resobj.Cache<GameObject>(Vector3.zero, Quaternion.identity);
                if (go != null)
                {
                    // Deactivated so the preloaded instance stays hidden.
                    go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Duplicates are matched by delegate equality. The same callback registered twice for one path
    /// keeps only the first position and rotation.
    /// </summary>
    private void AddListener(string path, Vector3 pos, Quaternion rot, ResObjectLoadCompleted listener)
    {
        List<LUnit> units = null;
        if (!mListenings.TryGetValue(path, out units)) 
        {
            units = new List<LUnit>();
            mListenings.Add(path, units);
        }
        bool isExist = false;
        for (int i = 0; i < units.Count; i++) 
        {
            if (units[i].listener == listener) 
            {
                isExist = true;
                break;
            }
        }
        if (!isExist) 
        {
            LUnit unit = BorrowLUnit();
            unit.Set(listener, pos, rot);
            units.Add(unit);
        }
    }

    /// <summary>
    /// Two LoadGO calls for one path before it finishes: the first creates and starts the entry,
    /// the second only adds a listener, and on completion both callbacks get clones. An entry that
    /// exists but isn't ready just waits for its hooked callback.
    /// </summary>
    private void Load(ResObjectType restype, RTAssetType assettype, string path,Vector3 pos, Quaternion rot, ResObjectLoadCompleted callback) 
    {
        if (callback != null) 
        {
            // Registered before the cache check so that an immediate completion below finds this
            // listener.
            AddListener(path, pos, rot, callback);
        }
        Dictionary<string, IResObject> dic = mResPools[(int)restype];
        IResObject resobj = null;
        if (dic.TryGetValue(path, out resobj)) 
        {
            if (resobj.IsResReady()) 
            {
                OnResObjectLoadCompleted(resobj);
            }
        }
        else 
        {
            resobj = IResObject.NewResObject(restype,assettype, path);
            resobj.mResReadyCallBack = OnResObjectLoadCompleted;
            // Added before loading starts, so a repeat request during the load finds the entry and
            // does not start a second load.
            dic.Add(path, resobj);
            IResLoad.Load(resobj);
        }
        resobj = null;
    }

    public void PreLoadActor(ActorCamp ac, int resid, bool inclself)
    {
        mPreLoad.PreLoadActor(ac, resid, inclself);
    }

    public void PreLoadGO(string path)
    {
        // A null callback adds no listener. On completion, if the path has no listener list, the
        // GameObject is cached inactive.
        Load(ResObjectType.RT_Asset, RTAssetType.RTAT_GO, path, Vector3.zero, Quaternion.identity, null);
    }

    public void LoadGO(string path, Vector3 pos, Quaternion rot, ResObjectLoadCompleted callback)
    {
        Load(ResObjectType.RT_Asset, RTAssetType.RTAT_GO, path, pos, rot, callback);
    }
    
    private void LoadUI(string path, Vector3 pos, Quaternion rot, ResObjectLoadCompleted callback)
    {
        Load(ResObjectType.RT_Asset, RTAssetType.RTAT_GO, path, pos, rot, callback);
    }

    public GameObject LoadUIByDefault(string path, Vector3 pos, Quaternion rot)
    {
        // Bypasses the pool: a synchronous Resources load plus instantiate. The cast yields null
        // if the asset is not a GameObject.
        GameObject go =  UnityEngine.Object.Instantiate(Resources.Load(path), pos, rot) as GameObject;
        return go;
    }

    public GameObject LoadUIByDefault(string path)
    {
        GameObject go =  UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        return go;
    }
    
    /// <summary>
    /// Only searches the asset dictionary. On a match, the instance is detached, deactivated and
    /// released, and the caller's reference is cleared. With cache false, the entry is removed and
    /// disposed once GetRef reports zero or less.
    /// </summary>
    public void Destruct(string path, ref GameObject obj,bool cache)
    {
         if (obj != null && mResPools != null)
        {
            Dictionary<string, IResObject> dic = mResPools[(int)ResObjectType.RT_Asset];
            IResObject resobj = null;
            if (dic.TryGetValue(path, out resobj))
            {
                if (obj.transform.parent != null) obj.transform.SetParent(null);
                obj.SetActive(false);
                resobj.Release(obj);
                obj = null;
                if (!cache && resobj.GetRef() <= 0)
                {
                    dic.Remove(path);
                    resobj.Dispose();
                    resobj = null;
                }
            }
            else
            {
                // The caller's object is left untouched when the path is unknown.
                Utility.LogError("No res in ResPool: " + path);
            }
        }
    }

    public void LoadTexture(string path, ResObjectLoadCompleted callback)
    {
        Load(ResObjectType.RT_Texture, RTAssetType.RT_UnKnown, path, Vector3.zero, Quaternion.identity, callback);
    }

    public Texture2D LoadTextureByDefault(string path)
    {
        Texture2D tex = Resources.Load(path, typeof(Texture2D)) as Texture2D;
        return  tex;
    }

    public void Destruct(ref Texture tex)
    {

    }

    /// <summary>
    /// 从Resources加载音频资源
    /// </summary>
    public AudioClip LoadAudio(string path)
    {
        return Resources.Load(path, typeof(AudioClip)) as AudioClip;
    }


    public string LoadText(string file)
    {
        // Returns null when no TextAsset exists at the path.
        TextAsset binAsset = LoadTextAsset(file);
        if (binAsset != null)
        {
            return binAsset.text;
        }
        return null;
    }

    //获取TextAsset文件
    private TextAsset LoadTextAsset(string file)
    {
        TextAsset binAsset = null;
        int len = file.Length;
        // Resources paths omit extensions, so a dot four characters from the end is stripped:
        // "cfg/items.txt" (length 13, '.' at index 9) becomes "cfg/items". Longer extensions, such
        // as in "data.json", are passed through unchanged.
        if (len > 4 && file[len - 4] == '.')
        {
            string fileName = file.Substring(0, len - 4);

            binAsset = Resources.Load(fileName) as TextAsset;
        }
        else
        {
            binAsset = Resources.Load(file) as TextAsset;
        }
        return binAsset;
    }


    /// <summary>
    /// Disposes every cached entry and drops all pools. Destruct checks mResPools for null, so it
    /// does nothing after this teardown.
    /// </summary>
    void OnDestroy()
    {
        int i = 0;
        Dictionary<string, IResObject> dic = null;
        for (i = 0; i < 3; i++) 
        {
            dic = mResPools[i];
            foreach(KeyValuePair<string, IResObject> kp in dic)
            {
                kp.Value.Dispose();
            }
            dic.Clear();
        }
        mResPools.Clear();
        mResPools = null;
        foreach (KeyValuePair<string, List<LUnit>> kp in mListenings)
        {
            kp.Value.Clear();
        }
        mListenings.Clear();
        mListenings = null;
        for(i = 0; i<LUnitPool.Count; i++)
        {
            LUnitPool[i].Reset();
        }
        LUnitPool.Clear();
        LUnitPool = null;

        mPreLoad.Dispose();
        mPreLoad = null;

        // Unloads assets no longer referenced once the entries have been disposed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
