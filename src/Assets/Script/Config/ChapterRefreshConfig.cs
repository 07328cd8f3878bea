/*
 * Loads reset prices from Config/Chapter_refresh.txt, one row per reset count, into configs keyed
 * by times. The price of the Nth reset is therefore configs[N].price.
 */
using System.Collections.Generic;

// 副本重置: 第 times 次重置的价格
public class ChapterRefreshConfig
{
    public int times;
    public int price;
}

public class ChapterRefreshConfigTable
{
    private Dictionary<int, ChapterRefreshConfig> m_configs = new Dictionary<int, ChapterRefreshConfig>();
    public Dictionary<int, ChapterRefreshConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // The row holds two columns, times then price; a row with fewer returns null and is
        // skipped.
        if (row.Length < 2)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ChapterRefreshConfig config = new ChapterRefreshConfig();
        config.times = Utility.ToInt(helper.Read());
        config.price = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Chapter_refresh.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ChapterRefreshConfig config = ConfigProcess(reader.GetRow(i)) as ChapterRefreshConfig;
            if (config == null)
            {
                continue;
            }
            // The key is times rather than a separate id, so two rows with the same times make Add
            // throw.
            configs.Add(config.times, config);
        }
    }
}
