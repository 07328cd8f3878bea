/*
 * Loads daily mission rows from Config/Mission_daily.txt into a dictionary keyed by id.
 * ConfigProcess reads five leading values and then one condition made of a type and a num. Load
 * drops any row that ConfigProcess returns as null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDailyConfigTable
{
	private Dictionary<int, MissionDailyConfig> m_configs = new Dictionary<int,MissionDailyConfig>();
	public MissionDailyConfigTable() {}
	public Dictionary<int, MissionDailyConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Seven values are read: id, name, desc, prevmission and awarddesc, then the condition
		// type and num.
		if (row.Length < 7)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		MissionDailyConfig config = new MissionDailyConfig();
        config.id = (int)Utility.ToInt(reader.Read()); 
        config.name = reader.Read();
        config.desc = reader.Read();
        // prevmission sits between desc and awarddesc, so the file's columns must follow this
        // order.
        config.prevmission = (int)Utility.ToInt(reader.Read()); 
        config.awarddesc = reader.Read();
        config.condition = new MissionDailyConditionConfig[1];
		// Each slot gets a fresh MissionDailyConditionConfig before type and num are written into
		// it.
		for (int i = 0; i < 1; ++i)
		{
			config.condition[i] = new MissionDailyConditionConfig();
		}

        config.condition[0].type = (int)Utility.ToInt(reader.Read()); 
        config.condition[0].num = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Mission_daily.txt", 3);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MissionDailyConfig config = ConfigProcess(row) as MissionDailyConfig;
			if (config == null)
				continue;
			// A repeated id makes Add throw, so Load is not meant to run twice on the same table.
			configs.Add(config.id, config);
		}
	}
}
