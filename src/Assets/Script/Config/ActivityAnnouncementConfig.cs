/*
 * Turns each tab-split row of Config/Activity_announcement.txt into a login announcement with an
 * index and twelve title/content pairs, keyed by idx. Load reads the rows through CVSReader and
 * hands each one to ConfigProcess, which reads the columns in order through RowHelper; Load drops
 * the rows that ConfigProcess rejects.
 */
using System.Collections.Generic;

public class ActivityAnnouncementNoticeConfig
{
    public string title;
    public string content;
}

// 登录公告, 格式同 UcAnnouncementConfig
public class ActivityAnnouncementConfig
{
    public int idx;
    public ActivityAnnouncementNoticeConfig[] notice;
}

public class ActivityAnnouncementConfigTable
{
    private Dictionary<int, ActivityAnnouncementConfig> m_configs = new Dictionary<int, ActivityAnnouncementConfig>();
    public Dictionary<int, ActivityAnnouncementConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // A row needs 1 idx column plus 12 × 2 title/content columns, which is 25; a shorter row
        // returns null and Load skips it.
        if (row.Length < 25)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ActivityAnnouncementConfig config = new ActivityAnnouncementConfig();
        config.idx = Utility.ToInt(helper.Read());
        config.notice = new ActivityAnnouncementNoticeConfig[12];
        for (int i = 0; i < 12; i++)
        {
            config.notice[i] = new ActivityAnnouncementNoticeConfig();
            config.notice[i].title = helper.Read();
            config.notice[i].content = helper.Read();
        }
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Activity_announcement.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ActivityAnnouncementConfig config = ConfigProcess(reader.GetRow(i)) as ActivityAnnouncementConfig;
            if (config == null)
                continue;
            // Add throws on a repeated idx, which ends the load.
            configs.Add(config.idx, config);
        }
    }
}
