/*
 * Loads a two-column table that maps each quality value to a float ratio. ConfigProcess parses one
 * CVSReader row, and Load adds each parsed row to the dictionary exposed by configs, keyed by
 * quality.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipQualityratioConfig
{
    public int quality;
    public float ratio;
}

public class EquipQualityratioConfigTable
{
    private Dictionary<int, EquipQualityratioConfig> m_configs = new Dictionary<int, EquipQualityratioConfig>();

    public EquipQualityratioConfigTable()
    {
    }

    public Dictionary<int, EquipQualityratioConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Both columns are required; rows with fewer are skipped by Load.
        if (row.Length < 2)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EquipQualityratioConfig config = new EquipQualityratioConfig();
        config.quality = Utility.ToInt(helper.Read());
        // ratio is parsed as a float, while quality is parsed as an int.
        config.ratio = Utility.ToFloat(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Equip_qualityratio.txt", 1);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EquipQualityratioConfig item = ConfigProcess(row) as EquipQualityratioConfig;
            if (item == null)
                continue;
            // The key is quality, so each quality value must appear once in the file or
            // Dictionary.Add throws.
            this.configs.Add(item.quality, item);
        }
    }
}
