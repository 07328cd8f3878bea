/*
 * Loads capsule prices from Config/Capsule_price.txt into configs, keyed by id. Load feeds each
 * non-empty row after the header to ConfigProcess, which reads eight integer columns in the order
 * of CapsulePriceConfig's fields; rejected rows are skipped.
 */
using System.Collections.Generic;

public class CapsulePriceConfig
{
    public int id;
    public int type;
    public int times;
    public int price;
    public int refresh_times;
    public int refresh_dis;
    public int reward_item;
    public int reward_num;
}

public class CapsulePriceConfigTable
{
    private Dictionary<int, CapsulePriceConfig> m_configs = new Dictionary<int, CapsulePriceConfig>();
    public Dictionary<int, CapsulePriceConfig> configs { get { return m_configs; } }

    public object ConfigProcess(string[] row)
    {
        // Eight fields are read, one column each, so a row needs at least 8 columns; a row with
        // fewer returns null.
        if (row.Length < 8)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        CapsulePriceConfig config = new CapsulePriceConfig();
        // RowHelper moves on one column per Read, so the order of these lines decides which column
        // fills which field.
        config.id = Utility.ToInt(helper.Read());
        config.type = Utility.ToInt(helper.Read());
        config.times = Utility.ToInt(helper.Read());
        config.price = Utility.ToInt(helper.Read());
        config.refresh_times = Utility.ToInt(helper.Read());
        config.refresh_dis = Utility.ToInt(helper.Read());
        config.reward_item = Utility.ToInt(helper.Read());
        config.reward_num = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Capsule_price.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            CapsulePriceConfig config = ConfigProcess(reader.GetRow(i)) as CapsulePriceConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }
}
