/*
 * Queues short text messages and flies them one at a time from a start point to an end point. Show
 * appends to a queue. On every tenth frame, once at least 0.25 seconds have passed since the last
 * message, Update calls ShowNext, which clones the hidden item template, tweens it for 0.75
 * seconds and destroys it just after. A mask object sits at the current end point, and EndOneShow
 * hides it once the queue is empty. ClearAll cancels pending hides, destroys the tracked clones
 * and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyUi : MonoBehaviour {
    public class FlyContent
    {
        public string content;
        public Vector3 vStart;
        public Vector3 vEnd;
    }
    /// <summary>
    /// Set in Start, so it is null until this component has started; Show also needs list, which
    /// Start creates.
    /// </summary>
    public static  FlyUi msInst = null;
    private const float oneShowTime = 0.25f;
    private const float showCount = 3;
    public GameObject item;
    public GameObject pos;
    public GameObject maskObj;
    public tk2dUILabel txtMesh;
    float fLast;
    float fTime;
    int iIndex;

    private float lastTime;
    private List<GameObject> objList;

    private int showIndex;
    private List<FlyContent> list = null;

    void Start()
    {
        list = new List<FlyContent>();
        objList = new List<GameObject>();
        fLast = Time.realtimeSinceStartup;
        lastTime = Time.realtimeSinceStartup;
        item.SetActive(false);
        msInst = this;
    }

    void Update()
    {   
        // Checking only every tenth frame spaces messages by more than 0.25 s: at 60 fps a check
        // at about 0.17 s fails and the next, at about 0.33 s, passes.
        if (list != null && list.Count > 0 && Time.frameCount % 10 == 0)
        {
            float distanceTime = Time.realtimeSinceStartup - this.lastTime;
            if (distanceTime >= oneShowTime)
            {
                this.lastTime = Time.realtimeSinceStartup;
                ShowNext();
            }    
                
        }
    }
    public void Show(string content, Vector3 vStart, Vector3 vEnd)
    {
        FlyContent fyc = new FlyContent();
        fyc.content = "[00FF00]" + content;
        fyc.vStart = vStart;
        fyc.vEnd = vEnd;
        list.Add(fyc);
    }

    void ShowNext()
    {
        if (list.Count == 0)
        {
            return;
        }
        maskObj.gameObject.SetActive(true);
        FlyContent fyc = list[0];
        list.RemoveAt(0);
        maskObj.transform.position = fyc.vEnd;

        GameObject g = Instantiate(item) as GameObject;
        g.SetActive(true);
        g.GetComponent<tk2dUILabel>().text= fyc.content;
        g.transform.position = fyc.vStart;

        iTween.MoveTo(g, iTween.Hash(
           "position", fyc.vEnd,
           "easeType", iTween.EaseType.linear,
           "time", 0.75f));
        // Destroyed 0.01 s after the 0.75 s tween ends, so the clone reaches vEnd before it is
        // removed.
        Destroy(g, 0.76f);

        objList.Add(g);
        // Keeps references to the four newest clones for ClearAll; an older clone dropped from
        // this list is still removed by its timed Destroy.
        if (objList.Count > 4)
        {
            objList.RemoveAt(0);
        }
        Invoke("EndOneShow", 0.75f);
    }

    // 一条飘字结束: 没有待显示的则收起遮罩
    void EndOneShow()
    {
        if (list.Count == 0)
        {
            maskObj.gameObject.SetActive(false);
        }
    }

    public void ClearAll()
    {
        maskObj.gameObject.SetActive(false);
        CancelInvoke("ShowNext");
        CancelInvoke("EndOneShow");
        foreach (GameObject g in objList)
        {
            if (g != null)
            {
                Destroy(g);
            }
           
        }

        objList.Clear();
        list.Clear();
        showIndex = 0;
    }
}
