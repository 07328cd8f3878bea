/*
 * Lays out and animates the reward cells shown after a chest opens. ShowBoxItem fills and shows
 * one cell per item and computes a centred row of target points. It then either snaps the cells
 * there or enables the component so Update slides them in. When the first cell arrives, the
 * component disables itself, reveals the close object and raises BoxItemMoveEnd. ResetBoxItem
 * hides everything again.
 */
using UnityEngine;
using System.Collections.Generic;


//-------------------------------------
// 矮人族_物品展示
//-------------------------------------
public class DwarfBoxItemUI : MonoBehaviour {
    public float cellWidth;                              // 物品展示格子宽度   
    public float cellHeight;                             // 物品展示格子高度
    public float moveSpeed;                              // 格子移动速度
    public GameObject closeItemObj;                      // 关闭物品展示对象
    public List<DwarfBoxItemCellUI> boxItemObjList;      // 物品列表

    private List<Vector3> targetPoint = new List<Vector3>();   // 目标点
    private bool boxItemMoveEnd = false;                       // 盒子展示位置结束标志
    public event GameEventCallBack BoxItemMoveEnd;             // 盒子展示位置结束事件

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (boxItemMoveEnd)
        {
            return;
        }

        if (null == boxItemObjList || boxItemObjList.Count == 0)
        {
            return;
        }

        if(null == targetPoint || targetPoint.Count == 0)
        {
            return;
        }

        for (int _index = 0; _index < targetPoint.Count; _index++)
        {
            // Each frame a cell covers the fraction Time.deltaTime * moveSpeed of its remaining
            // distance, so it slows as it nears the target; at 60 fps and a moveSpeed of 6, that
            // is a tenth per frame.
            boxItemObjList[_index].transform.localPosition = Vector3.Lerp(boxItemObjList[_index].transform.localPosition, targetPoint[_index], Time.deltaTime * moveSpeed);
        }

        // Arrival is judged by the first cell only; the other cells stop moving when the component
        // disables itself.
        if (Vector3.Distance(boxItemObjList[0].transform.localPosition, targetPoint[0]) < 0.01f)
        {
            if (BoxItemMoveEnd != null)
            {
                // Disabling the component halts Update, which ends the slide; this and showing the
                // close object happen only when a listener is subscribed.
                enabled = false;
                SetCloseItemObjActive(true);
                BoxItemMoveEnd(boxItemMoveEnd);
            }
        }
    }

    /// <summary>
    /// 显示物品
    /// </summary>
    /// <param name="_bagItemList">物品列表</param>
    /// <param name="_anim">是否包含动画</param>
    public void ShowBoxItem(List<BagItem> _bagItemList, bool _anim = true)
    {
        if(null == _bagItemList)
        {
            Debug.LogError("_bagItemList value null");
            return;
        }

        // Every cell is reset to the origin and those past the item count are hidden; the list
        // needs at least as many cells as items, since the later loops index it by targetPoint.
        for(int _index = 0; _index < boxItemObjList.Count; _index ++)
        {
            if (_index < _bagItemList.Count)
            {
                boxItemObjList[_index].SetData(_bagItemList[_index]);
            }
            boxItemObjList[_index].transform.localPosition = Vector3.zero;
            boxItemObjList[_index].gameObject.SetActive(_index < _bagItemList.Count);
        }

        // Without animation the close object is shown at once; with animation, Update shows it on
        // arrival.
        SetCloseItemObjActive(!_anim);
        UpdateTargetPoint(_bagItemList.Count);

        if (_anim)
        {
            enabled = true;
        }
        else
        {
            for (int _index = 0; _index < targetPoint.Count; _index++)
            {
                boxItemObjList[_index].transform.localPosition = targetPoint[_index];
            }
        }
    }

    /// <summary>
    /// 重置物品
    /// </summary>
    public void ResetBoxItem()
    {
        if(null == boxItemObjList)
        {
            Debug.LogError("boxItemObjList value null");
            return;
        }

        for(int _index = 0; _index < boxItemObjList.Count; _index ++)
        {
            boxItemObjList[_index].gameObject.SetActive(false);
        }

        SetCloseItemObjActive(false);
    }

    /// <summary>
    /// 设置关闭物品是否激活
    /// </summary>
    /// <param name="_isActive"></param>
    void SetCloseItemObjActive(bool _isActive)
    {
        if(null == closeItemObj)
        {
            Debug.LogError("closeItemObj value null");
            return;
        }

        closeItemObj.SetActive(_isActive);
    }


    void UpdateTargetPoint(int _count)
    {
        targetPoint.Clear();

        for(int _index = 0; _index < _count; _index ++)
        {
            // Centres the row on x = 0: three items with a cellWidth of 100 get x values of -100,
            // 0 and 100, and two items get -50 and 50, all at height cellHeight and z -11. Zero
            // items leave the list empty, and Update then does nothing.
            targetPoint.Add(new Vector3((-1f * (_count - 1) / 2f + _index) * cellWidth, cellHeight, -11));
        }
    }
}
