/*
 * Stretches the sprite, box collider and UI mask on this object to the screen size, with minimums.
 * DontFullX and DontFullY keep that axis's current value instead. Start sizes the mask once, then
 * calls UpdateData immediately and again every 10 seconds after a 1-second delay, so later screen
 * changes are picked up. UpdateData also moves the collider centre so the collider covers the
 * sprite for the sprite's anchor.
 */
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// 视野和适配相同的屏幕尺寸的图片,用这个脚本会拉宽拉长到和屏幕同样大小
/// </summary>
public class FullScreen : MonoBehaviour {
    public bool DontFullX;
    public bool DontFullY;
    private BoxCollider box;
    private tk2dSlicedSprite sliceSprite;
    private tk2dTiledSprite titleSprite;
    private tk2dUIItem uiItem;
    private tk2dUIMask uiMask;

    /// <summary>
    /// 初始化并且修改大小
    /// </summary>
    private void Start() {
        //for 2d sprite
        sliceSprite = gameObject.GetComponent<tk2dSlicedSprite>();

        titleSprite = gameObject.GetComponent<tk2dTiledSprite>();

        //for collider
        box = gameObject.GetComponent<BoxCollider>();
        //for 2d ui mask
        uiMask = gameObject.GetComponent<tk2dUIMask>();
        if (uiMask != null) {
            // The mask uses a 960 x 640 floor, while UpdateData uses 1136 x 640; an 800-wide
            // screen gives a 960-wide mask.
            int width = (Screen.width < 960) ? 960 : Screen.width;
            int height = (Screen.height < 640) ? 640 : Screen.height;

            // When either flag is set, the mask takes that axis from the BoxCollider, so one is
            // expected on the object.
            uiMask.size = new Vector3(DontFullX ? box.size.x : width, DontFullY ? box.size.y : height);
            uiMask.Build();
        }

        uiItem = gameObject.GetComponent<tk2dUIItem>();

        UpdateData();
        InvokeRepeating("UpdateData", 1, 10);
    }

    private void UpdateData() {
        //告诉策划适配要完整支持ipad与普通iphone
        int width = (Screen.width < 1136) ? 1136 : Screen.width;
        int height = (Screen.height < 640) ? 640 : Screen.height;

        // MiddleCenter applies when there is no sprite; if both sprite types exist, the tiled
        // sprite's anchor wins because it is read second.
        tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;
        if (sliceSprite != null) {
            anchor = sliceSprite.anchor;
            sliceSprite.dimensions = new Vector2(DontFullX ? sliceSprite.dimensions.x : width, DontFullY ? sliceSprite.dimensions.y : height);
        }

        if (titleSprite != null) {
            anchor = titleSprite.anchor;
            titleSprite.dimensions = new Vector2(DontFullX ? titleSprite.dimensions.x : width, DontFullY ? titleSprite.dimensions.y : height);
        }
        if (box != null) {
            box.size = new Vector3(DontFullX ? box.size.x : width, DontFullY ? box.size.y : height, box.size.z);
            float feedXX = 0;
            float feedYY = 0;
            // The collider centre is shifted half its size toward the sprite body. A right anchor
            // gives -width/2 in x, so width 1136 gives -568, and a lower anchor gives +height/2 in
            // y. Centre anchors stay at 0.
            if (anchor == tk2dBaseSprite.Anchor.LowerRight || anchor == tk2dBaseSprite.Anchor.MiddleRight || anchor == tk2dBaseSprite.Anchor.UpperRight) {
                feedXX = -box.size.x / 2;
            };
            if (anchor == tk2dBaseSprite.Anchor.LowerLeft || anchor == tk2dBaseSprite.Anchor.MiddleLeft || anchor == tk2dBaseSprite.Anchor.UpperLeft) {
                feedXX = box.size.x / 2;
            };
            if (anchor == tk2dBaseSprite.Anchor.UpperLeft || anchor == tk2dBaseSprite.Anchor.UpperCenter || anchor == tk2dBaseSprite.Anchor.UpperRight) {
                feedYY = -box.size.y / 2;
            };
            if (anchor == tk2dBaseSprite.Anchor.LowerLeft || anchor == tk2dBaseSprite.Anchor.LowerCenter || anchor == tk2dBaseSprite.Anchor.LowerRight) {
                feedYY = box.size.y / 2;
            }
            box.center = new Vector3(feedXX, feedYY, box.center.z);
        }
    }
}
