/*
 * Loads per-id limit values from Config/Ore_npc.txt into a dictionary keyed by id. Both values in
 * each row are parsed as ints.
 */
using System.Collections.Generic;
using UnityEngine;

public class OreNpcConfigTable
{
	private Dictionary<int, OreNpcConfig> m_configs = new Dictionary<int,OreNpcConfig>();
	public OreNpcConfigTable() {}
	public Dictionary<int, OreNpcConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Two values are read, so shorter rows return null.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// id takes the first value and limit the second.
		return new OreNpcConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			limit = (int)Utility.ToInt(reader.Read()), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Ore_npc.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			OreNpcConfig config = ConfigProcess(row) as OreNpcConfig;
			if (config == null)
				continue;
			// Add throws if an id appears twice.
			configs.Add(config.id, config);
		}
	}
}
