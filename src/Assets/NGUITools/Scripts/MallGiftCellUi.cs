/// <summary>
/// Grid cell that fills one gift entry with its icon, its name and a buy button whose state follows
/// the item's canBuy flag; a null item hides the cell. A positive price shows the price, currency
/// icon and limit text with a buy title, while a price of zero or less hides those and shows a
/// different title sprite. GetPriceIcon maps two price IDs to currency sprite names and returns an
/// empty name for any other ID. A buy click passes the cell to actionDelegate, which MallGiftUi
/// sets when it creates the cell.
/// </summary>
public class MallGiftCellUi : tk2dUIGridViewCell
{
    public tk2dSprite sprHead;
    public tk2dSprite sprPriceIcon;
    public tk2dUILabel nameTextMesh;
    public tk2dUILabel limitTextMesh;
    public tk2dUILabel priceTextMesh;
    public tk2dUIItem btnBuy;
    public tk2dSprite sprBtnTitle;

    public MallGiftCellAtionDelegate actionDelegate;

    public void SetUIData(ShopGiftItem item)
    {
        if (item != null)
        {
            this.gameObject.SetActive(true);
            UIUtility.SetHeadSpriteName(sprHead, item.Head, EItemPrimaryType.Prop);
            Utility.SetUIItemState(btnBuy, !item.canBuy);
            nameTextMesh.text = item.Name;

            if (item.Price > 0)
            {
                priceTextMesh.gameObject.SetActive(true);
                sprPriceIcon.gameObject.SetActive(true);
                limitTextMesh.gameObject.SetActive(true);

                priceTextMesh.text = item.Price.ToString();

                string spriceName = GetPriceIcon(item.PriceId);

                sprPriceIcon.SetSprite(spriceName);
                limitTextMesh.text = item.LimitDesc;

                sprBtnTitle.SetSprite("word_buy");
            }
            else
            {
                priceTextMesh.gameObject.SetActive(false);
                sprPriceIcon.gameObject.SetActive(false);
                limitTextMesh.gameObject.SetActive(false);

                sprBtnTitle.SetSprite("word_lingqu");
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private string GetPriceIcon(int priceId)
    {
        string strIconName = string.Empty;
        if (priceId == 6000001)
        {
            strIconName = "icon_money";
        }
        else if (priceId == 6000002)
        {
            strIconName = "icon_ingot";
        }

        return strIconName;
    }

    private void OnBuyClick()
    {
        if (actionDelegate != null)
        {
            actionDelegate.Invoke(this);
        }
    }
}
