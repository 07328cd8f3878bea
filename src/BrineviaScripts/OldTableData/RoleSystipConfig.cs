/*
 * Builds a table of RoleSystipConfig rows from Config/Role_systip.txt, keyed by id. ConfigProcess
 * parses three integers followed by two text columns, desc and msg. Load adds every row that
 * passes the length check.
 */
using System.Collections.Generic;

public class RoleSystipConfig
{
    public int id;
    public int level;
    public int dislevel;
    public string desc;
    public string msg;

    public RoleSystipConfig()
    {
    }
}

public class RoleSystipConfigTable
{
    private Dictionary<int, RoleSystipConfig> m_configs = new Dictionary<int, RoleSystipConfig>();

    public RoleSystipConfigTable()
    {
    }

    public Dictionary<int, RoleSystipConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Five fields are needed for id, level, dislevel, desc and msg. Anything shorter returns
        // null and Load skips it.
        if (row.Length < 5) { return null; }

        RowHelper helper = new RowHelper(row);
        RoleSystipConfig config = new RoleSystipConfig();
        config.id = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        config.dislevel = Utility.ToInt(helper.Read());
        // desc and msg are kept as raw strings with no parsing.
        config.desc = helper.Read();
        config.msg = helper.Read();

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Role_systip.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RoleSystipConfig v = ConfigProcess(row) as RoleSystipConfig;
            if (v == null)
                continue;
            // Duplicate ids make Dictionary.Add throw.
            configs.Add(v.id, v);
        }

    }
}
