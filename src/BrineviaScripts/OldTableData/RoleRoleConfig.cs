/*
 * Loads per-level role rows from Config/Role_role.txt into a dictionary keyed by level. Load feeds
 * each reader row through ConfigProcess, which parses five integer columns, and skips rows that
 * come back null.
 */
using System.Collections.Generic;

public class RoleRoleConfig
{
    public int level;
    public int exp;
    public int expcount;
    public int teammembercount;
    public int friendmax;

    public RoleRoleConfig()
    {
    }
}

public class RoleRoleConfigTable
{
    private Dictionary<int, RoleRoleConfig> m_configs = new Dictionary<int, RoleRoleConfig>();

    public RoleRoleConfigTable()
    {
    }

    public Dictionary<int, RoleRoleConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // A row needs at least five fields, one for each integer below. Shorter rows return null
        // and Load drops them; only the first five fields are read.
        if (row.Length < 5) { return null; }

        RowHelper helper = new RowHelper(row);
        RoleRoleConfig config = new RoleRoleConfig();
        config.level = Utility.ToInt(helper.Read());
        config.exp = Utility.ToInt(helper.Read());
        config.expcount = Utility.ToInt(helper.Read());
        config.teammembercount = Utility.ToInt(helper.Read());
        config.friendmax = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Role_role.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RoleRoleConfig v = ConfigProcess(row) as RoleRoleConfig;
            if (v == null)
                continue;
            // The key is level, so two rows with the same level make Dictionary.Add throw an
            // ArgumentException and end the load partway.
            configs.Add(v.level, v);
        }

    }
}
