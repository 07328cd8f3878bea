/*
 * Loads the floor table, which maps each floor number to a box number. ConfigProcess parses two
 * columns per row, and Load adds each parsed row to the dictionary exposed by configs, keyed by
 * floor.
 */
using UnityEngine;
using System.Collections.Generic;

public class DwarfFloorConfig
{
    public int floor;
    public int box;
}

public class DwarfFloorConfigTable
{
    private Dictionary<int, DwarfFloorConfig> m_configs = new Dictionary<int, DwarfFloorConfig>();

    public DwarfFloorConfigTable()
    {
    }

    public Dictionary<int, DwarfFloorConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Both columns are required; a shorter row is skipped by Load.
        if (row.Length < 2)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        DwarfFloorConfig config = new DwarfFloorConfig();
        config.floor = Utility.ToInt(helper.Read());
        config.box = Utility.ToInt(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Dwarf_floor.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            DwarfFloorConfig item = ConfigProcess(row) as DwarfFloorConfig;
            if (item == null)
                continue;
            // The key is floor, so every floor number may appear only once, or Dictionary.Add
            // throws.
            this.configs.Add(item.floor, item);
        }
    }
}
