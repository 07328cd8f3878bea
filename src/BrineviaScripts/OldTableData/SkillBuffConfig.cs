/*
 * Loads skill buff definitions from Config/Skill_buff.txt into a dictionary keyed by id.
 * ConfigProcess parses thirteen scalar columns, mixing floats (persist, interval, begtime) with
 * integers, and then two float params. Load skips rows that are too short.
 */
using System.Collections.Generic;

public class SkillBuffConfig
{
    public int id;
    public float persist;
    public float interval;
    public int condition;
    public int effect;
    public int iscomp;
    public float begtime;
    public int anchor;
    public int dir;
    public int bufftype;
    public int buffrate;
    public int buffdisplay;
    public int effecttype;
    /// <summary>
    /// Always two elements after ConfigProcess.
    /// </summary>
    public float[] param;

    public SkillBuffConfig()
    {
    }
}

public class SkillBuffConfigTable
{
    private Dictionary<int, SkillBuffConfig> m_configs = new Dictionary<int, SkillBuffConfig>();

    public SkillBuffConfigTable()
    {
    }

    public Dictionary<int, SkillBuffConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // 15 fields are required: thirteen scalars plus two params, so 13 + 2 = 15. Shorter rows
        // return null.
        if (row.Length < 15) { return null; }

        RowHelper helper = new RowHelper(row);

        SkillBuffConfig config = new SkillBuffConfig();
        config.id = Utility.ToInt(helper.Read());
        // Each column uses the converter that matches its field's type. Changing a field between
        // int and float means switching between Utility.ToInt and Utility.ToFloat here as well.
        config.persist = Utility.ToFloat(helper.Read());
        config.interval = Utility.ToFloat(helper.Read());
        config.condition = Utility.ToInt(helper.Read());
        config.effect = Utility.ToInt(helper.Read());
        config.iscomp = Utility.ToInt(helper.Read());
        config.begtime = Utility.ToFloat(helper.Read());
        config.anchor = Utility.ToInt(helper.Read());
        config.dir = Utility.ToInt(helper.Read());
        config.bufftype = Utility.ToInt(helper.Read());
        config.buffrate = Utility.ToInt(helper.Read());
        config.buffdisplay = Utility.ToInt(helper.Read());
        config.effecttype = Utility.ToInt(helper.Read());
        // param[0] and param[1] take the last two of the fifteen columns, in that order.
        config.param = new float[2];
        config.param[0] = Utility.ToFloat(helper.Read());
        config.param[1] = Utility.ToFloat(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Skill_buff.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            SkillBuffConfig v = ConfigProcess(row) as SkillBuffConfig;
            if (v == null)
                continue;
            // Duplicate ids make Dictionary.Add throw, and the rows after it are not loaded.
            configs.Add(v.id, v);
        }

    }
}
