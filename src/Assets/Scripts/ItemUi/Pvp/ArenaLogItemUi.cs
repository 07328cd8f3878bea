/*
 * Fills one arena log row from an ArenaLogItem, or hides the row when the data is not one.
 */
using UnityEngine;

public class ArenaLogItemUi : BaseItem
{
    public GameObject winObj;
    public GameObject failObj;
    public GameObject upObj;
    public GameObject downObj;
    public tk2dUILabel levelObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel timeObj;
    public tk2dUIItem replyBtn;
    public tk2dSprite iconObj;

    ArenaLogItem mItem;
    void Start()
    {
        replyBtn.OnClick += replyBtnClick;
    }

    void replyBtnClick()
    {

    }

    public override void SetData(object data, int index)
    {
        mItem = data as ArenaLogItem;
        if (mItem != null)
        {
            gameObject.SetActive(true);
            winObj.SetActive(mItem.win);
            failObj.SetActive(!mItem.win);

            upObj.SetActive(mItem.isUp);
            downObj.SetActive(mItem.isDown);
            // The level label is shown only when the rank moved up or down, and its text is set
            // only then, so a row with no rank change keeps whatever text it had.
            levelObj.gameObject.SetActive(mItem.isDown || mItem.isUp);
            if (levelObj.gameObject.activeSelf)
            {
                levelObj.text = mItem.myLevel.ToString();
            }

            // Example: otherLevel 35 gives "Lv35 " followed by the name.
            nameObj.text = "Lv" + mItem.otherLevel + " " + mItem.name;
            timeObj.text = Utility.LongTimeOfCur(mItem.logTime);
            UIUtility.SetHeadSpriteName(iconObj, (uint)mItem.cid, true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
