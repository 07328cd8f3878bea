/*
 * Loads push entries from Config/Push_push.txt into a dictionary keyed by idx. idx and type are
 * parsed as ints, while time, name and desc stay as raw strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushPushConfigTable
{
	private Dictionary<int, PushPushConfig> m_configs = new Dictionary<int,PushPushConfig>();
	public PushPushConfigTable() {}
	public Dictionary<int, PushPushConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Five values are read; rows with fewer return null.
		if (row.Length < 5)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		return new PushPushConfig {
		idx = (int)Utility.ToInt(reader.Read()), 
			type = (int)Utility.ToInt(reader.Read()), 
			time = reader.Read(), 
			name = reader.Read(), 
			desc = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Push_push.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			PushPushConfig config = ConfigProcess(row) as PushPushConfig;
			if (config == null)
				continue;
			// The key is idx, and a repeated idx makes Add throw.
			configs.Add(config.idx, config);
		}
	}
}
