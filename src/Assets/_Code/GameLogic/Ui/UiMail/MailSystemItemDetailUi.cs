/*
 * Popup that shows the full text of one system mail, its reward items and its sender. Show stores
 * the item, activates the popup and fills the title and content. It shows the reward container
 * only when itemIdList is not empty, then moves the sender label below the drawn content. The
 * popup listens for GE_Mail_State_Change only while enabled. Before a claim is sent, recvBtnClick
 * checks that the bag has space.
 */
using UnityEngine;

public class MailSystemItemDetailUi : MonoBehaviour {

    public tk2dUIItem closeBtn;
    public tk2dUIItem recvBtn;//领取
    public tk2dUILabel titleObj;
    public tk2dUILabel contentObj;
    public tk2dUILabel sendNameObj;

    public GameObject rewardObj;//奖励的东西
    public ItemContainer rewardItemContianer;//奖励物品的容器
	// Use this for initialization
	void Start () {
        closeBtn.OnClick += closeBtnClick;
	}
    void OnEnable()
    {
        //先监听事件
        Events.msInst.AddEventListener(enumGameEvent.GE_Mail_State_Change, MailStateChange, this);
    }

    void OnDisable()
    {
        //先注销事件
        Events.msInst.RemoveEventListener(this);
    }
    void MailStateChange(object obj)
    {
    }
	void closeBtnClick()
    {
        this.gameObject.SetActive(false);
    }

    void recvBtnClick()
    {
        if (mItem.isRecv == false)
        {
            string spaceName = BagManager.msInst.OverSpaceName();
            // A non-empty name means that bag has no room. Alert 100070 shows that name, and no
            // claim is sent.
            if (spaceName != string.Empty)
            {
                UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100070, null, spaceName);
                return;
            }
        }

        if (mItem.isRecv == false)
        {
            // The true argument asks for the rewards as well as the read mark.
            MailManager.msInst.RequestMail_SystemRecv(mItem.id, true);
        }
    }
    MailSystemItem mItem;
    public void Show(MailSystemItem item)
    {
        mItem = item;
        this.gameObject.SetActive(true);
        titleObj.text = item.title;
        //换行符显示出来，否则不会换行
        contentObj.text = Utility.changeEnterString(item.content);
        //是否领取。或者里面什么东西
        if (rewardObj != null)
        {
            if (item.itemIdList.Count > 0)
            {
                rewardObj.SetActive(true);
                rewardItemContianer.SetData(item.itemList);
            }
            else
            {
                rewardObj.SetActive(false);
            }
        }

        sendNameObj.text = Utility.GetFormatString(300115,mItem.SendName);
        //下移
        Vector2 contentSize = contentObj.getTextSize(contentObj.text);
        // Only y changes. For example, content at y 0 with a text height of 120 puts the sender at
        // y -130.
        this.sendNameObj.transform.localPosition = new Vector3(this.sendNameObj.transform.localPosition.x,
                                                        contentObj.transform.localPosition.y - contentSize.y-10.0f, this.sendNameObj.transform.localPosition.z);
    }
}
