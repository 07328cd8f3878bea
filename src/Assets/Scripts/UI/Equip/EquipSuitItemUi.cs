/*
 * Shows one suit member's name and icon, passing isSuited to the icon setter; data that is not an
 * EquipSuitedItem is ignored.
 */
using UnityEngine;

public class EquipSuitItemUi:BaseItem
{
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;

    public override void SetData(object data)
    {
        EquipSuitedItem item = data as EquipSuitedItem;
        if (item != null)
        {
            nameObj.text = item.name;
            UIUtility.SetHeadSpriteName(iconObj, item.id, item.isSuited);
        }
    }
}
