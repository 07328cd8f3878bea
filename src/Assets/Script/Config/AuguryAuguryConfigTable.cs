/*
 * Builds the augury stage table from Config/Augury_augury.txt. Load reads the rows after the
 * header through CVSReader, ConfigProcess maps columns 0–3 to stage, name, icon and money, and
 * each result is stored under its stage.
 */
using System.Collections.Generic;

// 占卜: 行类 AuguryAuguryConfig 在 client/Misc/Config/Activity_up_add.cs
public class AuguryAuguryConfigTable
{
    private Dictionary<int, AuguryAuguryConfig> m_configs = new Dictionary<int, AuguryAuguryConfig>();
    public Dictionary<int, AuguryAuguryConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Four columns are read; a shorter row returns null and is skipped, and any extra columns
        // are ignored.
        if (row.Length < 4)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        AuguryAuguryConfig config = new AuguryAuguryConfig();
        config.stage = Utility.ToInt(helper.Read());
        config.name = helper.Read();
        config.icon = helper.Read();
        config.money = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Augury_augury.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            AuguryAuguryConfig config = ConfigProcess(reader.GetRow(i)) as AuguryAuguryConfig;
            if (config == null)
                continue;
            // A repeated stage makes Add throw.
            configs.Add(config.stage, config);
        }
    }
}
