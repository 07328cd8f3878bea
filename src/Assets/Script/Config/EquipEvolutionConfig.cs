/*
 * Loads the evolution table into a dictionary keyed by ext. Each CVSReader row becomes an
 * EquipEvolutionConfig with four int columns and one float ratio, and Load adds each parsed row to
 * the dictionary returned by configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolutionConfig
{
    public int same;
    public int ext;
    public int stone;
    public int money;
    public float ratio;
}

public class EquipEvolutionConfigTable
{
    private Dictionary<int, EquipEvolutionConfig> m_configs = new Dictionary<int, EquipEvolutionConfig>();

    public EquipEvolutionConfigTable()
    {
    }

    public Dictionary<int, EquipEvolutionConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Five columns are read, so shorter rows return null and are skipped.
        if (row.Length < 5)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EquipEvolutionConfig config = new EquipEvolutionConfig();
        // Column order is ext, money, stone, same, ratio, which differs from the field declaration
        // order.
        config.ext = Utility.ToInt(helper.Read());
        config.money = Utility.ToInt(helper.Read());
        config.stone = Utility.ToInt(helper.Read());
        config.same = Utility.ToInt(helper.Read());
        config.ratio = Utility.ToFloat(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Equip_evolution.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EquipEvolutionConfig item = ConfigProcess(row) as EquipEvolutionConfig;
            if (item == null)
                continue;
            // The key is ext, not an id column, so ext values must be unique or Dictionary.Add
            // throws.
            this.configs.Add(item.ext, item);
        }
    }
}
