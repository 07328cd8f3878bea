/*
 * Loads monster categories from Config/Monster_category.txt into a dictionary mapping id to name.
 * ConfigProcess builds each MonsterCategoryConfig from the first two values of a row, and Load
 * adds each result under its id.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterCategoryConfigTable
{
	private Dictionary<int, MonsterCategoryConfig> m_configs = new Dictionary<int,MonsterCategoryConfig>();
	public MonsterCategoryConfigTable() {}
	public Dictionary<int, MonsterCategoryConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Rows with fewer than two values yield null and are skipped by Load.
		if (row.Length < 2)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		// Object initializers run their assignments in written order, so id takes the first Read
		// and name the second.
		return new MonsterCategoryConfig {
		id = (int)Utility.ToInt(reader.Read()), 
			name = reader.Read(), 
		};
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Monster_category.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MonsterCategoryConfig config = ConfigProcess(row) as MonsterCategoryConfig;
			if (config == null)
				continue;
			// A repeated id throws from Add.
			configs.Add(config.id, config);
		}
	}
}
