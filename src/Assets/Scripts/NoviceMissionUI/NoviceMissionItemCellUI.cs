/*
 * Shows one award BagItem as an icon, chosen by item id through UIUtility.SetHeadSpriteName, and a
 * count label such as "x3". A null item or an unassigned field is logged and stops the update, so
 * a missing icon also leaves the count untouched.
 */
using UnityEngine;

public class NoviceMissionItemCellUI : BaseItem
{
    public tk2dSprite itemIcon = null;
    public tk2dUILabel numIcon = null;

    public override void SetData(object data)
    {
        BagItem bagItem = (BagItem)data;
        if (bagItem == null)
        {
            Debug.LogError("NoviceMissionItemCell SetData tempBagItem value null");
            return;
        }

        if (null == itemIcon)
        {
            Debug.LogError("itemIcon value null");
            return;
        }

        UIUtility.SetHeadSpriteName(itemIcon, bagItem.id, true);

        if (null == numIcon)
        {
            Debug.LogError("numIcon value null");
            return;
        }

        numIcon.text = "x" + bagItem.num;
    }
}
