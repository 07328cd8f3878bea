/*
 * Login notice window that builds one entry per titled notice from the first announcement config,
 * with the UC platform reading its own table. Each entry is cloned from a hidden template, placed
 * at the running height and told whether a divider follows; the total height then becomes the
 * scroll length.
 */
using UnityEngine;

public class LoginNoticeUi : MonoBehaviour
{
    public tk2dUILabel txtObj;
    public tk2dUIItem closeBtn;
    public tk2dUIScrollableArea scrollArea;
    public LoginNoticeItemUi noticeItemUi;

    void Start()
    {
        closeBtn.OnClick += closeBtnClick;
        // The template stays hidden; only its clones are shown.
        noticeItemUi.gameObject.SetActive(false);
        Show();
    }

    void closeBtnClick()
    {
        gameObject.SetActive(false);
    } 

    public void Show()
    {
        int height = 0;
        // The UC platform reads UcAnnouncement, every other platform reads ActivityAnnouncement;
        // both loops do the same thing with config key 1.
        if (LoginManager.msInst.mPlatform != PlatformType.UC)
        {
            for (int i = 0; i < ConfigMgr.Instance.ActivityAnnouncement.configs[1].notice.Length; ++i)
            {
                ActivityAnnouncementNoticeConfig cfg = ConfigMgr.Instance.ActivityAnnouncement.configs[1].notice[i];
                ActivityAnnouncementNoticeConfig cfgNext =
                    i + 1 >= ConfigMgr.Instance.ActivityAnnouncement.configs[1].notice.Length ? null : ConfigMgr.Instance.ActivityAnnouncement.configs[1].notice[i + 1];
                // Notices with a null or empty title are skipped and add no height.
                if (cfg.title != null && cfg.title != string.Empty)
                {
                    GameObject item = Instantiate(noticeItemUi.gameObject) as GameObject;
                    item.SetActive(true);
                    item.transform.parent = scrollArea.contentContainer.transform;
                    item.transform.localPosition = new Vector3(0, -height, 0);
                    // An entry counts as the end, and so gets no divider, when the next notice is
                    // missing or has no title.
                    height += item.GetComponent<LoginNoticeItemUi>().SetData(cfg.title, cfg.content, cfgNext == null ? true : ((cfgNext.title != null && cfgNext.title != string.Empty) ? false : true));
                }
            }
        }
        else
        {
            for (int i = 0; i < ConfigMgr.Instance.UcAnnouncement.configs[1].notice.Length; ++i)
            {
                UcAnnouncementNoticeConfig cfg = ConfigMgr.Instance.UcAnnouncement.configs[1].notice[i];
                UcAnnouncementNoticeConfig cfgNext =
                    i + 1 >= ConfigMgr.Instance.UcAnnouncement.configs[1].notice.Length ? null : ConfigMgr.Instance.UcAnnouncement.configs[1].notice[i + 1];
                if (cfg.title != null && cfg.title != string.Empty)
                {
                    GameObject item = Instantiate(noticeItemUi.gameObject) as GameObject;
                    item.SetActive(true);
                    item.transform.parent = scrollArea.contentContainer.transform;
                    item.transform.localPosition = new Vector3(0, -height, 0);
                    height += item.GetComponent<LoginNoticeItemUi>().SetData(cfg.title, cfg.content, cfgNext == null ? true : ((cfgNext.title != null && cfgNext.title != string.Empty) ? false : true));
                }
            }
        }
        // The scroll area spans the sum of all entry heights.
        scrollArea.ContentLength = height;
    }
}
