/*
 * Grid cell for one bag item, showing its icon, stack count, selection marker, a name for runes
 * and a can-fuse badge. The selection marker compares the cell index with the static selIndex
 * shared by all cells, so moving the selection means changing selIndex and calling SetData again.
 */
using UnityEngine;

public class BagItemUi : BaseItem
{
    public tk2dBaseSprite iconSprite;
    public tk2dUILabel numObj;
    public GameObject canFuseObj;
    public GameObject selObj;
    public tk2dUILabel nameObj;
    public static int selIndex = -1;

    public BagItem mItem;

    void Start()
    {
    }

    public override void SetSelected()
    {
        Audio.msInst.PlayAudioEffect("sound_ckwp");
    }

    public override void SetData(object data, int index)
    {
        mItem = data as BagItem;
        UIUtility.SetHeadSpriteName(iconSprite, mItem.id, true);
        selObj.SetActive(selIndex == index);
        if (numObj != null)
        {
            // The count label is hidden for single items and for items with a nonzero gid; a stack
            // of 3 shows "x3".
            if (mItem.num == 1 || mItem.gid != 0)
            {
                numObj.gameObject.SetActive(false);
            }
            else
            {
                numObj.gameObject.SetActive(true);//防止多加
                numObj.text = "x" + mItem.num;
            }
        }
        // Only runes show their name under the icon.
        if (mItem.PrimaryType == EItemPrimaryType.Rune)
        {
            nameObj.gameObject.SetActive(true);
            nameObj.text = mItem.Name;
        }
        else
        {
            nameObj.gameObject.SetActive(false);
        }

        if (mItem.PrimaryType == EItemPrimaryType.Fuse)
        {
            if (canFuseObj != null)
            {
                // The badge turns on once the held count reaches the ItemFuse config num for this
                // id. If that config is missing, an error is logged and the badge keeps its
                // previous state.
                if (ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)mItem.id))
                {
                    if (mItem.num >= ConfigMgr.Instance.ItemFuse.configs[(int)mItem.id].num)
                    {
                        canFuseObj.SetActive(true);
                    }
                    else
                    {
                        canFuseObj.SetActive(false);
                    }
                }
                else
                {
                    Utility.LogError("ItemFuse cant contain id=" + mItem.id + " Linkid=" + mItem.LinkId);
                }
            }
        }
        else if (canFuseObj != null)
        {
            canFuseObj.SetActive(false);
        }
    }
}
