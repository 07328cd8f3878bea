/*
 * Parses Config/Item_item.txt into ItemItemConfig records keyed by id. ConfigProcess reads
 * thirteen leading fields, then two usevalue numbers, then two sell pairs. Load skips the rows it
 * rejects and adds the rest to the dictionary behind configs.
 */
using System;
using System.Collections.Generic;
public class ItemItemSellConfig
{
		public int num;
		public int id;
}
public class ItemItemConfig
{
		public int mana;
		public int linkid;
		public int overlap;
		public string head;
		/// <summary>
		/// ConfigProcess gives this exactly two entries.
		/// </summary>
		public ItemItemSellConfig[] sell;
		public int type;
		public int runesexp;
		public string desc;
		public int[] usevalue;
		public string name;
		public int frame;
		public int usetype;
		public int cansell;
		public string usedesc;
		public int id;
};
public class ItemItemConfigTable
{
	    Dictionary<int, ItemItemConfig> m_configs = new Dictionary<int, ItemItemConfig>();
		public Dictionary<int, ItemItemConfig> configs { get { return m_configs; } }
		public  Object ConfigProcess(string[] row)
		{
			// 19 columns = 13 leading fields + 2 usevalue + 2 sell pairs of two values each.
			if (row.Length < 19)
			{
				return null;
			}
			RowHelper rowHelper = new RowHelper(row);
			ItemItemConfig elment = new ItemItemConfig();
			elment.id = Utility.ToInt(rowHelper.Read());
			// name, usedesc, desc and head stay as raw strings; every other column goes through
			// Utility.ToInt.
			elment.name = rowHelper.Read();
			elment.usedesc = rowHelper.Read();
			elment.desc = rowHelper.Read();
			elment.type = Utility.ToInt(rowHelper.Read());
			elment.frame = Utility.ToInt(rowHelper.Read());
			elment.overlap = Utility.ToInt(rowHelper.Read());
			elment.usetype = Utility.ToInt(rowHelper.Read());
			elment.mana = Utility.ToInt(rowHelper.Read());
			elment.runesexp = Utility.ToInt(rowHelper.Read());
			elment.cansell = Utility.ToInt(rowHelper.Read());
			elment.head = rowHelper.Read();
			elment.linkid = Utility.ToInt(rowHelper.Read());
			elment.usevalue = new int[2];
			elment.usevalue[0] = Utility.ToInt(rowHelper.Read());
			elment.usevalue[1] = Utility.ToInt(rowHelper.Read());
			elment.sell = new ItemItemSellConfig[2];
			for (int i = 0; i < 2; i++)
			{
				elment.sell[i] = new ItemItemSellConfig();
			}
			// Each sell pair is stored as num then id. Columns 16 and 17 fill sell[0], and columns
			// 18 and 19 fill sell[1].
			elment.sell[0].num = Utility.ToInt(rowHelper.Read());
			elment.sell[0].id = Utility.ToInt(rowHelper.Read());
			elment.sell[1].num = Utility.ToInt(rowHelper.Read());
			elment.sell[1].id = Utility.ToInt(rowHelper.Read());
			return elment;
		}
		public  void Load()
		{
			CVSReader reader = new CVSReader();
			reader.LoadText("Config/Item_item.txt", 1);
			int rowCount = reader.GetRowCount();
			for (int i = 0; i < rowCount; i++)
			{
				string[] rowValue = reader.GetRow(i);
				ItemItemConfig elment = ConfigProcess(rowValue) as ItemItemConfig;
				if (elment == null)
					continue;
				// Duplicate ids make Add throw.
				configs.Add(elment.id, elment);
			}
		}
};
