/*
 * Card icon picker that lists the bag's card items in its container on each enable, and closes
 * itself from the close button or when an icon-modified event arrives.
 */
using UnityEngine;

public class SelCardIcon : MonoBehaviour
{
    public ItemContainer itemContainer;
	public tk2dUIItem closeBtn;


    void Start()
    {
		closeBtn.OnClick+= closeBtnClick;
		 
    }

    void OnEnable()
    {
        Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_Modify_Icon, ModifyIconRes, this);
        ShowData();
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    void ModifyIconRes(object obj)
    {
        this.gameObject.SetActive(false);
    }

    void closeBtnClick()
    {
		this.gameObject.SetActive(false);
    }

    void ShowData()
    {
        itemContainer.SetData(BagManager.msInst.CardLibrary.BagItems.ToArray());
    }
}
