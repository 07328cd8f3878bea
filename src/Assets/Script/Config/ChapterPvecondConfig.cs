/*
 * Loads clear conditions from Config/Chapter_pvecond.txt into configs, keyed by id. ConfigProcess
 * reads nine integer columns and then four description texts. Load passes in every non-empty row
 * after the header and keeps those that do not come back null.
 */
using System.Collections.Generic;

// 副本通关条件
public class ChapterPvecondConfig
{
    public int id;
    public int wintype;
    public int time;
    public int hp;
    public int wave;
    public int monster;
    public int boss;
    public int obase;
    public int hero;
    public string desc1;
    public string desc2;
    public string desc3;
    public string desc4;
}

public class ChapterPvecondConfigTable
{
    private Dictionary<int, ChapterPvecondConfig> m_configs = new Dictionary<int, ChapterPvecondConfig>();
    public Dictionary<int, ChapterPvecondConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 9 integer columns plus 4 text columns makes 13, exactly the number read; a shorter row
        // returns null.
        if (row.Length < 13)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        ChapterPvecondConfig config = new ChapterPvecondConfig();
        config.id = Utility.ToInt(helper.Read());
        config.wintype = Utility.ToInt(helper.Read());
        config.time = Utility.ToInt(helper.Read());
        config.hp = Utility.ToInt(helper.Read());
        config.wave = Utility.ToInt(helper.Read());
        config.monster = Utility.ToInt(helper.Read());
        config.boss = Utility.ToInt(helper.Read());
        config.obase = Utility.ToInt(helper.Read());
        config.hero = Utility.ToInt(helper.Read());
        // Columns 9–12 are kept as raw strings, with no conversion.
        config.desc1 = helper.Read();
        config.desc2 = helper.Read();
        config.desc3 = helper.Read();
        config.desc4 = helper.Read();
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        // The 1 skips the header line. If the file is missing, CVSReader logs an error, count is 0
        // and configs stays empty.
        reader.LoadText("Config/Chapter_pvecond.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            ChapterPvecondConfig config = ConfigProcess(reader.GetRow(i)) as ChapterPvecondConfig;
            if (config == null)
            {
                continue;
            }
            // A repeated id makes Add throw.
            configs.Add(config.id, config);
        }
    }
}
