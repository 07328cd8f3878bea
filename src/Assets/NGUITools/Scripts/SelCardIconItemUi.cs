/*
 * Icon entry for the card picker: SetData shows the card's head sprite with selection cleared, and
 * selecting it marks the entry and requests changing the role icon to that card's id.
 */
using UnityEngine;

public class SelCardIconItemUi : BaseItem
{
    public tk2dBaseSprite iconSprite;
    public GameObject selObj;

    public BagItem mItem;

    void Start()
    {

    }

    public override void SetSelected()
    {
        selObj.SetActive(true);
        RoleManager.msInst.RequestRole_ModifyIcon((int)mItem.id);
    }

    public override void SetData(object data)
    {
        mItem = data as BagItem;
        UIUtility.SetHeadSpriteName(iconSprite, mItem.id, true);
        selObj.SetActive(false);
    }
}
