/*
 * Fills one attribute row with the attribute name and a colon, the current value with a leading
 * plus, and, if a second label is assigned, the next value with a leading plus; data of any other
 * type changes nothing.
 */
using UnityEngine;

public class CardAddAttriAddNextItemUi : BaseItem 
{
    public tk2dUILabel titleObj;
    public tk2dUILabel valueObj;
    public tk2dUILabel valueObj2;

    #region Overrid BaseItem
    public override void SetData(object data)
    {
        CardAddAttriItem tmpItem = data as CardAddAttriItem;
        if (tmpItem != null)
        {
            titleObj.text = tmpItem.getStringFromAttriType() + ":";
            valueObj.text = "+" + tmpItem.getValueString();
            if (valueObj2 != null)
            {
                valueObj2.text = "+" + tmpItem.getNextValueString();
            }
        }
    }
    #endregion
}
