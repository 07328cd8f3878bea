/*
 * Loads rows of a text table into RoleChooseConfig records keyed by id: Load reads each row with
 * CVSReader, ConfigProcess turns the first column into an integer id, and the results fill the
 * dictionary exposed by configs.
 */
using System.Collections.Generic;

public class RoleChooseConfig
{
    public int id;

    public RoleChooseConfig()
    {
    }
}

public class RoleChooseConfigTable
{
    private Dictionary<int, RoleChooseConfig> m_configs = new Dictionary<int, RoleChooseConfig>();

    public RoleChooseConfigTable()
    {
    }

    public Dictionary<int, RoleChooseConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        if (row.Length < 1) { return null; }

        RowHelper helper = new RowHelper(row);
        RoleChooseConfig config = new RoleChooseConfig();
        config.id = Utility.ToInt(helper.Read());

        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Role_choose.txt", 1);
        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] row = reader.GetRow(i);
            RoleChooseConfig v = ConfigProcess(row) as RoleChooseConfig;
            // Ids must be unique across rows, because Dictionary.Add throws on a repeated key.
            configs.Add(v.id, v);
        }

    }
}
