/*
 * Loads Config/Item_fuse.txt into ItemFuseConfig records keyed by id. Each row supplies id, num,
 * item and money in that column order.
 */
using System;
using System.Collections.Generic;
public class ItemFuseConfig
{
		public int money;
		public int item;
		public int num;
		public int id;
};
public class ItemFuseConfigTable
{
	    Dictionary<int, ItemFuseConfig> m_configs = new Dictionary<int, ItemFuseConfig>();
		public Dictionary<int, ItemFuseConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// Rows with fewer than four columns give null, and Load skips them.
			if (row.Length < 4)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemFuseConfig elment = new ItemFuseConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.num = Utility.ToInt(rowHelper.Read());
			elment.item = Utility.ToInt(rowHelper.Read());
			elment.money = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_fuse.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemFuseConfig elment = ConfigProcess(rowValue) as ItemFuseConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};
