/*
 * Parses Config/Item_shop.txt into ItemShopConfig records keyed by id. ConfigProcess reads
 * seventeen leading columns (text fields, item and price ids, and nine vip values), then ten
 * pricenum values. Load skips rows it rejects and adds the rest to the dictionary behind configs.
 */
using System;
using System.Collections.Generic;
public class ItemShopConfig
{
		public int vip4;
		public int weight;
		public int id;
		public int vip8;
		public string head;
		public int itemid;
		public int itemnum;
		/// <summary>
		/// ConfigProcess gives this exactly ten entries.
		/// </summary>
		public int[] pricenum;
		public int vip1;
		public int vip3;
		public int priceid;
		public string desc;
		public int vip9;
		public int vip5;
		public int vip7;
		public int vip2;
		public string name;
		public int vip6;
};
public class ItemShopConfigTable
{
	    Dictionary<int, ItemShopConfig> m_configs = new Dictionary<int, ItemShopConfig>();
		public Dictionary<int, ItemShopConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 27 columns = 17 leading fields + 10 pricenum values; a row with 26 columns returns
			// null.
			if (row.Length < 27)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemShopConfig elment = new ItemShopConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			elment.weight = Utility.ToInt(rowHelper.Read());
			// name, desc and head are stored as raw text; the other columns go through
			// Utility.ToInt.
			elment.name = rowHelper.Read();
			elment.desc = rowHelper.Read();
			elment.head = rowHelper.Read();
			elment.itemid = Utility.ToInt(rowHelper.Read());
			elment.itemnum = Utility.ToInt(rowHelper.Read());
			elment.priceid = Utility.ToInt(rowHelper.Read());
			// vip1 to vip9 come from nine consecutive columns, 9 through 17, in numeric order,
			// regardless of how the fields are declared.
			elment.vip1 = Utility.ToInt(rowHelper.Read());
			elment.vip2 = Utility.ToInt(rowHelper.Read());
			elment.vip3 = Utility.ToInt(rowHelper.Read());
			elment.vip4 = Utility.ToInt(rowHelper.Read());
			elment.vip5 = Utility.ToInt(rowHelper.Read());
			elment.vip6 = Utility.ToInt(rowHelper.Read());
			elment.vip7 = Utility.ToInt(rowHelper.Read());
			elment.vip8 = Utility.ToInt(rowHelper.Read());
			elment.vip9 = Utility.ToInt(rowHelper.Read());
			elment.pricenum = new int[10];
			// Column 18 fills pricenum[0] and column 27 fills pricenum[9].
			elment.pricenum[0] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[1] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[2] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[3] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[4] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[5] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[6] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[7] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[8] = Utility.ToInt(rowHelper.Read());
			elment.pricenum[9] = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_shop.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemShopConfig elment = ConfigProcess(rowValue) as ItemShopConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};
