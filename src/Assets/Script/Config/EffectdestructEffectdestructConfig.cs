/*
 * Loads a table that pairs an idx with an effect path and a float time. Load pulls rows from
 * CVSReader, ConfigProcess converts each row with three or more columns into an
 * EffectdestructEffectdestructConfig, and the results fill the dictionary behind configs, keyed by
 * idx.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectdestructEffectdestructConfig
{
    public string effectpath;
    public float time;
    public int idx;
}

public class EffectdestructEffectdestructConfigTable
{
    private Dictionary<int, EffectdestructEffectdestructConfig> m_configs = new Dictionary<int, EffectdestructEffectdestructConfig>();

    public EffectdestructEffectdestructConfigTable()
    {
    }

    public Dictionary<int, EffectdestructEffectdestructConfig> configs
    {
        get
        {
            return m_configs;
        }
    }

    public object ConfigProcess(string[] row)
    {
        // Three columns are read, in the order idx, effectpath, time; shorter rows are skipped.
        if (row.Length < 3)
        {
            return null;
        }
        RowHelper helper = new RowHelper(row);
        EffectdestructEffectdestructConfig config = new EffectdestructEffectdestructConfig();
        config.idx = Utility.ToInt(helper.Read());
        // effectpath is kept as the raw column text with no conversion.
        config.effectpath = helper.Read();
        config.time = Utility.ToFloat(helper.Read());
        return config;
    }

    public void Load()
    {
        CVSReader cvsReader = new CVSReader();
        cvsReader.LoadText("Config/Effectdestruct_effectdestruct.txt", 3);
		int count = cvsReader.GetRowCount();
        for (int i = 0; i < count; i++)
        {
            string[] row = cvsReader.GetRow(i);
            EffectdestructEffectdestructConfig item = ConfigProcess(row) as EffectdestructEffectdestructConfig;
            if (item == null)
                continue;
            // Each idx must be unique, since Dictionary.Add throws on a repeated key.
            this.configs.Add(item.idx, item);
        }
    }
}
