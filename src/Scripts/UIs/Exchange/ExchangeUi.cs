/*
 * Drives the exchange screen: a grid view whose rows come from mExchangeItems, one row per entry,
 * with the column ignored. On enable it subscribes to the exchange list, exchange result, item
 * change and error events and reloads the data, and on disable it clears tutorial data and removes
 * every listener tied to this object. A receive press from a cell comes back through
 * GridCellActionCallback; that either sends an exchange request with a loading indicator or shows
 * an alert naming the missing item. Each response handler turns the loading indicator off, which
 * pairs with the request path.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 兑换
/// </summary>
public partial class ExchangeUi : MonoBehaviour {

    public tk2dUIGridView gridView;
    public GameObject titleObj;
    public List<ExchangeItem> mExchangeItems = new List<ExchangeItem>();

    void Awake() {
        // Only copies of the template are shown, so the template itself stays hidden.
        gridView.cellTempObj.SetActive(false);
        gridView.cellDelegate = GridCellForPos;
    }

    void OnEnable() {
        RegisterEvents();
        ReloadExchangeData();
    }

    void OnDisable() {
        this.ClearTutorialData();
        Events.msInst.RemoveEventListener(this);
    }

    private void RegisterEvents() {
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_EXCHANGE_LIST, OnExchangeListEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_BAG_EXCHANGE, OnExchangeEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_ITEM_CHANGE, OnExchangeListEvent, this);
        Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);
    }

    tk2dUIGridViewCell GridCellForPos(tk2dUIGridView gridView, int row, int col) {
        // Reuses a dequeued cell when one exists. The action delegate is assigned only when a cell
        // is first created, so a reused cell keeps the delegate it was given at that point.
        ExchangeGridViewCell cell = gridView.DequeueCell() as ExchangeGridViewCell;
        if (null == cell) {
            GameObject cellObj = Instantiate(gridView.cellTempObj.gameObject) as GameObject;
            cellObj.SetActive(true);
            cell = cellObj.GetComponent<ExchangeGridViewCell>();
            cell.actionDelegate = GridCellActionCallback;
        }
        // The row index has to be within mExchangeItems; nothing here clamps it.
        ExchangeItem item = mExchangeItems[row];
        cell.SetUIData(item);
        cell.UpdateUIItemParent(gridView.backgroundUIItem);
        cell.gameObject.SetActive(true);
        return cell;
    }

    void GridCellActionCallback(ExchangeGridViewCell objCell, ExchangeCellAction action) {
        // Guards against a row that was removed after a reload but still belongs to a visible
        // cell, since the row is looked up again rather than taken from the cell.
        if (mExchangeItems.Count > objCell.Row) {
            ExchangeItem exchange = mExchangeItems[objCell.Row];
            switch (action) {
                case ExchangeCellAction.Receive:
                    if (exchange.IsCanExchange()) {
                        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
                        ExchangeManager.msInst.RequestExchange(exchange.id, exchange.GetConsumeMaterials(), exchange);
                    } else {
                        BagItem item = exchange.GetNoEnoughItem();
                        // Alert message 100080 is shown with the name of the first insufficient
                        // item as its argument.
                        UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100080, null,item.Name);
                    }
                    break;
                case ExchangeCellAction.Item1:
                    BagItem cost1 = exchange.GetItemAtIndex(0);
                    TipsManager.Instance.ShowTips(cost1);
                    break;
                case ExchangeCellAction.Item2:
                    BagItem cost2 = exchange.GetItemAtIndex(1);
                    TipsManager.Instance.ShowTips(cost2);
                    break;
                case ExchangeCellAction.Item3:
                    BagItem cost3 = exchange.GetItemAtIndex(2);
                    TipsManager.Instance.ShowTips(cost3);
                    break;
                case ExchangeCellAction.Award1:
                    TipsManager.Instance.ShowTips(exchange.awards[0]);
                    break;
                case ExchangeCellAction.Award2:
                    TipsManager.Instance.ShowTips(exchange.awards[1]);
                    break;
                case ExchangeCellAction.Award3:
                    TipsManager.Instance.ShowTips(exchange.awards[2]);
                    break;
            }
        }
    }

    /// <summary>
    /// Item changes also come here, so a change in the bag redraws the owned counts on every row.
    /// </summary>
    void OnExchangeListEvent(object param) {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        ReloadExchangeData();
    }

    void OnExchangeEvent(object param) {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        // A param that is not a BagItem[] becomes null in this cast, and that null is then passed
        // to the icon alert.
        BagItem[] items = param as BagItem[] ; 
        UiTransmit.msInst.GetAlertUi().ShowIcon(items, null);
        ReloadExchangeData();
    }

    void OnManagerErrorEvent(object param) {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
        ManagerError error = (ManagerError)param;
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, error.ErrorString());
    }

}
