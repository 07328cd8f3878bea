/*
 * Loads several activity configuration tables from text files into in-memory dictionaries. Each
 * table class pairs a ConfigProcess method, which turns one row of string fields into a typed
 * record, with a Load method. Load reads a file through CVSReader, passes every row to
 * ConfigProcess, skips rows it rejects and stores the rest keyed by an id or day column.
 * ConfigProcess rejects a row only when it has fewer fields than it reads; otherwise it converts
 * each field in a fixed order, so the file's column layout and the sequence of Read calls must
 * match. The configs maps start empty until Load runs.
 */
using System.Collections.Generic;
/// <summary>
/// One wave slot of an instance; ConfigProcess always allocates 30 of these per instance and fills
/// time before id from each pair of values.
/// </summary>
public class ActivityInstanceWaveConfig
{
    public int id;
    public int time;
}
public class ActivityInstanceConfigTable
{
    /// <summary>
    /// Backing map filled by Load and keyed by config.id; the property hands out this same
    /// instance, so callers can change its contents.
    /// </summary>
    private Dictionary<int, ActivityInstanceConfig> m_configs = new Dictionary<int, ActivityInstanceConfig>();
    public Dictionary<int, ActivityInstanceConfig> configs
    {
        get { return m_configs; }
    }

    /// <summary>
    /// Builds one instance record from a row. The 80-field minimum equals the number of reads
    /// below: 10 scalar values, 3 monster, 3 dropItem, 2 win pairs and 30 wave pairs (10 + 3 + 3 +
    /// 4 + 60 = 80). Fields beyond the 80th are never read here, and a shorter row returns null.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        if (row.Length < 80)
            return null;
        // One RowHelper serves the whole row and Read is called once per field, so moving any line
        // below shifts every later field by one position.
        RowHelper rowHelper = new RowHelper(row);
        ActivityInstanceConfig config = new ActivityInstanceConfig();
        config.id = Utility.ToInt(rowHelper.Read());
        config.name = rowHelper.Read();
        config.desc = rowHelper.Read();
        config.difficult = Utility.ToInt(rowHelper.Read());
        config.chapter = Utility.ToInt(rowHelper.Read());
        config.prev = Utility.ToInt(rowHelper.Read());
        config.vitality = Utility.ToInt(rowHelper.Read());
        config.times = Utility.ToInt(rowHelper.Read());
        config.drop = Utility.ToInt(rowHelper.Read());
        config.monster_level = Utility.ToInt(rowHelper.Read());
        config.monster = new int[3];
        config.monster[0] = Utility.ToInt(rowHelper.Read());
        config.monster[1] = Utility.ToInt(rowHelper.Read());
        config.monster[2] = Utility.ToInt(rowHelper.Read());
        config.dropItem = new int[3];
        config.dropItem[0] = Utility.ToInt(rowHelper.Read());
        config.dropItem[1] = Utility.ToInt(rowHelper.Read());
        config.dropItem[2] = Utility.ToInt(rowHelper.Read());
        // Every win and wave element is created before any field is assigned, so the indexed
        // assignments below never touch a null element.
        config.win = new ActivityInstanceWinConfig[2];
        for (int i = 0; i < 2; i++)
        {
            config.win[i] = new ActivityInstanceWinConfig();
        }
        // Each win entry takes its param value before its condition value.
        config.win[0].param = Utility.ToInt(rowHelper.Read());
        config.win[0].condition = Utility.ToInt(rowHelper.Read());
        config.win[1].param = Utility.ToInt(rowHelper.Read());
        config.win[1].condition = Utility.ToInt(rowHelper.Read());
        config.wave = new ActivityInstanceWaveConfig[30];
        for (int i = 0; i < 30; i++)
        {
            config.wave[i] = new ActivityInstanceWaveConfig();
        }
        // Wave values come in time-then-id pairs, the reverse of the field declaration order. The
        // k-th pair is the (21 + 2k)-th and (22 + 2k)-th value read, so wave[29] uses the 79th and
        // 80th.
        config.wave[0].time = Utility.ToInt(rowHelper.Read());
        config.wave[0].id = Utility.ToInt(rowHelper.Read());
        config.wave[1].time = Utility.ToInt(rowHelper.Read());
        config.wave[1].id = Utility.ToInt(rowHelper.Read());
        config.wave[2].time = Utility.ToInt(rowHelper.Read());
        config.wave[2].id = Utility.ToInt(rowHelper.Read());
        config.wave[3].time = Utility.ToInt(rowHelper.Read());
        config.wave[3].id = Utility.ToInt(rowHelper.Read());
        config.wave[4].time = Utility.ToInt(rowHelper.Read());
        config.wave[4].id = Utility.ToInt(rowHelper.Read());
        config.wave[5].time = Utility.ToInt(rowHelper.Read());
        config.wave[5].id = Utility.ToInt(rowHelper.Read());
        config.wave[6].time = Utility.ToInt(rowHelper.Read());
        config.wave[6].id = Utility.ToInt(rowHelper.Read());
        config.wave[7].time = Utility.ToInt(rowHelper.Read());
        config.wave[7].id = Utility.ToInt(rowHelper.Read());
        config.wave[8].time = Utility.ToInt(rowHelper.Read());
        config.wave[8].id = Utility.ToInt(rowHelper.Read());
        config.wave[9].time = Utility.ToInt(rowHelper.Read());
        config.wave[9].id = Utility.ToInt(rowHelper.Read());
        config.wave[10].time = Utility.ToInt(rowHelper.Read());
        config.wave[10].id = Utility.ToInt(rowHelper.Read());
        config.wave[11].time = Utility.ToInt(rowHelper.Read());
        config.wave[11].id = Utility.ToInt(rowHelper.Read());
        config.wave[12].time = Utility.ToInt(rowHelper.Read());
        config.wave[12].id = Utility.ToInt(rowHelper.Read());
        config.wave[13].time = Utility.ToInt(rowHelper.Read());
        config.wave[13].id = Utility.ToInt(rowHelper.Read());
        config.wave[14].time = Utility.ToInt(rowHelper.Read());
        config.wave[14].id = Utility.ToInt(rowHelper.Read());
        config.wave[15].time = Utility.ToInt(rowHelper.Read());
        config.wave[15].id = Utility.ToInt(rowHelper.Read());
        config.wave[16].time = Utility.ToInt(rowHelper.Read());
        config.wave[16].id = Utility.ToInt(rowHelper.Read());
        config.wave[17].time = Utility.ToInt(rowHelper.Read());
        config.wave[17].id = Utility.ToInt(rowHelper.Read());
        config.wave[18].time = Utility.ToInt(rowHelper.Read());
        config.wave[18].id = Utility.ToInt(rowHelper.Read());
        config.wave[19].time = Utility.ToInt(rowHelper.Read());
        config.wave[19].id = Utility.ToInt(rowHelper.Read());
        config.wave[20].time = Utility.ToInt(rowHelper.Read());
        config.wave[20].id = Utility.ToInt(rowHelper.Read());
        config.wave[21].time = Utility.ToInt(rowHelper.Read());
        config.wave[21].id = Utility.ToInt(rowHelper.Read());
        config.wave[22].time = Utility.ToInt(rowHelper.Read());
        config.wave[22].id = Utility.ToInt(rowHelper.Read());
        config.wave[23].time = Utility.ToInt(rowHelper.Read());
        config.wave[23].id = Utility.ToInt(rowHelper.Read());
        config.wave[24].time = Utility.ToInt(rowHelper.Read());
        config.wave[24].id = Utility.ToInt(rowHelper.Read());
        config.wave[25].time = Utility.ToInt(rowHelper.Read());
        config.wave[25].id = Utility.ToInt(rowHelper.Read());
        config.wave[26].time = Utility.ToInt(rowHelper.Read());
        config.wave[26].id = Utility.ToInt(rowHelper.Read());
        config.wave[27].time = Utility.ToInt(rowHelper.Read());
        config.wave[27].id = Utility.ToInt(rowHelper.Read());
        config.wave[28].time = Utility.ToInt(rowHelper.Read());
        config.wave[28].id = Utility.ToInt(rowHelper.Read());
        config.wave[29].time = Utility.ToInt(rowHelper.Read());
        config.wave[29].id = Utility.ToInt(rowHelper.Read());
        return config;
    }

    /// <summary>
    /// Reads the instance file and adds each accepted row. The second LoadText argument is 3 here
    /// and 1 in the other tables. Dictionary.Add throws ArgumentException on a repeated id, and
    /// because the map is never cleared, a second Load call throws as soon as it reaches an id
    /// already stored.
    /// </summary>
    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Activity_instance.txt", 3);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; ++i)
        {
            string[] row = reader.GetRow(i);
            // The as cast only narrows the object return type; a null here means the row had fewer
            // than 80 fields.
            ActivityInstanceConfig config = ConfigProcess(row) as ActivityInstanceConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

}
/// <summary>
/// Two-value record; the row supplies id before num, the opposite of the field order.
/// </summary>
public class ActivityMcardConfig
{
    public int num;
    public int id;
}
public class ActivityMcardConfigTable
{
    private Dictionary<int, ActivityMcardConfig> m_configs = new Dictionary<int, ActivityMcardConfig>();
    public Dictionary<int, ActivityMcardConfig> configs
    {
        get { return m_configs; }
    }

