/*
 * Fills one luck-list row with the rank and reward count, and with the name where the prefab has a
 * name label; data that is not an ArenaLuckItem hides the row.
 */
using UnityEngine;

public class ArenaLuckItemUi : BaseItem
{
    public tk2dUILabel rankObj;
    public tk2dUILabel rewardObj;    
    public tk2dUILabel nameObj;

    ArenaLuckItem mItem;
    public override void SetData(object data)
    {
        mItem = data as ArenaLuckItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            rankObj.text = mItem.rank.ToString();
            rewardObj.text = mItem.item.num.ToString();
            if (nameObj != null)
            {
                nameObj.text = mItem.name;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
