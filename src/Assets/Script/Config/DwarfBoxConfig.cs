/*
 * Loads a two-column table that maps each idx to an item number. ConfigProcess parses one
 * CVSReader row, and Load adds each parsed row to the dictionary returned by configs, keyed by
 * idx.
 */
using UnityEngine;
using System.Collections.Generic;

public class DwarfBoxConfig
{
    public int idx;
    public int item;
}

public class DwarfBoxConfigTable
{
    private Dictionary<int, DwarfBoxConfig> m_configs = new Dictionary<int, DwarfBoxConfig>();

    public DwarfBoxConfigTable()
    {
    }

    public Dictionary<int, DwarfBoxConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Only the first two columns are read; rows with fewer are skipped by Load.
        if (row.Length < 2)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        DwarfBoxConfig config = new DwarfBoxConfig();
        config.idx = Utility.ToInt(helper.Read());
        config.item = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Dwarf_box.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            DwarfBoxConfig item = ConfigProcess(row) as DwarfBoxConfig;
            if (item == null)
                continue;
            // Dictionary.Add throws if an idx repeats in the file or if Load is called a second
            // time on the same table.
            this.configs.Add(item.idx, item);
        }
    }
}
