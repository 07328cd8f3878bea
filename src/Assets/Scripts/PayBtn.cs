/*
 * Shows either the first-time or the regular pay button, chosen by ChargeManager's hasFirstTime
 * flag, and re-evaluates on every role-info event while enabled.
 */
using UnityEngine;

public class PayBtn : MonoBehaviour
{
    public GameObject firstBtn;
    public GameObject nofirstBtn;

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, SetData, this);

        // Runs once right away so the buttons are correct before any role-info event arrives.
        SetData(null);
    }
    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void SetData(object param)
    {
        if (!ChargeManager.msInst.hasFirstTime)
        {
            nofirstBtn.SetActive(true);
            firstBtn.SetActive(false);
        }
        else
        {
            nofirstBtn.SetActive(false);
            firstBtn.SetActive(true);
        }
    }
}
