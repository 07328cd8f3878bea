/*
 * Loads Config/Item_pvpshop.txt into ItemPvpshopConfig records keyed by id, skipping rows under
 * six columns.
 */
using System;
using System.Collections.Generic;
public class ItemPvpshopConfig
{
		public string start_time;
		public int itemid;
		public int itemnum;
		public int id;
		public string stop_time;
		public int price;
};
public class ItemPvpshopConfigTable
{
	    Dictionary<int, ItemPvpshopConfig> m_configs = new Dictionary<int, ItemPvpshopConfig>();
		public Dictionary<int, ItemPvpshopConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 6)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemPvpshopConfig elment = new ItemPvpshopConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			// start_time and stop_time are kept as the raw column text; nothing here parses them.
			elment.start_time = rowHelper.Read();
			elment.stop_time = rowHelper.Read();
			elment.itemid = Utility.ToInt(rowHelper.Read());
			elment.itemnum = Utility.ToInt(rowHelper.Read());
			elment.price = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_pvpshop.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemPvpshopConfig elment = ConfigProcess(rowValue) as ItemPvpshopConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw, so rows after the repeat are never loaded.
				configs.Add(elment.id, elment);
			}
		}
};
