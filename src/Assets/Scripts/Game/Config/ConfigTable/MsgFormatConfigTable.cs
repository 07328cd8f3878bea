/*
 * Loads format strings from Config/Msg_format.txt into a dictionary from id to content.
 * ConfigProcess builds one MsgFormatConfig per row, and Load adds it under its id.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgFormatConfigTable
{
	private Dictionary<int, MsgFormatConfig> m_configs = new Dictionary<int,MsgFormatConfig>();
	public MsgFormatConfigTable() {}
	public Dictionary<int, MsgFormatConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Rows of under two values return null and are dropped.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// Initializer assignments run in order, so the first value becomes id and the second
		// becomes content.
		return new MsgFormatConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			content = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Msg_format.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MsgFormatConfig config = ConfigProcess(row) as MsgFormatConfig;
			if (config == null)
				continue;
			// Add throws if an id repeats.
			configs.Add(config.id, config);
		}
	}
}
