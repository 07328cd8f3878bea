/*
 * Detail panel for a fragment. The fuse button is shown only when the item id has an ItemFuse
 * config entry, and clicking it raises GE_SHOW_FUSE with the item.
 */
using UnityEngine;

//碎片: 够数时可合成
public class BagFragmentUi : MonoBehaviour
{
    public BagItemInfoUi infoUi;
    public tk2dUIItem fuseBtn;
    BagItem mItem;

    void Start()
    {
        fuseBtn.OnClick += fuseBtnClick;
    }

    void fuseBtnClick()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_SHOW_FUSE, mItem);
    }

    public void SetData(BagItem item)
    {
        mItem = item;
        infoUi.SetData(item);
        fuseBtn.gameObject.SetActive(ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)item.id));
    }
}