    /// <summary>
    /// Both values are required. id is read first and becomes the dictionary key in Load.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        if (row.Length < 2)
            return null;
        RowHelper rowHelper = new RowHelper(row);
        ActivityMcardConfig config = new ActivityMcardConfig();
        config.id = Utility.ToInt(rowHelper.Read());
        config.num = Utility.ToInt(rowHelper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Activity_mcard.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; ++i)
        {
            string[] row = reader.GetRow(i);
            ActivityMcardConfig config = ConfigProcess(row) as ActivityMcardConfig;
            if (config == null)
                continue;
            configs.Add(config.id, config);
        }
    }

}
/// <summary>
/// One reward slot of a day; num is read before id for each slot.
/// </summary>
public class ActivitySevendayItemConfig
{
    public int num;
    public int id;
}
/// <summary>
/// Keyed by day rather than id; each day owns exactly five item slots.
/// </summary>
public class ActivitySevendayConfig
{
    public int day;
    public ActivitySevendayItemConfig[] item;
}
public class ActivitySevendayConfigTable
{
    private Dictionary<int, ActivitySevendayConfig> m_configs = new Dictionary<int, ActivitySevendayConfig>();
    public Dictionary<int, ActivitySevendayConfig> configs
    {
        get { return m_configs; }
    }

