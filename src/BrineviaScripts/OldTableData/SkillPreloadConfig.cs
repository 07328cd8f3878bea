/*
 * Loads per-skill preload lists from Config/Skill_preload.txt, keyed by id. Each row gives an id
 * followed by six integers, which ConfigProcess stores in a fixed-size effect array.
 */
using System.Collections.Generic;

public class SkillPreloadConfig
{
    public int id;
    /// <summary>
    /// Always six elements once parsed.
    /// </summary>
    public int[] effect;

    public SkillPreloadConfig()
    {
    }
}

public class SkillPreloadConfigTable
{
    private Dictionary<int, SkillPreloadConfig> m_configs = new Dictionary<int, SkillPreloadConfig>();

    public SkillPreloadConfigTable()
    {
    }

    public Dictionary<int, SkillPreloadConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 7 fields are required: id plus six effect values, so 1 + 6 = 7. Shorter rows return null
        // and Load skips them.
        if (row.Length < 7) { return null; }

        RowHelper helper = new RowHelper(row);
        SkillPreloadConfig config = new SkillPreloadConfig();
        config.id = Utility.ToInt(helper.Read());
        // effect[k] comes from field k + 1, counting from zero in read order. So effect[5] is
        // field 6, the last one the length check guarantees.
        config.effect = new int[6];
        config.effect[0] = Utility.ToInt(helper.Read());
        config.effect[1] = Utility.ToInt(helper.Read());
        config.effect[2] = Utility.ToInt(helper.Read());
        config.effect[3] = Utility.ToInt(helper.Read());
        config.effect[4] = Utility.ToInt(helper.Read());
        config.effect[5] = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Skill_preload.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            SkillPreloadConfig v = ConfigProcess(row) as SkillPreloadConfig;
            if (v == null)
                continue;
            // Duplicate ids make Dictionary.Add throw.
            configs.Add(v.id, v);
        }

    }
}
