/*
 * Loads mission definitions from Config/Mission_mission.txt into a dictionary keyed by id.
 * ConfigProcess reads eleven scalar values, then two award entries, then one condition, taking
 * every value from the same RowHelper in sequence. Rows that fail the length guard come back as
 * null, and Load skips them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionMissionConfigTable
{
	private Dictionary<int, MissionMissionConfig> m_configs = new Dictionary<int,MissionMissionConfig>();
	public MissionMissionConfigTable() {}
	public Dictionary<int, MissionMissionConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// The minimum of 18 is 11 scalar values, plus 4 for the two award pairs, plus 3 for the
		// condition.
		if (row.Length < 18)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		MissionMissionConfig config = new MissionMissionConfig();
        config.id = (int)Utility.ToInt(reader.Read()); 
        config.name = reader.Read();
        config.desc = reader.Read();
        config.level = (int)Utility.ToInt(reader.Read()); 
        config.icon = reader.Read();
        config.mtype = (int)Utility.ToInt(reader.Read()); 
        config.missiontype = (int)Utility.ToInt(reader.Read()); 
        config.progress = (int)Utility.ToInt(reader.Read()); 
        config.prev = (int)Utility.ToInt(reader.Read()); 
        config.awardid = (int)Utility.ToInt(reader.Read()); 
        config.awardcoe = (int)Utility.ToInt(reader.Read()); 
        // The award array is fixed at two slots, and each slot is given an instance before its
        // fields are set.
        config.award = new MissionMissionAwardConfig[2];
		for (int i = 0; i < 2; ++i)
		{
			config.award[i] = new MissionMissionAwardConfig();
		}

        // Within each award pair, num is read before id, so the file lists the count column ahead
        // of the id column.
        config.award[0].num = (int)Utility.ToInt(reader.Read()); 
        config.award[0].id = (int)Utility.ToInt(reader.Read()); 
        config.award[1].num = (int)Utility.ToInt(reader.Read()); 
        config.award[1].id = (int)Utility.ToInt(reader.Read()); 
        // The condition reads id, num and param from the last three of the 18 values.
        config.condition = new MissionMissionConditionConfig[1];
		for (int i = 0; i < 1; ++i)
		{
			config.condition[i] = new MissionMissionConditionConfig();
		}

        config.condition[0].id = (int)Utility.ToInt(reader.Read()); 
        config.condition[0].num = (int)Utility.ToInt(reader.Read()); 
        config.condition[0].param = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Mission_mission.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MissionMissionConfig config = ConfigProcess(row) as MissionMissionConfig;
			if (config == null)
				continue;
			// Add throws on a duplicate id and stops the load partway through.
			configs.Add(config.id, config);
		}
	}
}
