/*
 * Turns one string row into a PvpRankawardConfig: ConfigProcess reads the cells in a fixed order
 * and returns the record, or null for a short row, without adding it to m_configs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpRankawardConfigTable
{
	private Dictionary<int, PvpRankawardConfig> m_configs = new Dictionary<int,PvpRankawardConfig>();
	public PvpRankawardConfigTable() {}
	public Dictionary<int, PvpRankawardConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Ten cells are needed: idx, start, stop, desc and three num/id pairs; any extra cells are
		// ignored.
		if (row.Length < 10)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		PvpRankawardConfig config = new PvpRankawardConfig();
        config.idx = (int)Utility.ToInt(reader.Read()); 
        config.start = (int)Utility.ToInt(reader.Read()); 
        config.stop = (int)Utility.ToInt(reader.Read()); 
        config.desc = reader.Read();
        // There are always exactly three items, each created before filling; the fifth and sixth
        // cells become item[0].num and item[0].id.
        config.item = new PvpRankawardItemConfig[3];
		for (int i = 0; i < 3; ++i)
		{
			config.item[i] = new PvpRankawardItemConfig();
		}

        config.item[0].num = (int)Utility.ToInt(reader.Read()); 
        config.item[0].id = (int)Utility.ToInt(reader.Read()); 
        config.item[1].num = (int)Utility.ToInt(reader.Read()); 
        config.item[1].id = (int)Utility.ToInt(reader.Read()); 
        config.item[2].num = (int)Utility.ToInt(reader.Read()); 
        config.item[2].id = (int)Utility.ToInt(reader.Read()); 
        return config;
    }
}
