/*
 * Fills one help row from an ArenaHelpItem; data must be one, since it is used without a null
 * check.
 */
using UnityEngine;


public class ArenaHelpItemUi : BaseItem
{
    public tk2dUILabel titleObj;
    public BaseItemUi itemUi1;
    public BaseItemUi itemUi2;
    public BaseItemUi itemUi3;

    public override void SetData(object data)
    {
        ArenaHelpItem item = data as ArenaHelpItem;

        titleObj.text = item.title;
        itemUi1.SetData(item.item1);
        itemUi2.SetData(item.item2);
        if (itemUi3 != null)
        {
            // The third slot is shown only for a non-null item with a positive count; ArenaHelpUi
            // passes null when the configured count is zero.
            if (item.item3 != null && item.item3.num > 0)
            {
                itemUi3.gameObject.SetActive(true);
                itemUi3.SetData(item.item3);
            }
            else
            {
                itemUi3.gameObject.SetActive(false);
            }
        }
    }
}
