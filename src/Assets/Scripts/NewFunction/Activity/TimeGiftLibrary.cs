/*
 * TimeGiftItem holds a purchase count next to read-only properties that return empty strings, zero
 * or null; TimeGiftLibrary only declares empty Start and Update methods.
 */
using UnityEngine;

public class TimeGiftItem
{
    public int buyCount = 0;

    public string name { get { return string.Empty; } }
    public int leftCount { get { return 0; } }
    public int itemId { get { return 0; } }
    public string LeftTime { get { return string.Empty; } }
    public string desc { get { return string.Empty; } }
    public MaterialItem payItem {
        get
        {
            return null;
        }
    }
}
public class TimeGiftLibrary
{

    void Start()
    {
    	
    }

    void Update()
    {
    	
    }
}
