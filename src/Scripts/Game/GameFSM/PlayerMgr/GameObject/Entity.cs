/*
 * Base component that owns a pooled display object. It asks ResPool for a resource by path,
 * parents the returned object under itself, then returns it to the pool and destroys itself.
 * SetResPath starts the load and OnResObjectLoadCompleted attaches the result. Dispose detaches
 * and hides the object, then a Timer callback, OnReCycle, restores its original transform, hands
 * it back and destroys the entity.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    public static string InvalidPath = "InvalidPath";

    protected GameObject mDisplayGO;
    protected UTMode mUTMode;
    protected Transform mTrans;
    private ResObjectLoadCompleted mResObjectLoadCompleted;
    private GameTimerCallBack mReCycle;

    private Vector3 mResPosition;
    private Quaternion mResRotation;
    private Vector3 mResScale;

    private string msPath = string.Empty;

    protected bool mbCache = true;

    protected virtual void Awake()
    {
        msPath = InvalidPath;
        mTrans = gameObject.transform;
        mResObjectLoadCompleted = new ResObjectLoadCompleted(OnResObjectLoadCompleted);
        mReCycle = new GameTimerCallBack(OnReCycle);
    }

    protected virtual void Start()
    {

    }

    protected void SetResPath(string path)
    {
        // Skips empty paths, the InvalidPath marker and the path already loaded. Any current
        // display object is detached and returned to the pool first.
        if(!string.IsNullOrEmpty(path) && !InvalidPath.Equals(path) && !path.Equals(msPath))
        {
            if(mDisplayGO != null)
            {
                mDisplayGO.transform.parent = null;
                ResPool.msInst.Destruct(msPath, ref mDisplayGO, mbCache);
            }
            msPath = path;
            ResPool.msInst.LoadGO(msPath, Vector3.zero, Quaternion.identity, mResObjectLoadCompleted);
        }
    }

    protected virtual void OnResObjectLoadCompleted(Object obj)
	{
        // Unity's overloaded null check is true once the component is destroyed, so a load that
        // finishes after destruction is ignored.
        if (this != null)
        {
            GameObject go = (GameObject)obj;
            if (go != null)
            {
                mDisplayGO = go;
                // Saves the pooled object's own transform so that OnReCycle can restore it before
                // the object is reused.
                mResPosition = mDisplayGO.transform.position;
                mResRotation = mDisplayGO.transform.rotation;
                mResScale = mDisplayGO.transform.localScale;
                Utility.AttachNode(mTrans, mDisplayGO.transform, mTrans.name, false);
                mDisplayGO.SetActive(true);
            }
        }
    }

    public virtual void Dispose()
    {
        if(mDisplayGO != null)
        {
            if (mDisplayGO.transform.parent != null)
            {
                mDisplayGO.transform.parent = null;
            }
            mDisplayGO.SetActive(false);
        }
        // The return to the pool is deferred to OnReCycle through the Timer instead of being done
        // here.
        Timer.msInst.CallBack(mReCycle, 1);
	}

    public virtual void SetUTMode(UTMode utm)
    {
        mUTMode = utm;
    }

    public UTMode GetUTMode()
    {
        return mUTMode;
    }

    private void OnReCycle()
    {
        if (mDisplayGO != null)
        {
            mDisplayGO.transform.position = mResPosition;
            mDisplayGO.transform.rotation = mResRotation;
            mDisplayGO.transform.localScale = mResScale;
            // mbCache decides how ResPool takes the object back, and Effect.Unload sets it.
            ResPool.msInst.Destruct(msPath, ref mDisplayGO, mbCache);
        }
        if (this != null)
        {
            GameObject.Destroy(gameObject);
        }
    }

    public virtual void Hide()
    {
        if(mDisplayGO != null)
        {
            mDisplayGO.SetActive(false);
        }
    }

    public virtual void Show()
    {
        if(mDisplayGO != null)
        {
            mDisplayGO.SetActive(true);
        }
    }

    protected virtual void OnDestroy()
    {
        mReCycle = null;
    }
}
