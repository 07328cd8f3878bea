/*
 * Popup that stays hidden until Show fills the item container and activates only the title object
 * whose index equals the PreviewType value; the close button hides it again.
 */
using UnityEngine;

public class PreviewUi : MonoBehaviour {
    public GameObject itemObj;
    public tk2dUIItem closeBtn;
    public ItemContainer itemContainer;
    public GameObject[] titleObjs;

	// Use this for initialization
	public void Awake () {
        itemObj.SetActive(false);
        closeBtn.OnClick += closeBtnClick;
	}
    void closeBtnClick()
    {
        itemObj.SetActive(false);
    }
    public void Show(BagItem[] list,PreviewType type)
    {
        itemObj.SetActive(true);
        itemContainer.SetData(list);
        for (int i = 0; i < titleObjs.Length; i++)
        {
            // A type value outside the array's range leaves every title hidden.
            titleObjs[i].SetActive((i == (int)type));
        }
    }
}
