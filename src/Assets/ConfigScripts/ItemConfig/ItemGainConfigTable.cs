/*
 * Loads Config/Item_gain.txt into ItemGainConfig records keyed by id. Each row gives an id, a
 * gettype number and a desc string, in that order.
 */
using System;
using System.Collections.Generic;
public class ItemGainConfig
{
		public int gettype;
		public string desc;
		public int id;
};
public class ItemGainConfigTable
{
	    Dictionary<int, ItemGainConfig> m_configs = new Dictionary<int, ItemGainConfig>();
		public Dictionary<int, ItemGainConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 3)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemGainConfig elment = new ItemGainConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.gettype = Utility.ToInt(rowHelper.Read());
			// desc is kept as the raw column text and is not passed through Utility.ToInt.
			elment.desc = rowHelper.Read();
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_gain.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemGainConfig elment = ConfigProcess(rowValue) as ItemGainConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};
