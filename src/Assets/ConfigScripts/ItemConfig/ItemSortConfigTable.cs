/*
 * Loads Config/Item_sort.txt into ItemSortConfig records keyed by id, each pairing an id with an
 * item value. Rows under two columns are skipped.
 */
using System;
using System.Collections.Generic;
public class ItemSortConfig
{
		public int item;
		public int id;
};
public class ItemSortConfigTable
{
	    Dictionary<int, ItemSortConfig> m_configs = new Dictionary<int, ItemSortConfig>();
		public Dictionary<int, ItemSortConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			if (row.Length < 2)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemSortConfig elment = new ItemSortConfig();
			// id is read before item, and id becomes the dictionary key in Load.
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.item = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_sort.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemSortConfig elment = ConfigProcess(rowValue) as ItemSortConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};
