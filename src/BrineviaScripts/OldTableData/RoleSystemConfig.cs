/*
 * Loads Config/Role_system.txt into RoleSystemConfig entries keyed by id. ConfigProcess parses id,
 * level and tomain as integers and keeps icon as the raw field string. Load skips any row that
 * ConfigProcess rejects.
 */
using System.Collections.Generic;

public class RoleSystemConfig
{
    public int id;
    public int level;
    public string icon;
    public int tomain;

    public RoleSystemConfig()
    {
    }
}

public class RoleSystemConfigTable
{
    private Dictionary<int, RoleSystemConfig> m_configs = new Dictionary<int, RoleSystemConfig>();

    public RoleSystemConfigTable()
    {
    }

    public Dictionary<int, RoleSystemConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Four fields are required. A shorter row returns null rather than throwing, and Load
        // moves on to the next row.
        if (row.Length < 4) { return null; }

        RowHelper helper = new RowHelper(row);
        RoleSystemConfig config = new RoleSystemConfig();
        config.id = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        // icon is stored without conversion, so callers receive whatever text the column holds.
        config.icon = helper.Read();
        config.tomain = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Role_system.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RoleSystemConfig v = ConfigProcess(row) as RoleSystemConfig;
            if (v == null)
                continue;
            // A repeated id makes Dictionary.Add throw, and the rows after it are not loaded.
            configs.Add(v.id, v);
        }

    }
}
