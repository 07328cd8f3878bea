/*
 * Animation event receivers: hiding deactivates the parent panel; showing does nothing.
 */
using UnityEngine;
using PVE.CLT;

public class MonsterDetailContentUi : MonoBehaviour
{
    void OnAnimHideComplete()
    {
        transform.parent.gameObject.SetActive(false);
    }

    void OnAnimShowComplete()
    {

    }
}
