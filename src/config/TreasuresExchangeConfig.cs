/*
 * Loads the treasures exchange table into TreasuresExchangeConfig records keyed by id. start_time
 * and stop_time stay as raw strings; nothing here parses them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasuresExchangeConfig
{
	public int page;
	public int exchange_times;
	public int material_num;
	public int id;
	public string stop_time;
	public int material_id;
	public int item_id;
	public string start_time;
}

public class TreasuresExchangeConfigTable
{
	private Dictionary<int, TreasuresExchangeConfig> m_configs = new Dictionary<int, TreasuresExchangeConfig>();

	public Dictionary<int, TreasuresExchangeConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 8)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // Column order is id, page, start_time, stop_time, exchange_times, material_id,
        // material_num, item_id: eight in all, matching the length check.
        return new TreasuresExchangeConfig()
        {
			id = Utility.ToInt(r.Read()),
			page = Utility.ToInt(r.Read()),
			start_time = r.Read(),
			stop_time = r.Read(),
			exchange_times = Utility.ToInt(r.Read()),
			material_id = Utility.ToInt(r.Read()),
			material_num = Utility.ToInt(r.Read()),
			item_id = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		// Like the items and treasures tables, this one passes 3 to LoadText where most tables,
		// including refresh, pass 1.
		reader.LoadText("Config/Treasures_exchange.txt", 3);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TreasuresExchangeConfig template = ConfigProcess(row) as TreasuresExchangeConfig;
			if (template == null)
				continue;
			configs.Add(template.id, template);
		}
	}
}
