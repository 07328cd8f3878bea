/*
 * Renders one material cell of a compose recipe: its name, its icon and an owned/needed count.
 * Clicking the cell's back button opens that material's own recipe. The count reads a per-id tally
 * in CardEquipComposeContentUi.MaterialDict, so cells for the same material share the bag stock in
 * the order SetData is called.
 */
using UnityEngine;

public class CardEquipComposeItemUi : BaseItem {
    public tk2dUILabel txtObj;
    public tk2dBaseSprite iconObj;
    public tk2dUIItem backBtn;
    public CardEquipComposeUi composeUi;
    public tk2dUILabel nameObj;

    private MaterialItem mItem;

    // Use this for initialization
    private void Start() {
        backBtn.OnClick += backBtnClick;
    }

    private void backBtnClick() {
        composeUi.ShowIdWillAdd(mItem.item.id);
    }

    public override void SetData(object data) {
        mItem = data as MaterialItem;
        nameObj.text = mItem.item.Name;
        if (!CardEquipComposeContentUi.MaterialDict.ContainsKey((int)mItem.item.id)) {
            CardEquipComposeContentUi.MaterialDict.Add((int)mItem.item.id, 0);
        }
        // Example: 3 owned and two cells each needing 2. The first cell makes the tally 2 and
        // shows 3/2. The second makes it 4 and shows 3-4+2 = 1, so 1/2.
        CardEquipComposeContentUi.MaterialDict[(int)mItem.item.id] += mItem.needCount;
        if (mItem.item.num < CardEquipComposeContentUi.MaterialDict[(int)mItem.item.id]) {
            txtObj.text = "[E30D19]" + (mItem.item.num - CardEquipComposeContentUi.MaterialDict[(int)mItem.item.id] + mItem.needCount >= 0 ? mItem.item.num - CardEquipComposeContentUi.MaterialDict[(int)mItem.item.id] + mItem.needCount : 0) + "[-][533D30]/" + mItem.needCount + "[-]";
        }
        else {
            txtObj.text = "[533D30]" + (mItem.item.num - CardEquipComposeContentUi.MaterialDict[(int)mItem.item.id] >= 0 ? mItem.item.num : 0) + "/" + mItem.needCount + "[-]";
        }
        UIUtility.SetHeadSpriteName(iconObj, mItem.item.id, true);
    }
}
