/*
 * One breadcrumb entry in the compose chain. It shows the item's icon, hides the arrow on the
 * first entry and marks the last entry as selected. When selected, it trims the chain back to this
 * item.
 */
using UnityEngine;

public class CardEquipComposeListItemUi : BaseItem {
    public GameObject arrowObj;
    public tk2dBaseSprite iconObj;
    public CardEquipComposeUi equipComposeUi;
    public GameObject selObj;

    private BagItem mItem;

    void Start() {

    }

    public override void SetSelected() {
        equipComposeUi.ShowIdInList(mItem.id);
    }

    public override void SetData(object data, int index, int count) {
        mIndex = index;
        mItem = data as BagItem;
        UIUtility.SetHeadSpriteName(iconObj, mItem.id);
        arrowObj.SetActive(mIndex == 0 ? false : true);
        if (selObj != null) {
            selObj.SetActive(index == count - 1);
        }
    }

}
