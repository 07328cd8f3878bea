/*
 * Panel that lists dead heroes for revival. On enable it subscribes to the buy-buff event and
 * fills its container from IsletManager's dead-hero list. Any completed buy-buff purchase then
 * closes the panel.
 */
using System.Collections.Generic;
using IsletNP.Log;
using UnityEngine;

public class DeadHeroUI : MonoBehaviour
{
    public ItemContainer itemContainer;

    private List<Heros> deadHeroList = new List<Heros>();
   
    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_Islet_BuyBuff, OnBuyBuff, this);
        deadHeroList.Clear();
        IsletNP.Log.ResponseData _resp = IsletManager.msInst.GetIsletLogResp();
        // When the list is null, SetData is not called and the container is not refreshed.
        if (IsletManager.msInst.GetDeadHeroList() != null)
        {
            itemContainer.SetData(IsletManager.msInst.GetDeadHeroList().ToArray());
        }
    }

    private void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    private void OnBuyBuff(object msg)
    {
        OnCloseObject();
    }

    //关闭
    private void OnCloseObject()
    {
        gameObject.SetActive(false);
    }
}
