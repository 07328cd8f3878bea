/*
 * Loads description texts from Config/Msg_desc.txt into a dictionary mapping an int id to its
 * content string. Load runs each row through ConfigProcess and keeps the non-null results.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgDescConfigTable
{
	private Dictionary<int, MsgDescConfig> m_configs = new Dictionary<int,MsgDescConfig>();
	public MsgDescConfigTable() {}
	public Dictionary<int, MsgDescConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Rows with fewer than two values give null and are skipped.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// The initializer reads id first and content second, matching the column order.
		return new MsgDescConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			content = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Msg_desc.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MsgDescConfig config = ConfigProcess(row) as MsgDescConfig;
			if (config == null)
				continue;
			// A duplicate id makes Add throw.
			configs.Add(config.id, config);
		}
	}
}
