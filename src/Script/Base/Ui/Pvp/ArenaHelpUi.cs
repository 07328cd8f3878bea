/*
 * Builds the arena help panel from every PvpRankaward config, one row each, and sizes the scroll
 * area to fit.
 */
using System.Collections.Generic;
using UnityEngine;


public class ArenaHelpUi : MonoBehaviour
{
    public tk2dUIItem closeBtn;
    public tk2dUILabel helpObj;
    public tk2dUIScrollableArea scrollArea;
    public ItemContainer itemContainer;
    List<ArenaHelpItem> list = new List<ArenaHelpItem>();

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
    }

    void OnEnable()
    {
        // The scroll value resets to 0 each time the panel opens.
        scrollArea.Value = 0.0f;
    }
    void closeBtnClick()
    {
        gameObject.SetActive(false);
    }

    public void SetData(string help)
    {
        gameObject.SetActive(true);
        list.Clear();
        foreach (PvpRankawardConfig config in ConfigMgr.Instance.PvpRankaward.configs.Values)
        {
            ArenaHelpItem item = new ArenaHelpItem();
            item.title = config.desc;
            // Each config must have at least three item entries; the first two always become
            // items, and the third becomes null when its count is zero.
            item.item1 = new BagItem((uint)config.item[0].id,0,1, config.item[0].num,0);
            item.item2 = new BagItem((uint)config.item[1].id, 0, 1, config.item[1].num, 0);
            item.item3 = config.item[2].num == 0 ? (BagItem)null : new BagItem((uint)config.item[2].id, 0, 1, config.item[2].num, 0);
            list.Add(item);
        }
        itemContainer.SetData(list.ToArray());
        // Example: 10 rows give a content length of 470 + 400 = 870.
        scrollArea.ContentLength = 470 + list.Count * 40;
    }
}
