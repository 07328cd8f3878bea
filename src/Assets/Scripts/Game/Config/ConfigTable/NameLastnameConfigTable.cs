/*
 * Loads last-name entries from Config/Name_lastname.txt into a dictionary mapping id to lastname,
 * using the same row-to-object path as the other tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameLastnameConfigTable
{
	private Dictionary<int, NameLastnameConfig> m_configs = new Dictionary<int,NameLastnameConfig>();
	public NameLastnameConfigTable() {}
	public Dictionary<int, NameLastnameConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// A row with under two values returns null and Load skips it.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// The first value is parsed as id, and the second is kept as the lastname text.
		return new NameLastnameConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			lastname = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Name_lastname.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			NameLastnameConfig config = ConfigProcess(row) as NameLastnameConfig;
			if (config == null)
				continue;
			// A duplicate id throws from Add.
			configs.Add(config.id, config);
		}
	}
}
