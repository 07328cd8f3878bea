/*
 * Loads score-range award rows from Config/Pvp_integralaward.txt into a dictionary keyed by idx.
 * ConfigProcess reads idx, start, stop and desc, then three reward items, each as a num followed
 * by an id. Load skips rows that are too short.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpIntegralawardConfigTable
{
	private Dictionary<int, PvpIntegralawardConfig> m_configs = new Dictionary<int,PvpIntegralawardConfig>();
	public PvpIntegralawardConfigTable() {}
	public Dictionary<int, PvpIntegralawardConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The minimum of 10 is 4 leading values plus three items of 2 values each.
		if (row.Length < 10)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		PvpIntegralawardConfig config = new PvpIntegralawardConfig();
        config.idx = (int)Utility.ToInt(reader.Read()); 
        // start and stop are stored as read; nothing here checks that start is not above stop.
        config.start = (int)Utility.ToInt(reader.Read()); 
        config.stop = (int)Utility.ToInt(reader.Read()); 
        config.desc = reader.Read();
        // The item array is fixed at three slots, and each slot is given an instance before its
        // fields are set.
        config.item = new PvpIntegralawardItemConfig[3];
		for (int i = 0; i < 3; ++i)
		{
			config.item[i] = new PvpIntegralawardItemConfig();
		}

        // For every item, num is read before id, so each pair of columns lists the count first.
        config.item[0].num = (int)Utility.ToInt(reader.Read()); 
        config.item[0].id = (int)Utility.ToInt(reader.Read()); 
        config.item[1].num = (int)Utility.ToInt(reader.Read()); 
        config.item[1].id = (int)Utility.ToInt(reader.Read()); 
        config.item[2].num = (int)Utility.ToInt(reader.Read()); 
        config.item[2].id = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Pvp_integralaward.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			PvpIntegralawardConfig config = ConfigProcess(row) as PvpIntegralawardConfig;
			if (config == null)
				continue;
			// Add throws if idx repeats.
			configs.Add(config.idx, config);
		}
	}
}
