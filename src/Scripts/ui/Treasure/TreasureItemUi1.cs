/*
 * Shows one treasure entry and opens the exchange panel when the entry is picked. SetData stores
 * the entry and fills the name, required material count, stock, icons and lock from it, or blanks
 * the slot when the data is not a TreasureItem. SetSelected reads that stored entry, so SetData
 * must have run first.
 */
using UnityEngine;

public class TreasureItemUi : BaseItem
{
    public tk2dUILabel nameObj;
    public tk2dUILabel materialObj;
    public tk2dSprite materialIconObj;
    public tk2dBaseSprite iconObj;
    public tk2dUILabel numObj;
    public GameObject lockObj;
    public TreasureExchangeUi exchangeUi;

    public string warningSound = "sound_tongyong_6";
    public string itemClickSound = "sound_tongyong_1";
    private TreasureItem mItem;

    void Start()
    {
    }

    public override void SetSelected()
    {
        // An entry with no times left is refused with a warning sound and an alert instead of
        // opening the exchange; SetData shows the lock for this same case.
        if (mItem.times == 0)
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
        mItem = data as TreasureItem;
        if (mItem != null)
        {
            nameObj.gameObject.SetActive(true);
            numObj.gameObject.SetActive(true);
            iconObj.gameObject.SetActive(true);
            nameObj.text = mItem.name;
            if (mItem.isMaterialEnough)
            {
                materialObj.text = mItem.materialConfigItem.needCount.ToString();
            }
            else
            {
                // When the material is short, the needed count is wrapped in the bracketed tags so
                // the label draws it differently from the normal case.
                materialObj.text = "[D95E51]" + mItem.materialConfigItem.needCount.ToString() + "[-]";
            }

            //材料图片只显示一种
            numObj.text = mItem.num > 0 ? "x" + mItem.num.ToString() : string.Empty;
            UIUtility.SetHeadSpriteName(iconObj, mItem.item_id);
            materialIconObj.scale = UIUtility.getIconVector3FromId(mItem.material_id);
            materialIconObj.SetSprite(UIUtility.getIconNameFromId(mItem.material_id));
            lockObj.SetActive(mItem.times == 0);
        }
        else
        {
            SetBlankItem();
        }
    }

    public override void SetBlankItem()
    {
        nameObj.gameObject.SetActive(false);
        materialObj.text = string.Empty;
        iconObj.gameObject.SetActive(false);
    }
}
