/*
 * Builds the data behind the floor strip and pushes it to a paged item container. The
 * DwarfFloorInfo list is created lazily from the DwarfFloor config table on the first SetShowFloor
 * call. Every call then rewrites each entry's type and state and hands the whole list to
 * itemContainer as an array. SetScrollFloor separately moves the scroll area to a given floor.
 */
using UnityEngine;
using System.Collections.Generic;


public class DwarfFloorInfo
{
    public int floor;
    public EDwarfNewFloorType floorType;
    public EDwarfFloorNumState floorState;
}

public class DwarfFloorUI : MonoBehaviour
{
    private const int MaxFloor = 20;
    private const int TargetFloorWidth = 90;

    public tk2dUIScrollableArea gridView;
    public PageItemContainer itemContainer;

    private List<DwarfFloorInfo> floorList;

    void InitFloorInfo()
    {
        floorList = new List<DwarfFloorInfo>();
        foreach (KeyValuePair<int, DwarfFloorConfig> array in ConfigMgr.Instance.DwarfFloor.configs)
        {
            DwarfFloorInfo info = new DwarfFloorInfo();
            info.floor = array.Value.floor;
            // Every entry starts Close and Normal; SetShowFloor assigns the real values right
            // after.
            info.floorState = EDwarfFloorNumState.Close;
            info.floorType = EDwarfNewFloorType.Normal;
            floorList.Add(info);
        }
    }

    public void SetScrollFloor(int _floor)
    {
        if(null == gridView)
        {
            Debug.LogError("gridView value null");
            return;
        }

        if(_floor < 0 || _floor > MaxFloor)
        {
            Debug.LogError("_floor value error");
            return;
        }

        // Floors are spaced TargetFloorWidth apart, and floor 1 maps to scroll value 0. For
        // example, floor 5 with 1800 units of scrollable overflow gives 4*90/1800 = 0.2.
        gridView.Value = ((float)(_floor - 1) * TargetFloorWidth) / (float)(gridView.ContentLength - gridView.VisibleAreaLength);
    }

    public void SetShowFloor(int _floor, EDwarfNewFloorType _type = EDwarfNewFloorType.Normal, int _curMaxFloor = -1)
    {
        if (null == floorList)
        {
            InitFloorInfo();
        }

        for (int i = 0; i < floorList.Count; i++)
        {
            if(null == floorList[i])
            {
                continue;
            }

            // A special type marks the floor just above _floor as Open with that type, whatever
            // the max floor is; every other entry resets to Normal. For example, with _floor 3,
            // Jump and max 5: floor 4 is Jump and Open, 3 is Use, 1, 2 and 5 are Open, and 6 and
            // up are Close.
            if (_type != EDwarfNewFloorType.Normal && floorList[i].floor == (_floor + 1))//特殊楼层
            {
                floorList[i].floorType = _type;
                floorList[i].floorState = EDwarfFloorNumState.Open;
            }
            else
            {
                floorList[i].floorType = EDwarfNewFloorType.Normal;
                if (floorList[i].floor == _floor)
                {
                    floorList[i].floorState = EDwarfFloorNumState.Use;
                }
                else
                {
                    // -1 means fall back to the manager's current floor.
                    int curMaxFloor = _curMaxFloor == -1 ? DwarfManager.msInst.Floor : _curMaxFloor;
                    floorList[i].floorState = floorList[i].floor > curMaxFloor ? EDwarfFloorNumState.Close : EDwarfFloorNumState.Open;
                }
            }
        }

        itemContainer.SetData(floorList.ToArray());
    }
}
