/*
 * Reads the tips table into TipsTipsConfig records, each an id with its desc text, stored by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipsTipsConfig
{
	public string desc;
	public int id;
}

public class TipsTipsConfigTable
{
	private Dictionary<int, TipsTipsConfig> m_configs = new Dictionary<int, TipsTipsConfig>();

	public Dictionary<int, TipsTipsConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        // Two columns are read, id then desc. A shorter row is rejected and skipped by Load.
        if(row.Length < 2)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        return new TipsTipsConfig()
        {
			id = Utility.ToInt(r.Read()),
			desc = r.Read(),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Tips_tips.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TipsTipsConfig template = ConfigProcess(row) as TipsTipsConfig;
			if (template == null)
				continue;
			// A repeated id makes Add throw and stops the load.
			configs.Add(template.id, template);
		}
	}
}
