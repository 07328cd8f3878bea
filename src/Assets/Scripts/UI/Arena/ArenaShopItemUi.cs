/*
 * Shows one arena shop entry: name, count, icon and price, with the price formatted differently
 * when the player lacks enough material, plus a bought marker. Selecting an entry that is not yet
 * bought opens the exchange panel with that entry; selecting a bought one plays a warning sound
 * and shows an alert instead.
 */
using UnityEngine;

public class ArenaShopItemUi : BaseItem {

    public tk2dUILabel nameObj;
    public tk2dBaseSprite iconObj;
    public tk2dUILabel needObj;
    public tk2dUILabel numObj;
    public ArenaShopExchangeItemUi exchangeUi;
    public GameObject gettedObj;

    private ArenaShopItem mItem;

    public string warningSound = "sound_tongyong_6";
    public string itemClickSound = "sound_tongyong_1";

    void Start()
    {
    }

    public override void SetSelected()
    {
        // getted == 1 means already bought, so the exchange panel is not opened.
        if (mItem.getted == 1)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100114);
            return;
        }
        Audio.msInst.PlayAudioEffect(itemClickSound);
        exchangeUi.gameObject.SetActive(true);
        exchangeUi.SetData(mItem);
    }
    public override void SetData(object data)
    {
       
        // Anything that is not an ArenaShopItem, or null, hides this whole row.
        mItem = data as ArenaShopItem;
        if (mItem != null)
        {
            nameObj.text = mItem.name;
            numObj.text = "x" + mItem.num.ToString();
            UIUtility.SetHeadSpriteName(iconObj, mItem.itemId);
            // When the material is short, the price is wrapped in the markup tags shown instead of
            // being set as plain text.
            if (mItem.isMaterialEnough)
            {
                needObj.text = mItem.price.ToString();
            }
            else
            {
                needObj.text = "[D95E51]" + mItem.price.ToString() + "[-]";
            }
            gettedObj.gameObject.SetActive(mItem.getted == 1);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
