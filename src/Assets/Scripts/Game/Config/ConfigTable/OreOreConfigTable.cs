/*
 * Loads ore rows from Config/Ore_ore.txt into a dictionary keyed by oretype. ConfigProcess mixes
 * parsers: oretype, level and time go through ToInt, while output and based go through ToFloat.
 */
using System.Collections.Generic;
using UnityEngine;

public class OreOreConfigTable
{
	private Dictionary<int, OreOreConfig> m_configs = new Dictionary<int,OreOreConfig>();
	public OreOreConfigTable() {}
	public Dictionary<int, OreOreConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Five values are read; a shorter row gives null.
		if (row.Length < 5)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// The initializer runs in written order: oretype, level, output, time, based.
		return new OreOreConfig {
		oretype = (int)Utility.ToInt(reader.Read()), 
			level = (int)Utility.ToInt(reader.Read()), 
			output = Utility.ToFloat(reader.Read()), 
			time = (int)Utility.ToInt(reader.Read()), 
			based = Utility.ToFloat(reader.Read()), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Ore_ore.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			OreOreConfig config = ConfigProcess(row) as OreOreConfig;
			if (config == null)
				continue;
			// The key is oretype alone, so two rows with the same oretype and different levels
			// would make Add throw.
			configs.Add(config.oretype, config);
		}
	}
}
