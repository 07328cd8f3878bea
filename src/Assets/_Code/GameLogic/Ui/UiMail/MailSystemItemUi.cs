/*
 * Draws one system mail row and opens it when selected. SetData shows a short one-line preview of
 * the content, plus the time, title, sender, receipt markers and delete markers from
 * MailSystemUi.isDelPanel. In delete mode, SetSelected toggles the delete mark. Otherwise it opens
 * MailSystemItemDetailUi, and for a mail not yet received it asks the mail manager to receive it.
 * The request passes true when the mail carries items and false when it does not.
 */
using UnityEngine;

public class MailSystemItemUi : BaseItem
{   
    public tk2dUIItem  recvBtn;
    public GameObject recvedObj;
    /// <summary>
    /// recvedObj marks a received mail whose canRecv is false. recvedObj1 marks a received mail
    /// whose canRecv is true.
    /// </summary>
    public GameObject recvedObj1;


    public tk2dUILabel  timeObj;
    public tk2dUILabel  titleObj; 
    public tk2dUILabel sendNameObj;

    public MailSystemItemDetailUi detailUi;

    public GameObject readedObj;
    public GameObject  unreadedObj;

    public GameObject selObj;   //选中
    public GameObject delObj;

    public GameObject newObj;
    public tk2dUILabel contentObj;
    
	// Use this for initialization
	void Start () {
	
	}
    MailSystemItem mItem;
    void recvBtnClick()
    {

    }

    public override void SetSelected()
    {
        // The null check means a row that has no data ignores selection.
        if (mItem != null && MailSystemUi.isDelPanel)
        {
            //删除面板: 选中/取消
            mItem.isWillDel = !mItem.isWillDel;
            SetData(mItem);
        }
        else if (mItem != null)
        {
            if(mItem.itemIdList.Count > 0)
            {
                detailUi.Show(mItem);
                if (mItem.isRecv == false)
                {
                    foreach (BagItem item in mItem.itemList)
                    {
                        // If any rune reward meets a full rune bag, alert 100155 appears and
                        // nothing is claimed. The detail popup is already open at this point.
                        if (item.DetailType == EItemPrimaryType.Rune &&
                            BagManager.msInst.GetFreeSpaceRune() <= 0)
                        {
                            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK,
                                                                Utility.getMsgContentFromId(100155));
                            return;
                        }
                    }
                    MailManager.msInst.RequestMail_SystemRecv(mItem.id, true);
                }
            }
            else
            {
                detailUi.Show(mItem);
                if (mItem.isRecv == false)
                {
                    MailManager.msInst.RequestMail_SystemRecv(mItem.id, false);
                }
            }

        }
    }
    public override void SetData(object data)
    {
        mItem = data as MailSystemItem;
        if(mItem != null)
        {
            recvedObj.SetActive(mItem.isRecv && !mItem.canRecv);
            recvedObj1.SetActive(mItem.isRecv && mItem.canRecv);

            string _cont = Utility.changeEnterString(mItem.content != null ? mItem.content : string.Empty);
            // Text longer than 24 characters is normally cut to 24 plus "...". When it has at
            // least 32 characters, characters 16 to 31 are checked. If they contain both "[" and
            // "]", the cut falls just after the last "]" in that range, so the bracket is not
            // split. For example, with "]" at position 5 of that range, 22 characters are kept.
            // For 25 to 31 characters the range stays empty, so the cut is at 24.
            if(_cont.Length >24)
            {
                string _contTmp = string.Empty;
                if(_cont.Length >=32)
                {
                    _contTmp = _cont.Substring(16, 16);
                }
                if (_contTmp.Contains("[") && _contTmp.Contains("]"))
                {

                    int index = _contTmp.LastIndexOf(@"]");
                    _cont = _cont.Substring(0, 16 + index + 1) + "...";
                }
                else
                {
                    _cont = _cont.Substring(0, 24) + "...";
                }
            }
            // Both the escaped "\n" text and real line breaks are removed so the preview stays on
            // one line. This runs after the length cut.
            _cont = _cont.Replace(@"\n", string.Empty);
            _cont = _cont.Replace("\n", string.Empty);
            contentObj.text = _cont;
            timeObj.text = Utility.getStringFromTime(mItem.time);
            titleObj.text = Utility.changeEnterString(mItem.title != null ? mItem.title : string.Empty);
            sendNameObj.text = mItem.SendName;
            readedObj.SetActive(mItem.isRecv);
            unreadedObj.SetActive(!mItem.isRecv);
            newObj.SetActive(!mItem.isRecv);
            // The claim button appears only when canRecv is true and the mail is not yet received.
            recvBtn.gameObject.SetActive(mItem.canRecv && (mItem.isRecv == false));
            delObj.SetActive(MailSystemUi.isDelPanel);
            selObj.SetActive(MailSystemUi.isDelPanel && mItem.isWillDel);
        }
    }
}
