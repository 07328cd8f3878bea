/*
 * Loads the buff table into a dictionary keyed by buff id. ConfigProcess maps seven columns of a
 * CVSReader row onto a DwarfBuffsConfig, and Load adds each non-null result to the dictionary
 * exposed by configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class DwarfBuffsConfig
{
    public string desc;
    public float value;
    public int id;
    public int type;
    public int single;
    public string name;
    public string head;
}

public class DwarfBuffsConfigTable
{
    private Dictionary<int, DwarfBuffsConfig> m_configs = new Dictionary<int, DwarfBuffsConfig>();

    public DwarfBuffsConfigTable()
    {
    }

    public Dictionary<int, DwarfBuffsConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Seven columns are read below, so any shorter row yields null and is skipped.
        if (row.Length < 7)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        DwarfBuffsConfig config = new DwarfBuffsConfig();
        // File column order is id, value, type, name, desc, single, head. It does not follow the
        // field order of the class, and each Read takes the next column.
        config.id = Utility.ToInt(helper.Read());
        // value is the only float column. The others are int or raw strings.
        config.value = Utility.ToFloat(helper.Read());
        config.type = Utility.ToInt(helper.Read());
        config.name = helper.Read();
        config.desc = helper.Read();
        config.single = Utility.ToInt(helper.Read());
        config.head = helper.Read();
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Dwarf_buffs.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            DwarfBuffsConfig item = ConfigProcess(row) as DwarfBuffsConfig;
            if (item == null)
                continue;
            // A duplicate id makes Dictionary.Add throw.
            this.configs.Add(item.id, item);
        }
    }
}
