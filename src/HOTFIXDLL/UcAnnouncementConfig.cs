/*
 * Reads Config/Uc_announcement.txt row by row with a CVSReader. ConfigProcess turns each row into
 * an announcement record of one idx and twelve title/content pairs, and Load stores the records in
 * a dictionary keyed by idx, which callers read through configs after Load has run.
 */
using System.Collections.Generic;


public class UcAnnouncementConfigTable
{
    private Dictionary<int, UcAnnouncementConfig> m_configs = new Dictionary<int, UcAnnouncementConfig>();
    public Dictionary<int, UcAnnouncementConfig> configs { get { return m_configs; } }
    public object ConfigProcess(string[] row)
    {

        // A full row has 25 columns: 1 idx plus 12 × 2 title/content. A shorter row returns null,
        // and Load skips it.
        if (row.Length < 25)
        {
            return null;
        }
        RowHelper rh = new RowHelper(row);
        var c = new UcAnnouncementConfig();
        c.idx = Utility.ToInt(rh.Read());
        c.notice = new UcAnnouncementNoticeConfig[12];
        for (int i = 0; i < 12; ++i) {
            c.notice[i] = new UcAnnouncementNoticeConfig();
        }
        // After idx, the columns run as title then content for notice 0, then notice 1, and so on
        // up to notice 11.
        c.notice[0].title = rh.Read();
        c.notice[0].content = rh.Read();
        c.notice[1].title = rh.Read();
        c.notice[1].content = rh.Read();
        c.notice[2].title = rh.Read();
        c.notice[2].content = rh.Read();
        c.notice[3].title = rh.Read();
        c.notice[3].content = rh.Read();
        c.notice[4].title = rh.Read();
        c.notice[4].content = rh.Read();
        c.notice[5].title = rh.Read();
        c.notice[5].content = rh.Read();
        c.notice[6].title = rh.Read();
        c.notice[6].content = rh.Read();
        c.notice[7].title = rh.Read();
        c.notice[7].content = rh.Read();
        c.notice[8].title = rh.Read();
        c.notice[8].content = rh.Read();
        c.notice[9].title = rh.Read();
        c.notice[9].content = rh.Read();
        c.notice[10].title = rh.Read();
        c.notice[10].content = rh.Read();
        c.notice[11].title = rh.Read();
        c.notice[11].content = rh.Read();
        return c;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Uc_announcement.txt", 1);
        int totoalRows = reader.GetRowCount();
        for (int i = 0; i < totoalRows; ++i)
        {
            string[] row = reader.GetRow(i);
            UcAnnouncementConfig c = ConfigProcess(row) as UcAnnouncementConfig;
            if (c == null)
                continue;
            // Dictionary.Add throws on a repeated idx, so a duplicate key aborts the load instead
            // of replacing the earlier row.
            configs.Add(c.idx, c);
        }
    }
}
