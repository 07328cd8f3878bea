/*
 * Loads the equipment position table, which maps each position to a level and an icon string.
 * ConfigProcess parses one row, and Load adds each parsed row to the dictionary returned by
 * configs, keyed by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipPositionConfig
{
    public int level;
    public int position;
    public string icon;
}

public class EquipPositionConfigTable
{
    private Dictionary<int, EquipPositionConfig> m_configs = new Dictionary<int, EquipPositionConfig>();

    public EquipPositionConfigTable()
    {
    }

    public Dictionary<int, EquipPositionConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Three columns are read; a shorter row yields null.
        if (row.Length < 3)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EquipPositionConfig config = new EquipPositionConfig();
        // The first column is position, which also serves as the dictionary key.
        config.position = Utility.ToInt(helper.Read());
        config.level = Utility.ToInt(helper.Read());
        config.icon = helper.Read();
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Equip_position.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EquipPositionConfig item = ConfigProcess(row) as EquipPositionConfig;
            if (item == null)
                continue;
            // Each position may appear once, or Dictionary.Add throws.
            this.configs.Add(item.position, item);
        }
    }
}
