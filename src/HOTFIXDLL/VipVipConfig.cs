/*
 * Loads VIP level definitions from Config/Vip_vip.txt into a dictionary keyed by level. Load
 * passes each CVSReader row to ConfigProcess. ConfigProcess reads nine scalar columns followed by
 * six daily-bonus and seven level-bonus pairs of num and id. Rows shorter than the full layout are
 * skipped.
 */
using System.Collections.Generic;


public class VipVipDailybonusConfig
{
    public int num;
    public int id;
}
public class VipVipLevelbonusConfig
{
    public int num;
    public int id;
}
/// <summary>
/// Fields are declared in a different order from the one ConfigProcess reads them in; the column
/// order is set by ConfigProcess, not by this class.
/// </summary>
public class VipVipConfig
{
    public int level;
    public string icon;
    public int market;
    public int point;
    public string desc;
    public int dwarf;
    public VipVipDailybonusConfig[] dailybonus;
    public VipVipLevelbonusConfig[] levelbonus;
    public string describe;
    public int islet;
    public string level_desc;
}
public class VipVipConfigTable
{
    private Dictionary<int, VipVipConfig> m_configs = new Dictionary<int, VipVipConfig>();
    public Dictionary<int, VipVipConfig> configs { get { return m_configs; } }
    public object ConfigProcess(string[] row)
    {

        // A full row has 35 columns: 9 scalars + 6 × 2 daily-bonus + 7 × 2 level-bonus (9 + 12 +
        // 14). A shorter row returns null.
        if (row.Length < 35)
        {
            return null;
        }
        RowHelper rh = new RowHelper(row);
        var c = new VipVipConfig();
        // Column order is level, point, desc, describe, icon, level_desc, islet, dwarf, market, so
        // the first bonus pair starts at column 9 (zero-based).
        c.level = Utility.ToInt(rh.Read());
        c.point = Utility.ToInt(rh.Read());
        c.desc = rh.Read();
        c.describe = rh.Read();
        c.icon = rh.Read();
        c.level_desc = rh.Read();
        c.islet = Utility.ToInt(rh.Read());
        c.dwarf = Utility.ToInt(rh.Read());
        c.market = Utility.ToInt(rh.Read());
        c.dailybonus = new VipVipDailybonusConfig[6];
        for (int i = 0; i < 6; ++i) {
            c.dailybonus[i] = new VipVipDailybonusConfig();
        }
        c.dailybonus[0].num = Utility.ToInt(rh.Read());
        c.dailybonus[0].id = Utility.ToInt(rh.Read());
        c.dailybonus[1].num = Utility.ToInt(rh.Read());
        c.dailybonus[1].id = Utility.ToInt(rh.Read());
        c.dailybonus[2].num = Utility.ToInt(rh.Read());
        c.dailybonus[2].id = Utility.ToInt(rh.Read());
        c.dailybonus[3].num = Utility.ToInt(rh.Read());
        c.dailybonus[3].id = Utility.ToInt(rh.Read());
        c.dailybonus[4].num = Utility.ToInt(rh.Read());
        c.dailybonus[4].id = Utility.ToInt(rh.Read());
        c.dailybonus[5].num = Utility.ToInt(rh.Read());
        c.dailybonus[5].id = Utility.ToInt(rh.Read());
        // Level-bonus pairs follow straight after the six daily pairs, occupying columns 21 to 34,
        // with num before id in each pair.
        c.levelbonus = new VipVipLevelbonusConfig[7];
        for (int i = 0; i < 7; ++i) {
            c.levelbonus[i] = new VipVipLevelbonusConfig();
        }
        c.levelbonus[0].num = Utility.ToInt(rh.Read());
        c.levelbonus[0].id = Utility.ToInt(rh.Read());
        c.levelbonus[1].num = Utility.ToInt(rh.Read());
        c.levelbonus[1].id = Utility.ToInt(rh.Read());
        c.levelbonus[2].num = Utility.ToInt(rh.Read());
        c.levelbonus[2].id = Utility.ToInt(rh.Read());
        c.levelbonus[3].num = Utility.ToInt(rh.Read());
        c.levelbonus[3].id = Utility.ToInt(rh.Read());
        c.levelbonus[4].num = Utility.ToInt(rh.Read());
        c.levelbonus[4].id = Utility.ToInt(rh.Read());
        c.levelbonus[5].num = Utility.ToInt(rh.Read());
        c.levelbonus[5].id = Utility.ToInt(rh.Read());
        c.levelbonus[6].num = Utility.ToInt(rh.Read());
        c.levelbonus[6].id = Utility.ToInt(rh.Read());
        return c;
    }

    public void Load()
    {
        CVSReader reader = new CVSReader();
        reader.LoadText("Config/Vip_vip.txt", 1);
        int totoalRows = reader.GetRowCount();
        for (int i = 0; i < totoalRows; ++i)
        {
            string[] row = reader.GetRow(i);
            VipVipConfig c = ConfigProcess(row) as VipVipConfig;
            if (c == null)
                continue;
            // Dictionary.Add throws on a repeated level, so duplicate levels abort the load.
            configs.Add(c.level, c);
        }
    }
}
