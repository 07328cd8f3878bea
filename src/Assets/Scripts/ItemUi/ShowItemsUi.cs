/*
 * Popup that lists a set of bag items with a description; the confirm and close buttons both just
 * hide it.
 */
using UnityEngine;

public class ShowItemsUi : MonoBehaviour
{

    public ItemContainer itemContianer;
    public tk2dUIItem confirmBtn;
    public tk2dUIItem closeBtn;
    public tk2dUILabel descObj;


    public void Show(BagItem[] items, string desc)
    {
        gameObject.SetActive(true);
        itemContianer.SetData(items);
        descObj.text = desc;
    }

    void confirmBtnClick()
    {
        gameObject.SetActive(false);
    }

    void Start()
    {
        closeBtn.OnClick += confirmBtnClick;
        confirmBtn.OnClick += confirmBtnClick;
    }
}
