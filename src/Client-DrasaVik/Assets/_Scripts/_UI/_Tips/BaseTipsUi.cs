/*
 * Base tooltip that hides itself on input: ShowData records the pointer position, and Update
 * deactivates the GameObject on a left-button release or when the pointer moves more than 20 units
 * from that spot.
 */
using UnityEngine;

public class BaseTipsUi : MonoBehaviour {

    public tk2dSlicedSprite backObj;
    private Vector3 mousePosition;

    public virtual void ShowData(Vector3 vShowPos, Vector3 vOffset, ETipsShowAlign showAlign, object obj, bool _showIcon = true, bool _showNumber = true, string _itemName = "", string _itemDesc = "", string _head = "", bool _showFragment = false)
    {
        mousePosition = Input.mousePosition;
    }

    void Update()
    {
        // For example, opened at (100, 100) and the pointer now at (115, 115): the distance is
        // about 21.2, so the tooltip closes.
        if (Input.GetMouseButtonUp(0) || (Vector3.Distance(mousePosition, Input.mousePosition) > 20.0f))
        {
            gameObject.SetActive(false);
        }
    }
}
