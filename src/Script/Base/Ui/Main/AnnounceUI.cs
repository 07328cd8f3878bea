/*
 * Shows a scrolling announcement banner from a queue of AnnounceInfo entries. Entries come from
 * server announce events and from scheduled system config entries, and scheduling starts once role
 * info arrives. The head of the queue slides from startPoint to endPoint, stays up for its fin
 * time, and is then removed so the next entry can play. Only one YieldAnnounce runs at a time:
 * playback starts only when the queue goes from empty to one entry, or when the current entry
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AnnounceNP;


public class AnnounceInfo
{
    /// <summary>
    /// Text shown on the label.
    /// </summary>
    public string msg;
    /// <summary>
    /// Seconds the label stays up after sliding, counted down in 5-second steps, so 0 still gives 5
    /// seconds and 12 gives 15 seconds.
    /// </summary>
    public int fin;
}

public class AnnounceUI : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    public float moveSpeed = 1f;
    public tk2dUILabel announceLabel;
    /// <summary>
    /// Index 0 is the entry currently on screen.
    /// </summary>
    List<AnnounceInfo> announceMsg = new List<AnnounceInfo>();
    public tk2dCameraAnchor cameraAnchor;

    private GameEventCallBack roleInfoCallBack;

    /// <summary>
    /// Each scheduled showing gets its own coroutine, which waits _startTime seconds and then
    /// queues the config content.
    /// </summary>
    IEnumerator YieldShowAnnounceMsg(SysSysConfig _sysSysConfig, int _startTime)
    {
        yield return new  WaitForSeconds(_startTime);
        OnAnnounceMsg(_sysSysConfig.content);
    }

    void Start()
    {
        roleInfoCallBack = OnRoleInfo_Callback;
        Events.msInst.AddEventListener(enumGameEvent.GE_Announce, OnAnnounce_Callback, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, roleInfoCallBack, this);
        if (!announceLabel)
        {
            Debug.LogError("announceLabel value null");
            return;
        }
        announceLabel.gameObject.SetActive(false);
    }

    void OnRoleInfo_Callback(object msg)
    {
        Init();
        // Init runs now and is also handed to the timer utility; removing the listener keeps this
        // setup to a single role-info event.
        TimerUtility.msInst.AddTimer(-1, -1, 0, 0, 0, Init, true);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_ROLE_INFO, roleInfoCallBack);
    }

    void Init()
    {
        foreach (SysSysConfig sysSysConfig in ConfigMgr.Instance.SysSys.configs.Values)
        {
            // Config entries outside their start–fin window schedule nothing.
            if (false == Utility.msInst.IsRangeTime(sysSysConfig.start, sysSysConfig.fin))
            { 
                continue;
            }
            // Each returned value is a delay in seconds for one showing; a null list skips the
            // entry.
            List<int> loopTimes = Utility.msInst.GetLoopNumberSeconds(sysSysConfig.loopstart, sysSysConfig.loopfin, sysSysConfig.looptimes);
            if (null == loopTimes)
            {
                continue;
            }
            for (int i = 0; i < loopTimes.Count; ++i)
            {
                StartCoroutine(YieldShowAnnounceMsg(sysSysConfig, loopTimes[i]));
            }
        }
    }

    void OnAnnounce_Callback(object msg)
    {
        ResponseData bc = msg as ResponseData;
        if (bc.atype == 1)
        {
            AnnounceInfo ai = new AnnounceInfo();
            ai.msg = bc.msg;
            ai.fin = bc.fin;
            // A type-1 broadcast goes right after the playing entry, ahead of older queued ones;
            // inserting at 0 would displace the entry that YieldAnnounce later removes with
            // RemoveAt(0).
            announceMsg.Insert(announceMsg.Count > 0 ? 1 : 0, ai);
        }
        else
        {
            AnnounceInfo ai = new AnnounceInfo();
            ai.msg = UIUtility.GetAnnounceMsg(bc.atype, bc.item, bc.num, bc.name, bc.rival, bc.win, bc.old_name);
            ai.fin = 0;
            announceMsg.Add(ai);
        }

        // A count of 1 means nothing was playing; otherwise the running coroutine picks this entry
        // up later.
        if (announceMsg.Count == 1)
        {
            StartCoroutine(YieldAnnounce(announceMsg[0]));
        }
    }

    void OnAnnounceMsg(string _content)
    {
        AnnounceInfo ai = new AnnounceInfo();
        ai.msg = _content;
        ai.fin = 0;
        announceMsg.Insert(announceMsg.Count > 0 ? 1 : 0, ai);
        if (announceMsg.Count == 1)
        {
            StartCoroutine(YieldAnnounce(announceMsg[0]));
        }
    }

    IEnumerator YieldAnnounce(AnnounceInfo _announceInfo)
    {
        if (!announceLabel)
        {
            Debug.LogError("announceLabel value null");
            yield break;
        }
        announceLabel.transform.localPosition = startPoint;
        announceLabel.gameObject.SetActive(true);
        announceLabel.text = _announceInfo.msg;

        float tempTime = 0;
        int tempFin = _announceInfo.fin;
        while (true)
        {
            yield return 0;
            // tempTime runs from 0 to 1, so with moveSpeed 1 the slide takes about one second, and
            // with 0.5 about two.
            tempTime += Time.deltaTime * moveSpeed;
            announceLabel.transform.localPosition = Vector3.Lerp(startPoint, endPoint, tempTime);
            if (tempTime >= 1)
            {
                break;
            }
        }
        while (true)
        {
            yield return new WaitForSeconds(5f);
            tempFin -= 5;
            if (tempFin <= 0)
            {
                announceLabel.gameObject.SetActive(false);
                // The finished entry is still at index 0 because new entries are only ever added
                // behind it.
                announceMsg.RemoveAt(0);
                if (announceMsg.Count >= 1)
                {
                    StartCoroutine(YieldAnnounce(announceMsg[0]));
                }
                break;
            }
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // Level 2 turns off anchoring and pins the banner at y = -320; level 3 turns anchoring
        // back on.
        if (level == 2)
        {
            SetCameraAnchorEnabled(false);
            transform.localPosition = new Vector3(transform.localPosition.x, -320f, transform.localPosition.z);
        }
        else if (level == 3)
        {
            SetCameraAnchorEnabled(true); 
        }
    }

    void SetCameraAnchorEnabled(bool _enabled)
    {
        if (!cameraAnchor)
        {
            Debug.LogError("cameraAnchor value null");
            return;
        }
        cameraAnchor.enabled = _enabled;
    }
}
