/*
 * Renders one row of the exchange list: up to three cost items, up to three reward items, a
 * receive button and two text fields, all filled from one ExchangeItem in SetUIData. The owning
 * grid calls SetUIData and then UpdateUIItemParent each time it hands out the cell, so the cell
 * can be reused for any row. The ExchangeItem is kept in mExchangeItem so that later tip clicks
 * read the same entry that was drawn. A press on the receive button is passed to the owner through
 * actionDelegate along with this cell, and the owner looks up the row itself.
 */
using UnityEngine;

/// <summary>
/// 兑换推荐item
/// </summary>
public class ExchangeGridViewCell : tk2dUIGridViewCell {
    public ExchangeItemCostUi exchangeItem1;
    public ExchangeItemCostUi exchangeItem2;
    public ExchangeItemCostUi exchangeItem3;
    public ExchangeItemCostUi awardItem1;
    public ExchangeItemCostUi awardItem2;
    public ExchangeItemCostUi awardItem3;
    public tk2dUIItem btnReceive;
    public UIGrid grid1;
    public UIGrid grid2;
    /// <summary>
    /// Called with this cell and the action; it is left null until the owner assigns it, and while
    /// it is null a receive press does nothing.
    /// </summary>
    public ExchangeGridViewCellDelegate actionDelegate;
    public tk2dTextMesh titleObj;
    public tk2dTextMesh countObj;
    private ExchangeItem mExchangeItem;

    private void Start () {
    }

    /// <summary>
    /// Gives every cost and reward slot and the receive button the same manually set parent UI
    /// item; the grid passes its background item here.
    /// </summary>
    public void UpdateUIItemParent(tk2dUIItem parent) {
        exchangeItem1.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        exchangeItem2.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        exchangeItem3.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        awardItem1.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        awardItem2.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        awardItem3.GetComponent<tk2dUIItem>().ManuallySetParent(parent);
        btnReceive.ManuallySetParent(parent);
    }

    /// <summary>
    /// 设置每个item的数据
    /// </summary>
    /// <param name="exchange"></param>
    public void SetUIData(ExchangeItem exchange) {
        mExchangeItem = exchange;
        BagItem item1 = exchange.GetItemAtIndex(0);  //兑换需要的道具
        // Cost is always drawn as 1, and the owned amount is the number of entries this bag lookup
        // returns. For example, three matching entries give "3/1" and none gives "0/1". The first
        // cost item is dereferenced without a check, so every exchange must have at least one.
        System.Collections.Generic.List<BagItem> items1 = BagManager.msInst.GetSameNameConsumesById(item1.id, item1.PrimaryType);
        exchangeItem1.SetUIData(item1, 1, (uint)items1.Count); 
        BagItem item2 = exchange.GetItemAtIndex(1);  //兑换需要的道具
        if (item2 != null) {
            items1 = BagManager.msInst.GetSameNameConsumesById(item2.id, item2.PrimaryType);
            exchangeItem2.SetUIData(item2, 1, (uint)items1.Count);
            exchangeItem2.gameObject.SetActive(true);
        } else {
            exchangeItem2.gameObject.SetActive(false);
        }
        BagItem item3 = exchange.GetItemAtIndex(2);  //兑换需要的道具
        if (item3 != null) {
            items1 = BagManager.msInst.GetSameNameConsumesById(item3.id, item3.PrimaryType);
            exchangeItem3.SetUIData(item3, 1, (uint)items1.Count);
            exchangeItem3.gameObject.SetActive(true);
        } else {
            exchangeItem3.gameObject.SetActive(false);   
        }
        // awards[0] is read unconditionally, so an exchange with no awards fails here. The second
        // and third slots are shown only when the array is long enough; for example, two awards
        // show slots 1 and 2 and hide slot 3.
        BagItem award = exchange.awards[0]; //兑换道具
        awardItem1.SetUIData(award, (uint)award.num);
        if (exchange.awards.Length >= 2) {
            awardItem2.gameObject.SetActive(true);
            BagItem award2 = exchange.awards[1];
            awardItem2.SetUIData(award2, (uint)award2.num);
        } else {
            awardItem2.gameObject.SetActive(false);
        }
        if (exchange.awards.Length >= 3) {
            awardItem3.gameObject.SetActive(true);
            BagItem award3 = exchange.awards[2];
            awardItem3.SetUIData(award3, (uint)award3.num);
        } else {
            awardItem3.gameObject.SetActive(false);
        }
        // The button is shown only when the exchange can currently be made, so a receive press
        // should only arrive for affordable rows.
        btnReceive.gameObject.SetActive(exchange.IsCanExchange());
        titleObj.text = exchange.id.ToString();
        // This shows the total number of configured exchange entries, not a per-row figure, so
        // every cell displays the same count.
        countObj.text = ConfigMgr.Instance.ExchangeAward.configs.Count.ToString();
        // The grids are repositioned last so that hidden slots no longer take up layout space.
        grid1.Reposition();
        grid2.Reposition();
    }

    private void OnItem1Click() {
        System.Collections.Generic.List<BagItem> items = BagManager.msInst.GetSameNameConsumesById(mExchangeItem.items[0].id,
            mExchangeItem.items[0].PrimaryType);
        // A tip for a cost item is shown only if the bag holds at least one matching consumable;
        // reward tips further down have no such check.
        if (items.Count >= 1) {
            ShowTips(exchangeItem1.sprHead.gameObject, mExchangeItem.items[0]);
        }
    }

    private void OnItem2Click() {
        System.Collections.Generic.List<BagItem> items = BagManager.msInst.GetSameNameConsumesById(mExchangeItem.items[1].id,
            mExchangeItem.items[1].PrimaryType);
        if (items.Count >= 1) {
            ShowTips(exchangeItem2.sprHead.gameObject, mExchangeItem.items[1]);
        }
    }

    private void OnItem3Click() {
        System.Collections.Generic.List<BagItem> items = BagManager.msInst.GetSameNameConsumesById(mExchangeItem.items[2].id,
            mExchangeItem.items[2].PrimaryType);
        if (items.Count >= 1) {
            ShowTips(exchangeItem3.sprHead.gameObject, mExchangeItem.items[2]);
        }
    }

    private void OnItem4Click() {
        ShowTips(awardItem1.sprHead.gameObject, mExchangeItem.awards[0]);
    }

    private void OnItem5Click() {
        ShowTips(awardItem2.sprHead.gameObject, mExchangeItem.awards[1]);
    }

    private void OnItem6Click() {
        ShowTips(awardItem3.sprHead.gameObject, mExchangeItem.awards[2]);
    }

    private void ShowTips(GameObject iconObj, BagItem item) {
        Vector3 offset = Vector3.zero;
        // The tip is anchored 56 units right and up from the icon, scaled by the icon's local
        // scale; at scale (0.5, 0.5) the offset is (28, 28, 0).
        offset += new Vector3(56 * iconObj.transform.localScale.x, 56 * iconObj.transform.localScale.y);
        UiTransmit.msInst.ShowItemTips(iconObj.transform.position, offset, ETipsShowAlign.Auto,
                    item, true, true, string.Empty, string.Empty, string.Empty, false);
    }
    
    private void OnReceiveClick() {
        if (actionDelegate != null) {
            actionDelegate(this, ExchangeCellAction.Receive);
        }
    }

}
