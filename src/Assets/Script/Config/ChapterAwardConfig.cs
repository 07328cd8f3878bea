/*
 * Loads chapter box rewards from Config/Chapter_award.txt into configs, keyed by id. Each row
 * gives an id followed by five reward slots; Load passes the rows to ConfigProcess and skips those
 * it rejects.
 */
using System.Collections.Generic;

public class ChapterAwardItemConfig
{
    public int num;
    public int id;
}

// 章节宝箱奖励
public class ChapterAwardConfig
{
    public int id;
    public ChapterAwardItemConfig[] item;
}

public class ChapterAwardConfigTable
{
    private Dictionary<int, ChapterAwardConfig> m_configs = new Dictionary<int, ChapterAwardConfig>();
    public Dictionary<int, ChapterAwardConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 1 id column plus 5 slots × 2 columns makes 11; a shorter row returns null.
        if (row.Length < 11)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ChapterAwardConfig config = new ChapterAwardConfig();
        config.id = Utility.ToInt(helper.Read());
        config.item = new ChapterAwardItemConfig[5];
        for (int i = 0; i < 5; i++)
        {
            config.item[i] = new ChapterAwardItemConfig();
            // Within a slot the count comes before the id: columns 1 and 2 fill item[0].num and
            // item[0].id, and columns 9 and 10 fill item[4].
            config.item[i].num = Utility.ToInt(helper.Read());
            config.item[i].id = Utility.ToInt(helper.Read());
        }
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Chapter_award.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ChapterAwardConfig config = ConfigProcess(reader.GetRow(i)) as ChapterAwardConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }
}