    /// <summary>
    /// Needs 11 fields: the day value plus five num/id pairs (1 + 5 × 2 = 11). Each pair is read
    /// num first, then id, so the file must put the quantity before the item id.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        if (row.Length < 11)
            return null;
        RowHelper rowHelper = new RowHelper(row);
        ActivitySevendayConfig config = new ActivitySevendayConfig();
        config.day = Utility.ToInt(rowHelper.Read());
        config.item = new ActivitySevendayItemConfig[5];
        for (int i = 0; i < 5; i++)
        {
            config.item[i] = new ActivitySevendayItemConfig();
        }
        config.item[0].num = Utility.ToInt(rowHelper.Read());
        config.item[0].id = Utility.ToInt(rowHelper.Read());
        config.item[1].num = Utility.ToInt(rowHelper.Read());
        config.item[1].id = Utility.ToInt(rowHelper.Read());
        config.item[2].num = Utility.ToInt(rowHelper.Read());
        config.item[2].id = Utility.ToInt(rowHelper.Read());
        config.item[3].num = Utility.ToInt(rowHelper.Read());
        config.item[3].id = Utility.ToInt(rowHelper.Read());
        config.item[4].num = Utility.ToInt(rowHelper.Read());
        config.item[4].id = Utility.ToInt(rowHelper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Activity_sevenday.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; ++i)
        {
            string[] row = reader.GetRow(i);
            ActivitySevendayConfig config = ConfigProcess(row) as ActivitySevendayConfig;
            if (config == null)
                continue;
            // Uses day as the key, so two rows for the same day make Add throw, and rows already
            // added stay in the map.
            configs.Add(config.day, config);
        }
    }

}
/// <summary>
/// start_time and stop_time stay raw strings; nothing in this code converts them to times.
/// </summary>
public class ActivityShopConfig
{
    public int weight;
    public int id;
    public int priceid;
    public int buytimes;
    public string head;
    public string desc;
    public int itemid;
    public int itemnum;
    public int pricenum;
    public int daily;
    public string stop_time;
    public string name;
    public string start_time;
}
public class ActivityShopConfigTable
{
    private Dictionary<int, ActivityShopConfig> m_configs = new Dictionary<int, ActivityShopConfig>();
    public Dictionary<int, ActivityShopConfig> configs
    {
        get { return m_configs; }
    }

    /// <summary>
    /// Thirteen fields, one per Read below, in this order: id, weight, name, desc, head, itemid,
    /// itemnum, priceid, pricenum, start_time, stop_time, daily, buytimes. The five string fields
    /// are stored exactly as read, without conversion.
    /// </summary>
    public object ConfigProcess(string[] row)
    {
        if (row.Length < 13)
            return null;
        RowHelper rowHelper = new RowHelper(row);
        ActivityShopConfig config = new ActivityShopConfig();
        config.id = Utility.ToInt(rowHelper.Read());
        config.weight = Utility.ToInt(rowHelper.Read());
        config.name = rowHelper.Read();
        config.desc = rowHelper.Read();
        config.head = rowHelper.Read();
        config.itemid = Utility.ToInt(rowHelper.Read());
        config.itemnum = Utility.ToInt(rowHelper.Read());
        config.priceid = Utility.ToInt(rowHelper.Read());
        config.pricenum = Utility.ToInt(rowHelper.Read());
        config.start_time = rowHelper.Read();
        config.stop_time = rowHelper.Read();
        config.daily = Utility.ToInt(rowHelper.Read());
        config.buytimes = Utility.ToInt(rowHelper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Activity_shop.txt", 1);
        int count = reader.GetRowCount();
        for (int i = 0; i < count; ++i)
        {
            string[] row = reader.GetRow(i);
            ActivityShopConfig config = ConfigProcess(row) as ActivityShopConfig;
            if (config == null)
                continue;
            // Shop rows are keyed by id; a duplicate id stops Load with an exception, and the rows
            // added before it remain in the map.
            configs.Add(config.id, config);
        }
    }

}
/// <summary>
/// Plain record of four public fields with no parsing logic of its own.
/// </summary>
public class AuguryAuguryConfig
{
    public string icon;
    public int money;
    public int stage;
    public string name;
}
