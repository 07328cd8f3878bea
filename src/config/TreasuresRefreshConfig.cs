/*
 * Loads the treasures refresh table as TreasuresRefreshConfig records, each a times value and a
 * price, keyed by times.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasuresRefreshConfig
{
	public int times;
	public int price;
}

public class TreasuresRefreshConfigTable
{
	private Dictionary<int, TreasuresRefreshConfig> m_configs = new Dictionary<int, TreasuresRefreshConfig>();

	public Dictionary<int, TreasuresRefreshConfig> configs
	{
		get
		{
			return m_configs;
		}
	}
	
	public object ConfigProcess(string[] row)
    {
        if(row.Length < 2)
        {
            return null;
        }

        RowHelper r = new RowHelper(row);

        // times is read from the first column and price from the second.
        return new TreasuresRefreshConfig()
        {
			times = Utility.ToInt(r.Read()),
			price = Utility.ToInt(r.Read()),
        };
    }
	
	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Treasures_refresh.txt", 1);
		int rowCount = reader.GetRowCount();
		for(int i = 0; i < rowCount; i++)
		{
			string[] row = reader.GetRow(i);
			TreasuresRefreshConfig template = ConfigProcess(row) as TreasuresRefreshConfig;
			if (template == null)
				continue;
			// times doubles as the key, so each times value may appear in only one row. A repeat
			// makes Add throw.
			configs.Add(template.times, template);
		}
	}
}
