/*
 * Loads the drop table into a dictionary keyed by drop id, with each entry holding a fixed set of
 * 20 sub-entries. ConfigProcess reads three header columns and then 20 item groups from one row.
 * The first ten groups have three columns, and the last ten have a fourth, name column. Load feeds
 * every CVSReader row through ConfigProcess, skips rows that come back null, and adds the rest to
 * the dictionary exposed by configs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One slot of a drop entry. name is read only for slots 10 to 19 and stays null in slots 0 to 9.
/// </summary>
public class DropDropItemConfig
{
    public string name;
    public int id;
    public int num;
    public int rate;
}

public class DropDropConfig
{
    public int unique;
    /// <summary>
    /// Always 20 elements after ConfigProcess, each non-null even when its columns are zero or
    /// empty.
    /// </summary>
    public DropDropItemConfig[] item;
    public int id;
    public int rate;
}

public class DropDropConfigTable
{
    private Dictionary<int, DropDropConfig> m_configs = new Dictionary<int, DropDropConfig>();

    public DropDropConfigTable()
    {
    }

    public Dictionary<int, DropDropConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // 73 is the exact column count consumed below: 3 header columns, plus 10 groups of 3
        // (rate, num, id), plus 10 groups of 4 (rate, num, name, id), which is 3 + 30 + 40 = 73.
        // Any shorter row is dropped.
        if (row.Length < 73)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        DropDropConfig config = new DropDropConfig();
        // Column order in the file is id, rate, unique, which differs from the field order in
        // DropDropConfig. The Read calls consume columns in this order, so reordering these lines
        // shifts every later field.
        config.id = Utility.ToInt(helper.Read());
        config.rate = Utility.ToInt(helper.Read());
        config.unique = Utility.ToInt(helper.Read());
        // All 20 slots are created before any are filled, so the indexed assignments below never
        // hit a null element.
        config.item = new DropDropItemConfig[20];
        for (int i = 0; i < 20; i++)
        {
            config.item[i] = new DropDropItemConfig();
        }
        // Each group is read as rate, num, id. For example, slot 0 takes columns 3, 4 and 5, and
        // slot 9 ends at column 32.
        config.item[0].rate = Utility.ToInt(helper.Read());
        config.item[0].num = Utility.ToInt(helper.Read());
        config.item[0].id = Utility.ToInt(helper.Read());
        config.item[1].rate = Utility.ToInt(helper.Read());
        config.item[1].num = Utility.ToInt(helper.Read());
        config.item[1].id = Utility.ToInt(helper.Read());
        config.item[2].rate = Utility.ToInt(helper.Read());
        config.item[2].num = Utility.ToInt(helper.Read());
        config.item[2].id = Utility.ToInt(helper.Read());
        config.item[3].rate = Utility.ToInt(helper.Read());
        config.item[3].num = Utility.ToInt(helper.Read());
        config.item[3].id = Utility.ToInt(helper.Read());
        config.item[4].rate = Utility.ToInt(helper.Read());
        config.item[4].num = Utility.ToInt(helper.Read());
        config.item[4].id = Utility.ToInt(helper.Read());
        config.item[5].rate = Utility.ToInt(helper.Read());
        config.item[5].num = Utility.ToInt(helper.Read());
        config.item[5].id = Utility.ToInt(helper.Read());
        config.item[6].rate = Utility.ToInt(helper.Read());
        config.item[6].num = Utility.ToInt(helper.Read());
        config.item[6].id = Utility.ToInt(helper.Read());
        config.item[7].rate = Utility.ToInt(helper.Read());
        config.item[7].num = Utility.ToInt(helper.Read());
        config.item[7].id = Utility.ToInt(helper.Read());
        config.item[8].rate = Utility.ToInt(helper.Read());
        config.item[8].num = Utility.ToInt(helper.Read());
        config.item[8].id = Utility.ToInt(helper.Read());
        config.item[9].rate = Utility.ToInt(helper.Read());
        config.item[9].num = Utility.ToInt(helper.Read());
        config.item[9].id = Utility.ToInt(helper.Read());
        // From slot 10 on, a name column sits between num and id. Slot 10 therefore takes columns
        // 33 to 36, and slot 19 ends on the final column, 72.
        config.item[10].rate = Utility.ToInt(helper.Read());
        config.item[10].num = Utility.ToInt(helper.Read());
        config.item[10].name = helper.Read();
        config.item[10].id = Utility.ToInt(helper.Read());
        config.item[11].rate = Utility.ToInt(helper.Read());
        config.item[11].num = Utility.ToInt(helper.Read());
        config.item[11].name = helper.Read();
        config.item[11].id = Utility.ToInt(helper.Read());
        config.item[12].rate = Utility.ToInt(helper.Read());
        config.item[12].num = Utility.ToInt(helper.Read());
        config.item[12].name = helper.Read();
        config.item[12].id = Utility.ToInt(helper.Read());
        config.item[13].rate = Utility.ToInt(helper.Read());
        config.item[13].num = Utility.ToInt(helper.Read());
        config.item[13].name = helper.Read();
        config.item[13].id = Utility.ToInt(helper.Read());
        config.item[14].rate = Utility.ToInt(helper.Read());
        config.item[14].num = Utility.ToInt(helper.Read());
        config.item[14].name = helper.Read();
        config.item[14].id = Utility.ToInt(helper.Read());
        config.item[15].rate = Utility.ToInt(helper.Read());
        config.item[15].num = Utility.ToInt(helper.Read());
        config.item[15].name = helper.Read();
        config.item[15].id = Utility.ToInt(helper.Read());
        config.item[16].rate = Utility.ToInt(helper.Read());
        config.item[16].num = Utility.ToInt(helper.Read());
        config.item[16].name = helper.Read();
        config.item[16].id = Utility.ToInt(helper.Read());
        config.item[17].rate = Utility.ToInt(helper.Read());
        config.item[17].num = Utility.ToInt(helper.Read());
        config.item[17].name = helper.Read();
        config.item[17].id = Utility.ToInt(helper.Read());
        config.item[18].rate = Utility.ToInt(helper.Read());
        config.item[18].num = Utility.ToInt(helper.Read());
        config.item[18].name = helper.Read();
        config.item[18].id = Utility.ToInt(helper.Read());
        config.item[19].rate = Utility.ToInt(helper.Read());
        config.item[19].num = Utility.ToInt(helper.Read());
        config.item[19].name = helper.Read();
        config.item[19].id = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Drop_drop.txt", 3);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            DropDropConfig item = ConfigProcess(row) as DropDropConfig;
            if (item == null)
                continue;
            // Entries are added, never replaced, so a drop id that repeats in the file makes
            // Dictionary.Add throw.
            this.configs.Add(item.id, item);
        }
    }
}
