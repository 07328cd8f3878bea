public partial class ExchangeUi
{
    //按管理器里的每日兑换列表重建表格, 再检查兑换引导
    void ReloadExchangeData() {
        mExchangeItems.Clear();
        mExchangeItems.AddRange(ExchangeManager.msInst.DailyItems);
        gridView.ClearAll();
        // One row per daily item in a single column; ReloadData runs after both sizes are set.
        gridView.numberOfRows = mExchangeItems.Count;
        gridView.numberOfCols = 1;
        gridView.ReloadData();
        this.Enter();
    }
}
