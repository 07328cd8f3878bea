/*
 * Counts down until the activity opens, then closes itself. While enabled it polls every second,
 * first after 0.01 s, and shows leftOpenTime. Once isOpen turns true it hides itself and has
 * DobkUi.mInst refresh its tabs.
 */
using UnityEngine;

public class DobkNoOpenUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public tk2dUILabel timeObj;

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        InvokeRepeating("ShowDobkTime", 0.01f, 1);
    }

    void OnDisable()
    {
        CancelInvoke("ShowDobkTime");
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
        DobkUi.mInst.CloseActivityUI();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    void ShowDobkTime()
    {
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            timeObj.text = DobkManager.msInst.Fragment_ActivityItemLibray.leftOpenTime;

            if (DobkManager.msInst.Fragment_ActivityItemLibray.isOpen)
            {
                closeBtnClick();
            }
        }
    }
}
