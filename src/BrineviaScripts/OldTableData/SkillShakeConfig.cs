/*
 * Loads shake parameters from Config/Skill_shake.txt into a dictionary keyed by id. ConfigProcess
 * parses id, timescale and num as integers and amountx, amounty, amountz, speed, decal and dis as
 * floats, in column order. Load stores each non-null result.
 */
using System.Collections.Generic;

public class SkillShakeConfig
{
    public int id;
    public float amountx;
    public float amounty;
    public float amountz;
    public float speed;
    public float decal;
    public int timescale;
    public float dis;
    public int num;

    public SkillShakeConfig()
    {
    }
}

public class SkillShakeConfigTable
{
    private Dictionary<int, SkillShakeConfig> m_configs = new Dictionary<int, SkillShakeConfig>();

    public SkillShakeConfigTable()
    {
    }

    public Dictionary<int, SkillShakeConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Rows with fewer than 8 fields return null, and Load skips them.
        if (row.Length < 8) { return null; }

        RowHelper helper = new RowHelper(row);
        SkillShakeConfig config = new SkillShakeConfig();
        config.id = Utility.ToInt(helper.Read());
        config.amountx = Utility.ToFloat(helper.Read());
        config.amounty = Utility.ToFloat(helper.Read());
        config.amountz = Utility.ToFloat(helper.Read());
        config.speed = Utility.ToFloat(helper.Read());
        config.decal = Utility.ToFloat(helper.Read());
        // timescale sits among the float columns but is converted with Utility.ToInt, unlike its
        // neighbours.
        config.timescale = Utility.ToInt(helper.Read());
        config.dis = Utility.ToFloat(helper.Read());
        config.num = Utility.ToInt(helper.Read());


        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Skill_shake.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            SkillShakeConfig v = ConfigProcess(row) as SkillShakeConfig;
            if (v == null)
                continue;
            // A repeated id makes Dictionary.Add throw, and the rows after it are not loaded.
            configs.Add(v.id, v);
        }

    }
}
