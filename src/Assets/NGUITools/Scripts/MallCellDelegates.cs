/// <summary>
/// Callback signatures for mall shop cells, gift cells and gift actions.
/// </summary>
public delegate void MallShopCellAtionDelegate(MallShopCellUi cell);
public delegate void MallGiftCellAtionDelegate(MallGiftCellUi cell);
public delegate void MallGiftUiActionDelegate(MallGiftUi gift, ShopGiftItem item);
