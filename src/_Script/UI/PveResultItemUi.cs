/*
 * Shows one reward item's icon and count, and opens an item tip when pressed. SetUiData stores the
 * id and count that the tip uses, and updates the icon and label only when the id exists in the
 * item config.
 */
using UnityEngine;

public class PveResultItemUi:MonoBehaviour
{
    public tk2dSprite sprIcon;
    public tk2dUILabel lblNum;
    private int mItemId;
    private int mNum;
    private void Start()
    {
        UIItem.OnDown += clickItem;
    }

    private void clickItem()
    {
        BagItem item = new BagItem((uint)mItemId, 0, 1, mNum, 0);
        Vector3 vtmp = Vector3.zero;
        // The size passed to the tip is 56 times the sprite's local x and y scale; a scale of 0.5
        // gives 28 by 28.
        vtmp += new Vector3(56 * sprIcon.transform.localScale.x, 56 * sprIcon.transform.localScale.y);
        UiTransmit.msInst.ShowItemTips(sprIcon.transform.position, vtmp, ETipsShowAlign.Auto, item, true, true);
    }

    public tk2dUIItem UIItem
    {
        // Looks up the component again on every access.
        get { return GetComponent<tk2dUIItem>(); }
    }

    public void SetUiData(uint itemId, int num)
    {
        mItemId = (int) itemId;
        mNum = num;
        ItemItemConfig itemConfig = null;
        if (ConfigMgr.Instance.ItemItem.configs.TryGetValue((int) itemId, out itemConfig))
        {
            UIUtility.SetHeadSpriteName(sprIcon, itemId, true);
            lblNum.gameObject.SetActive(true);
            lblNum.text = num.ToString();
        }
    }
}
