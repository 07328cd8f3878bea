/*
 * Builds the market lookup from Config/Market_market.txt. Load asks CVSReader for each row,
 * ConfigProcess turns the row into a MarketMarketConfig, and Load stores the result under its
 * market value.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketMarketConfigTable
{
	private Dictionary<int, MarketMarketConfig> m_configs = new Dictionary<int,MarketMarketConfig>();
	public MarketMarketConfigTable() {}
	public Dictionary<int, MarketMarketConfig> configs {get {return m_configs;}}
	public object ConfigProcess(string[] row)
	{
		// Six values are read below, so any shorter row returns null and Load skips it; a longer
		// row passes, and its extra columns are never read.
		if (row.Length < 6)
		{
			return null;
		}

		RowHelper reader = new RowHelper(row);
		MarketMarketConfig config = new MarketMarketConfig();
        config.market = (int)Utility.ToInt(reader.Read()); 
        config.vip = (int)Utility.ToInt(reader.Read()); 
        config.level = (int)Utility.ToInt(reader.Read()); 
        config.cons_id = (int)Utility.ToInt(reader.Read()); 
        config.cons_num = (int)Utility.ToInt(reader.Read()); 
        // diamond is a one-slot array, filled from the sixth value.
        config.diamond = new int[1];
        config.diamond[0] = (int)Utility.ToInt(reader.Read()); 
        return config;
    }

	public void Load()
	{
		CVSReader reader = new CVSReader();
		reader.LoadText("Config/Market_market.txt", 1);
		
		int count = reader.GetRowCount();
		for(int i = 0; i < count; ++i)
		{
			string[] row = reader.GetRow(i);
			MarketMarketConfig config = ConfigProcess(row) as MarketMarketConfig;
			if (config == null)
				continue;
			// Dictionary.Add throws on a repeated market value, which stops Load and keeps the
			// rows already added.
			configs.Add(config.market, config);
		}
	}
}
