/*
 * Loads rank rewards from Config/Pvp_luck.txt into a dictionary keyed by rank, each holding one
 * itemid and itemnum.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpLuckConfigTable
{
	private Dictionary<int, PvpLuckConfig> m_configs = new Dictionary<int,PvpLuckConfig>();
	public PvpLuckConfigTable() {}
	public Dictionary<int, PvpLuckConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Three values are read; shorter rows give null.
		if (row.Length < 3)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// rank comes first, then itemid, then itemnum, matching the column order.
		return new PvpLuckConfig {
		rank = (int)Utility.ToInt(reader.Read()), 
			itemid = (int)Utility.ToInt(reader.Read()), 
			itemnum = (int)Utility.ToInt(reader.Read()), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Pvp_luck.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			PvpLuckConfig config = ConfigProcess(row) as PvpLuckConfig;
			if (config == null)
				continue;
			// Entries are keyed by rank, and a repeated rank makes Add throw.
			configs.Add(config.rank, config);
		}
	}
}
