/*
 * Shows where to obtain an item that cannot be composed. It sets the item's icon and passes its id
 * to DebrisJumpUI, and its back button pops the compose chain one level.
 */
using UnityEngine;

public class CardEquipJumpUi : MonoBehaviour {
    public tk2dUIItem rtnBtn;
    public CardEquipComposeUi composeUi;
    public DebrisJumpUI jumpUi;
    public tk2dBaseSprite iconObj;

    private BagItem mItem;

    // Use this for initialization
    void Start() {
        rtnBtn.OnClick += rtnBtnClick;
    }

    private void rtnBtnClick() {
        composeUi.RemoveLast();
    }

    public void SetData(BagItem item) {
        mItem = item;
        UIUtility.SetHeadSpriteName(iconObj, mItem.id);
        jumpUi.SetData((int)mItem.id);
    }

}
