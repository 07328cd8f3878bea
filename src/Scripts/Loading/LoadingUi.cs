/*
 * Loading overlay kept across scenes that reacts to global events: GE_Loading shows or hides a
 * "requesting" panel, and the scene-loading events toggle the scene panel and pass progress on to
 * it. While the requesting panel is up, a spinner appears after a delay and a network disconnect
 * is raised every 25 seconds until Hide cancels both timers.
 */
using UnityEngine;

public class LoadingUi : MonoBehaviour
{
    public tk2dUILabel txtMesh;
    public GameObject uiObj;
    public GameObject sceneObj;

    public GameObject uiAniObj;

    // Use this for initialization
    void Start()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Loading, ShowLoadingRes);
        Events.msInst.AddEventListener(enumGameEvent.GE_SceneLoading, ShowSceneLoadingRes);
        Events.msInst.AddEventListener(enumGameEvent.GE_SceneLoadingProgress, ShowSceneLoadingProgressRes);
        // Keeps this object and its event listeners alive through scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void ShowLoadingRes(System.Object obj)
    {
        // The GE_Loading payload must be a boxed bool; any other type throws on the cast.
        bool isVisible = (bool)obj;
        if (isVisible)
        {
            ShowRequesting();
        }
        else
        {
            Hide();
        }
    }

    void ShowSceneLoadingRes(System.Object obj)
    {
        bool isVisible = (bool)obj;
        if (isVisible)
        {
            ShowSceneLoading();
        }
        else
        {
            HideSceneLoading();
        }
    }

    void ShowSceneLoadingProgressRes(System.Object obj)
    {
        // The progress payload must be a boxed float.
        float fPer = (float)obj;
        ShowSceneProgress(fPer);
    }

    public void Show(int configId, params object[] args)
    {
        Show(Utility.getMsgContentFromId(configId, args));
    }

    public void Show(string content)
    {
        // Only the first Show call while the panel is hidden sets text and timers, so repeated
        // calls do not restart the 25-second countdown or change the text.
        if (!uiObj.activeSelf)
        {
            uiObj.SetActive(true);
            txtMesh.text = content; 
            uiAniObj.SetActive(false);
            Invoke("ShowAni", 0.4f);
            // Fires first at 25 seconds and every 25 seconds after, until Hide cancels it.
            InvokeRepeating("ShowNetDis", 25.0f, 25.0f);
        }
    }

    void ShowAni()
    {
        uiAniObj.SetActive(true);
    }

    void ShowNetDis()
    {
        Utility.LogError("LoadingUI ShowNetDis");
        // Sent through the network dispatcher on the main thread as a disconnect error, so the
        // loading panel doubles as a request timeout.
        Network.msInst.DispatchMsgListenerOnMainThread("net.dis.connect", new NetworkDefine.Error());    
    }

    public void ShowRequesting()
    {
        Show(100021); 
    }

    public void Hide()
    {
        // Both pending invokes are cancelled here, so hiding before 0.4 seconds keeps the spinner
        // off.
        uiAniObj.SetActive(false);
        uiObj.SetActive(false);
        CancelInvoke("ShowAni");
        CancelInvoke("ShowNetDis");
    }

    public void ShowSceneLoading()
    {
        sceneObj.SetActive(true);
        sceneObj.GetComponent<LoadingSceneUi>().Show();
    }

    public void ShowSceneProgress(float fLoadingPercent)
    {
        sceneObj.GetComponent<LoadingSceneUi>().SetValue(fLoadingPercent);
    }
    public void ShowSceneProgress(int curCount,int maxCount) 
    {
    }

    public void HideSceneLoading()
    {
        sceneObj.SetActive(false); 
    }
}
