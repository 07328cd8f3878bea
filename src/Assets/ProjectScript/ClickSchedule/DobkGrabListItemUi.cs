/*
 * Draws one card slot in a grab row. A real card (non-null with a nonzero id) shows its icon, a
 * frame chosen from its evo and its stars; anything else hides the icon and shows zero stars.
 */
using UnityEngine;

public class DobkGrabListItemUi :BaseItem
{
    public tk2dBaseSprite iconObj;
    public SpawnStar starObj;

    public override void SetData(object data)
    {
        DobkGrabCardItem item = data as DobkGrabCardItem;
        if (item != null && item.id != 0)
        {
            iconObj.gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(iconObj, item.icon, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item.evo), false);
            starObj.SetStar(item.star);
        }
        else
        {
            starObj.SetStar(0);
            iconObj.gameObject.SetActive(false);
        }
    }
}
