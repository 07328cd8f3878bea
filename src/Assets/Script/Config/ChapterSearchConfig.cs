/*
 * Loads the chapter search table into a dictionary keyed by id, with one ChapterSearchConfig per
 * row.
 */
using System.Collections.Generic;

// 探索的行: 副本 id, 名字, 体力消耗, 次数, dropItem 掉落物品
public class ChapterSearchConfig
{
    public int id;
    public string name;
    public int vitality;
    public int times;
    public int[] dropItem;
}

public class ChapterSearchConfigTable
{
    private Dictionary<int, ChapterSearchConfig> m_configs = new Dictionary<int, ChapterSearchConfig>();
    public Dictionary<int, ChapterSearchConfig> configs { get { return m_configs; } }

    /// <summary>
    /// Reads Config/Chapter_search.txt, skipping one header row, and takes successive fields as id,
    /// name, vitality, times, then three dropItem ints. Ids must be unique and Load must run once
    /// per table, since Dictionary.Add throws on a repeated key.
    /// </summary>
    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Chapter_search.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            RowHelper helper = new RowHelper(reader.GetRow(i));
            ChapterSearchConfig config = new ChapterSearchConfig();
            config.id = Utility.ToInt(helper.Read());
            config.name = helper.Read();
            config.vitality = Utility.ToInt(helper.Read());
            config.times = Utility.ToInt(helper.Read());
            config.dropItem = new int[3];
            for (int j = 0; j < config.dropItem.Length; j++)
                config.dropItem[j] = Utility.ToInt(helper.Read());
            configs.Add(config.id, config);
        }
    }
}
