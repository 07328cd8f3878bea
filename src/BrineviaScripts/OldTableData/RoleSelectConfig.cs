/*
 * Reads Config/Role_select.txt into a dictionary that maps idx to a card number. Each row passes
 * through ConfigProcess, and Load adds every non-null result.
 */
using System.Collections.Generic;

public class RoleSelectConfig
{
    public int idx;
    public int card;

    public RoleSelectConfig()
    {
    }
}

public class RoleSelectConfigTable
{
    private Dictionary<int, RoleSelectConfig> m_configs = new Dictionary<int, RoleSelectConfig>();

    public RoleSelectConfigTable()
    {
    }

    public Dictionary<int, RoleSelectConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Two fields are the minimum, idx then card. Shorter rows yield null and are skipped
        // rather than raising an error.
        if (row.Length < 2) { return null; }

        RowHelper helper = new RowHelper(row);
        RoleSelectConfig config = new RoleSelectConfig();
        config.idx = Utility.ToInt(helper.Read());
        config.card = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Role_select.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RoleSelectConfig v = ConfigProcess(row) as RoleSelectConfig;
            if (v == null)
                continue;
            // Dictionary.Add throws on a duplicate idx, so each idx must appear only once in the
            // file.
            configs.Add(v.idx, v);
        }

    }
}
