/*
 * Lays out four box colliders so they fill the screen area around a rectangle given in centred
 * coordinates, leaving the rectangle uncovered. boxObjs needs four entries, in the order top,
 * bottom, left, right. LayoutBoxs stores the rectangle and lays the boxes out at once, and Update
 * repeats this every frame.
 */
using UnityEngine;

public class BoxMask : MonoBehaviour
{
    public BoxCollider[] boxObjs;

    private float mX;
    private float mY;
    private float mW;
    private float mH;
    void Update()
    {
        ShowBox();
    }

    void ShowBox()
    {
        // The screen counts as at least 1136 by 640. For example, with a 200 by 100 hole at (0,0),
        // the top box is 270 tall and centred at y 185, and the left box is 468 wide and centred
        // at x -334.
        float w = Screen.width < 1136 ? 1136 : Screen.width;
        float h = Screen.height < 640 ? 640 : Screen.height;
        float tempW = w;
        float tempH = h / 2 - mY - mH / 2;
        boxObjs[0].center = new Vector3(0, mY + mH / 2 + tempH / 2, 0);
        boxObjs[0].size = new Vector3(tempW, tempH, 1);
        tempW = w;
        tempH = h / 2 + mY - mH / 2;
        boxObjs[1].center = new Vector3(0, mY - mH / 2 - tempH / 2, 0);
        boxObjs[1].size = new Vector3(tempW, tempH, 1);
        tempW = w / 2 + mX - mW / 2;
        tempH = mH;
        boxObjs[2].center = new Vector3(mX - mW / 2 - tempW / 2, mY, 0);
        boxObjs[2].size = new Vector3(tempW, tempH, 1);
        tempW = w / 2 - mX - mW / 2;
        tempH = mH;
        boxObjs[3].center = new Vector3(mX + mW / 2 + tempW / 2, mY, 0);
        boxObjs[3].size = new Vector3(tempW, tempH, 1);
    }

    public void LayoutBoxs(float x, float y, float w, float h)
    {
        mX = x;
        mY = y;
        mW = w;
        mH = h;
        ShowBox();
    }
}
