/*
 * Loads achievement definitions from Config/Mission_achievement.txt into a dictionary keyed by id.
 * ConfigProcess maps one row to a MissionAchievementConfig: four leading values, then one
 * condition built from the last three values. Load skips rows that ConfigProcess rejects.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionAchievementConfigTable
{
	private Dictionary<int, MissionAchievementConfig> m_configs = new Dictionary<int,MissionAchievementConfig>();
	public MissionAchievementConfigTable() {}
	public Dictionary<int, MissionAchievementConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The guard matches the seven Read calls: id, name, desc and awarddesc, then the
		// condition's id, num and param.
		if (row.Length < 7)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		MissionAchievementConfig config = new MissionAchievementConfig();
        config.id = (int)Utility.ToInt(reader.Read()); 
        config.name = reader.Read();
        config.desc = reader.Read();
        config.awarddesc = reader.Read();
        config.condition = new MissionAchievementConditionConfig[1];
		// The loop gives every slot of the one-element condition array an instance before its
		// fields are assigned below.
		for (int i = 0; i < 1; ++i)
		{
			config.condition[i] = new MissionAchievementConditionConfig();
		}

        config.condition[0].id = (int)Utility.ToInt(reader.Read()); 
        config.condition[0].num = (int)Utility.ToInt(reader.Read()); 
        config.condition[0].param = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		// This table and the daily mission table pass 3 here, where the other tables pass 1.
		reader.LoadText("Config/Mission_achievement.txt", 3);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MissionAchievementConfig config = ConfigProcess(row) as MissionAchievementConfig;
			if (config == null)
				continue;
			// Add throws if an id repeats, and the rows added before it stay in the dictionary.
			configs.Add(config.id, config);
		}
	}
}
