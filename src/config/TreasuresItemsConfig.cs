/*
 * Reads the treasures items table into TreasuresItemsConfig records, each with idx, id and item.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasuresItemsConfig
{
	public int item;
	public int idx;
	public int id;
}

public class TreasuresItemsConfigTable
{
	private Dictionary<int, TreasuresItemsConfig> m_configs = new Dictionary<int, TreasuresItemsConfig>();

	public Dictionary<int, TreasuresItemsConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 3)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // The first column is idx and the second is id. The dictionary key is idx, so several rows
        // may share an id as long as their idx values differ.
        return new TreasuresItemsConfig()
        {
			idx = Utility.ToInt(r.Read()),
			id = Utility.ToInt(r.Read()),
			item = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Treasures_items.txt", 3);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TreasuresItemsConfig template = ConfigProcess(row) as TreasuresItemsConfig;
			if (template == null)
				continue;
			// A duplicate idx makes Add throw.
			configs.Add(template.idx, template);
		}
	}
}
