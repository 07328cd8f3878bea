/*
 * Charge product panel that fills its item container from the shop manager's mall list on Start
 * and on each enable, setting isReset first on enable. OpenBoxCollider shows a blocking object,
 * and a coroutine hides it once more than two seconds of wall-clock time have passed; disabling
 * hides it at once and stops that coroutine. Buttons close the panel, open the VIP panel, or send
 * a fixed purchase to the SDK service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MallPurchaseAdUi : MonoBehaviour
{
    public ItemContainer itemContainer;
    public MallVIPUi vipUi;

    public GameObject boxColliderObj = null;

    void Start()
    {
        ShowData();
    }

    void OnEnable()
    {
        itemContainer.isReset = true;
        ShowData();
    }

    void OnDisable()
    {
        SetBoxColliderActive(false);
        StopAllCoroutines();
    }

    void ShowData()
    {
        itemContainer.SetData(ShopManager.msInst.MallLibrary.MallList.ToArray());
    }

    private void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    private void OnPurchaseClick()
    {
        SDKService.Instance.Purchase("10元宝", 1, System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
    }

    //VipUi
    private void OnVipContentBtnClick()
    {
        if (!vipUi)
        {
            Debug.LogError("vipUi value null");
            return;
        }

        vipUi.gameObject.SetActive(true);
    }

    public void OpenBoxCollider()
    {
        SetBoxColliderActive(true);
        
        StartCoroutine(YieldCloseBoxCollider());
    }

    private IEnumerator YieldCloseBoxCollider()
    {
        System.DateTime tempNowTime = System.DateTime.Now;
        while (true)
        {
            // Checks once per frame against DateTime.Now rather than game time, so changing
            // Time.timeScale does not delay the release.
            yield return null;
            if (System.DateTime.Now.Subtract(tempNowTime).TotalSeconds > 2)
            {
                SetBoxColliderActive(false);
                break;
            }
        }
    }

    private void SetBoxColliderActive( bool _isActive )
    {
        if (null == boxColliderObj)
        {
            Debug.LogError( "boxColliderObj value null" );
            return;
        }
        boxColliderObj.SetActive( _isActive );
    }
}
