/*
 * Loads chapters from Config/Chapter_chapter.txt into configs, keyed by id. ConfigProcess reads
 * seven scalar columns, then three star-box pairs, each made of a star count and an award id. Load
 * skips the rows that come back null and keeps the rest.
 */
using System.Collections.Generic;

public class ChapterChapterBoxConfig
{
    public int star;
    public int award;
}

// 章节: difficult 1 普通 2 困难, prechap 前置章节, box 星级宝箱
public class ChapterChapterConfig
{
    public int id;
    public string name;
    public int difficult;
    public int prechap;
    public int level;
    public string map;
    public int route;
    public ChapterChapterBoxConfig[] box;
}

public class ChapterChapterConfigTable
{
    private Dictionary<int, ChapterChapterConfig> m_configs = new Dictionary<int, ChapterChapterConfig>();
    public Dictionary<int, ChapterChapterConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 7 scalar columns plus 3 boxes × 2 columns makes 13; a shorter row returns null.
        if (row.Length < 13)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ChapterChapterConfig config = new ChapterChapterConfig();
        config.id = Utility.ToInt(helper.Read());
        config.name = helper.Read();
        config.difficult = Utility.ToInt(helper.Read());
        config.prechap = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        config.map = helper.Read();
        config.route = Utility.ToInt(helper.Read());
        // The box array always has three entries, filled from columns 7–12: box[0] from 7 and 8,
        // and box[2] from 11 and 12.
        config.box = new ChapterChapterBoxConfig[3];
        for (int i = 0; i < 3; i++)
        {
            config.box[i] = new ChapterChapterBoxConfig();
            config.box[i].star = Utility.ToInt(helper.Read());
            config.box[i].award = Utility.ToInt(helper.Read());
        }
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Chapter_chapter.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ChapterChapterConfig config = ConfigProcess(reader.GetRow(i)) as ChapterChapterConfig;
            if (config == null)
                continue;
            // A repeated id makes Add throw, which stops the remaining rows from loading.
            configs.Add(config.id, config);
        }
    }
}
