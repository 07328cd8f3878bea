/*
 * Loads monster illustration rows from Config/Monster_illustrate.txt into a dictionary keyed by
 * id. ConfigProcess parses only the id; the other four values are kept as the raw strings returned
 * by Read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterIllustrateConfigTable
{
	private Dictionary<int, MonsterIllustrateConfig> m_configs = new Dictionary<int,MonsterIllustrateConfig>();
	public MonsterIllustrateConfigTable() {}
	public Dictionary<int, MonsterIllustrateConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Five Read calls follow, matching this minimum.
		if (row.Length < 5)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// actscope, acttype, defense and speed are not converted, so they keep whatever text the
		// row holds.
		return new MonsterIllustrateConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			actscope = reader.Read(), 
			acttype = reader.Read(), 
			defense = reader.Read(), 
			speed = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Monster_illustrate.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MonsterIllustrateConfig config = ConfigProcess(row) as MonsterIllustrateConfig;
			if (config == null)
				continue;
			// Add throws on a duplicate id, ending Load early.
			configs.Add(config.id, config);
		}
	}
}
