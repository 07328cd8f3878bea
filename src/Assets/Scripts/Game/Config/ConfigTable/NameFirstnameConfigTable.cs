/*
 * Loads first-name entries from Config/Name_firstname.txt into a dictionary mapping an int id to a
 * firstname string. ConfigProcess reads the first two values of each row, and Load keeps the
 * results that are not null.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameFirstnameConfigTable
{
	private Dictionary<int, NameFirstnameConfig> m_configs = new Dictionary<int,NameFirstnameConfig>();
	public NameFirstnameConfigTable() {}
	public Dictionary<int, NameFirstnameConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Rows with fewer than two values yield null.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// id comes from the first value and firstname from the second.
		return new NameFirstnameConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			firstname = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Name_firstname.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			NameFirstnameConfig config = ConfigProcess(row) as NameFirstnameConfig;
			if (config == null)
				continue;
			// Add throws on a repeated id.
			configs.Add(config.id, config);
		}
	}
}
