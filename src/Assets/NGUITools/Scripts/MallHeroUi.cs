/*
 * Keeps the four capsule panels of the hero mall current. On enable it fills them once, then
 * refreshes them every second through InvokeRepeating and again whenever a capsule-open event
 * arrives. OnDisable cancels the repeat and removes its listeners, so no refresh runs while the
 * panel is hidden.
 */
using UnityEngine;

public class MallHeroUi : MonoBehaviour
{
    public MallHeroCapsuleUi capsuleUi1;
    public MallHeroCapsuleUi capsuleUi10;
    public MallHeroCapsuleUi capsuleMoneyUi1;
    public MallHeroCapsuleUi capsuleMoneyUi10;
    public tk2dUIItem btnCapsuleOne;
    public tk2dUIItem btnCapsuleTwo;

    public GameObject newMoneyObj;
    public GameObject newIngotObj;

    //注册扭蛋开启事件
    private void OnEnable()
    {
        SetCapsulePrice();

        InvokeRepeating("SetCapsulePrice", 1.0f, 1.0f);

        Events.msInst.AddEventListener(enumGameEvent.GE_CAPSULE_OPEN, CapsuleOpenRes, this);
    }

    private void OnDisable()
    {
        CancelInvoke("SetCapsulePrice");
        Events.msInst.RemoveEventListener(this);
    }

    //扭蛋开启事件 更新价格显示
    private void CapsuleOpenRes(object obj)
    {
        SetCapsulePrice();
    }

    private void SetCapsulePrice()
    {
        CapsuleItem item1 = CapsuleManager.msInst.CapsuleLib.QueryCapsule((int)CapsuleType.Capsule1);
        capsuleUi1.SetUIData(item1);
        // The new markers mirror the panels' free states: ingot when Capsule1's leftTime is
        // negative, money when Capsule3 also has free draws left.
        newIngotObj.SetActive((item1.leftTime<0));

        CapsuleItem item2 = CapsuleManager.msInst.CapsuleLib.QueryCapsule((int)CapsuleType.Capsule2);
        capsuleUi10.SetUIData(item2);

        CapsuleItem item3 = CapsuleManager.msInst.CapsuleLib.QueryCapsule((int)CapsuleType.Capsule3);
        capsuleMoneyUi1.SetUIData(item3);
        newMoneyObj.SetActive((item3.leftTimes>0 && item3.leftTime<0 ));

        CapsuleItem item4 = CapsuleManager.msInst.CapsuleLib.QueryCapsule((int)CapsuleType.Capsule4);
        capsuleMoneyUi10.SetUIData(item4);
    }
}
