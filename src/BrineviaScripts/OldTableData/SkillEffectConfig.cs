/*
 * Loads skill effect entries from Config/Skill_effect.txt into a dictionary keyed by id.
 * ConfigProcess keeps path and anim as text and parses id, once, loop and destruct as integers.
 */
using System.Collections.Generic;

public class SkillEffectConfig
{
    public int id;
    public string path;
    public string anim;
    public int once;
    public int loop;
    public int destruct;

    public SkillEffectConfig()
    {
    }
}

public class SkillEffectConfigTable
{
    private Dictionary<int, SkillEffectConfig> m_configs = new Dictionary<int, SkillEffectConfig>();

    public SkillEffectConfigTable()
    {
    }

    public Dictionary<int, SkillEffectConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Six fields are required, one for each field of SkillEffectConfig. A shorter row returns
        // null and Load skips it.
        if (row.Length < 6) { return null; }

        RowHelper helper = new RowHelper(row);
        SkillEffectConfig config = new SkillEffectConfig();
        config.id = Utility.ToInt(helper.Read());
        // path and anim are stored exactly as read, with no conversion.
        config.path = helper.Read();
        config.anim = helper.Read();
        config.once = Utility.ToInt(helper.Read());
        config.loop = Utility.ToInt(helper.Read());
        config.destruct = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Skill_effect.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            SkillEffectConfig v = ConfigProcess(row) as SkillEffectConfig;
            if (v == null)
                continue;
            // A repeated id makes Dictionary.Add throw.
            configs.Add(v.id, v);
        }

    }
}
