/*
 * Sets two UI masks to the same length, keeps each mask's height, and rebuilds both.
 */
using UnityEngine;

public class ChapterMaskUi : MonoBehaviour
{
    public tk2dUIMask mask1Obj;

    public tk2dUIMask mask2Obj;

    public void SetMaskLength(float length)
    {
        mask1Obj.size = new Vector2(length, mask1Obj.size.y);
        mask1Obj.Build();

        mask2Obj.size = new Vector2(length, mask2Obj.size.y);
        mask2Obj.Build();
    }

}
