/*
 * Loads chapter instances from Config/Chapter_instance.txt into configs, keyed by id.
 * ConfigProcess reads ten leading columns, two of them text (name and icon), then three drop item
 * ids. Load skips the rows that come back null.
 */
using System.Collections.Generic;

// 章节副本: prev 前置副本, times 每日次数, box 1 有宝箱, pvecond 通关条件, dropItem 掉落物品
public class ChapterInstanceConfig
{
    public int id;
    public string name;
    public string icon;
    public int chapter;
    public int prev;
    public int vitality;
    public int times;
    public int box;
    public int hp;
    public int pvecond;
    public int[] dropItem;
}

public class ChapterInstanceConfigTable
{
    private Dictionary<int, ChapterInstanceConfig> m_configs = new Dictionary<int, ChapterInstanceConfig>();
    public Dictionary<int, ChapterInstanceConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 10 scalar columns plus 3 drop columns makes 13; fewer returns null, so a row never
        // leaves dropItem partly filled.
        if (row.Length < 13)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ChapterInstanceConfig config = new ChapterInstanceConfig();
        config.id = Utility.ToInt(helper.Read());
        config.name = helper.Read();
        config.icon = helper.Read();
        config.chapter = Utility.ToInt(helper.Read());
        config.prev = Utility.ToInt(helper.Read());
        config.vitality = Utility.ToInt(helper.Read());
        config.times = Utility.ToInt(helper.Read());
        config.box = Utility.ToInt(helper.Read());
        config.hp = Utility.ToInt(helper.Read());
        config.pvecond = Utility.ToInt(helper.Read());
        // dropItem always has three slots, read from columns 10, 11 and 12 in that order.
        config.dropItem = new int[3];
        for (int i = 0; i < 3; i++)
        {
            config.dropItem[i] = Utility.ToInt(helper.Read());
        }
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Chapter_instance.txt", 1);
        // count is the number of non-empty lines after the header line.
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ChapterInstanceConfig config = ConfigProcess(reader.GetRow(i)) as ChapterInstanceConfig;
            if (config == null)
                continue;
            // Each id may appear once; Add throws on a repeat.
            configs.Add(config.id, config);
        }
    }
}
