using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a first-pay flag and returns its reward items as a new array.
/// </summary>
public class FirstPayData
{
    public bool isPay = false;
    private List<BagItem> mItemList = new List<BagItem>();
    public BagItem[] itemList
    {
        get
        {
            return mItemList.ToArray();
        }
    }
}
